using System;
using UnityEngine;

/// <summary>
/// Slots in GameData.statistics: 0 distance, 1 play time, 2 Hide uses, 3 DriveFog uses, 4 gold spent.
/// Other item types are not counted.
/// </summary>
public class StatisticsSystem
{
    public static void onDistanceUpdate(float deltaDistance)
    {
        GameData.statistics[0] += deltaDistance;
    }

    public static void onPlayTimeUpdate(float deltaTime)
    {
        GameData.statistics[1] += deltaTime;
    }

    public static void onUseGold(int count)
    {
        GameData.statistics[4] += count;
    }

    public static void onUseItem(GameProp.Type itemType)
    {
        if (itemType == GameProp.Type.Hide)
        {
            ++GameData.statistics[2];
        }
        else if (itemType == GameProp.Type.DriveFog)
        {
            ++GameData.statistics[3];
        }
    }
}
