/*
 * init stores the screen size divided by a 1280x720 reference per axis, e.g. 1920x1080 gives (1.5,
 * 1.5).
 */
using UnityEngine;

public class GlobalDefine
{
	public const float STANDARD_SCREEN_HEIGHT = 720f;
	public const float STANDARD_SCREEN_WIDTH = 1280f;
	public static Vector2 screenScale;
	public static void init()
	{
		screenScale.x = Screen.width / STANDARD_SCREEN_WIDTH;
		screenScale.y = Screen.height / STANDARD_SCREEN_HEIGHT;
	}
}
