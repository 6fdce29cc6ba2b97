// Stands in for the Android platform plug-in (the Java side the game calls through PlatfomFacade).
// A check message is answered by sending it back to the receiver the game's listener registered;
// hiding the feature view is recorded.
using System;

namespace Android
{
    public static class AndroidPlatform
    {
        public static Action<string> receiver;
        public static bool isFeatureViewHidden;

        public static void check(string message)
        {
            if (receiver != null) receiver(message);
        }

        public static void hideFeatureView()
        {
            isFeatureViewHidden = true;
        }
    }
}
