using UnityEngine;

/// <summary>
/// Lanes are 4.2 wide; lane 0 is the left one and the lanes are centred on x = 0.
/// </summary>
public class Lane
{
    public const float Width = 4.2f;

    public static bool isInLane(int lane, float x)
    {
        return Mathf.Abs(x - AiCreator.getLaneX(lane)) <= Width * 0.5f;
    }
}
