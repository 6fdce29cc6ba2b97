using System;

/// <summary>
/// Receives the messages the platform sends back and raises onTicked with them.
/// </summary>
public class PlatformListener {
	public static event Action<string> onTicked;

	static PlatformListener()
	{
		Android.AndroidPlatform.receiver = onMessage;
	}

	public static void onMessage(string message)
	{
		if(onTicked != null)
		{
			onTicked(message);
		}
	}
}
