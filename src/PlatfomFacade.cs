/// <summary>
/// What the game asks the Android platform.
/// </summary>
public class PlatfomFacade {
	public const string TICK = "TICK";

	// The platform answers through PlatformListener.
	public static void Check(string message)
	{
		Android.AndroidPlatform.check(message);
	}

	public static void HideFeatureView()
	{
		Android.AndroidPlatform.hideFeatureView();
	}
}
