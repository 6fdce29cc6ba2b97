using UnityEngine;

/// <summary>
/// The smoothed frame time the moving parts use, so one slow frame does not jolt the movement.
/// </summary>
public class MySmoothDeltaTime
{
    public static float deltaTime
    {
        get { return Time.smoothDeltaTime; }
    }
}
