/*
 * Tracks how many of each of four props the player holds and how long each active prop has left,
 * through one instance registered in Awake. init fills the counts with a starter pack or from
 * GameData.ownedItems. useProp spends one prop, starts a timer for Hide (10 s) or Magnet (15 s),
 * and raises the matching event and sound; Update counts every timer down by frame time.
 */
using System;
using UnityEngine;
public class GameProp : MonoBehaviour
{

	public enum Type
	{
		DriveFog,
		Hide,
		Life,
		Magnet
	}

	public static GameProp instance;
	public const int propAmounts = (int)Type.Magnet + 1; // 道具数量

	private float durationHide = 10;
	private float durationMagnet = 15;
	private int[] propsInPack = new int[propAmounts]; // 记录用户持有的道具
	private float[] propsInUsing = new float[propAmounts]; // 记录道具的使用剩余时间


	void Awake()
	{
		instance = this;
	}

	public void buyProp(Type type, int count)
	{
		propsInPack[(int)type] += count;
	}

	public float getDurationTime(Type type)
	{
		switch (type)
		{
			case Type.Hide: return durationHide;
			case Type.Magnet: return durationMagnet;

			default: return 0;
		}
	}

	public int getPropAmounts(Type type)
	{
		return propsInPack[(int)type];
	}

	public int[] getPropsInPack()
	{
		return propsInPack;
	}

	public bool hasProp(Type type)
	{
		return propsInPack[(int)type] != 0;
	}

	public void init()
	{
        // Until achievement 0 is set, each prop except Magnet is set to 2 and Magnet keeps its
        // current count; after that, counts are copied index for index from GameData.ownedItems.
        if (!GameData.achivements[0])
        {
            for (int i = 0; i < propsInPack.Length; i++)
            {
                if (i == (int)Type.Magnet)
                    continue;
                propsInPack[i] = 2;
            }
        }
        else
        {
            for (int i = 0; i < propsInPack.Length; i++)
            {
                propsInPack[i] = GameData.ownedItems[i];
            }
        }
    }

	public bool isPropUsing(Type type)
	{
		return propsInUsing[(int)type] > 0.001f;
	}

	public float remainTime(Type type)
	{
		return propsInUsing[(int)type];
	}

	public void reset()
	{
		for (int i = 0; i < propsInUsing.Length; i++)
		{
			propsInUsing[i] = 0;
		}
	}

	public void resetType(Type type)
	{
		propsInUsing[(int)type] = 0;
	}

	void Update()
	{
		for (int i = 0; i < propsInUsing.Length; i++)
		{
			// A timer at or below 0.001 is clamped to 0, so a final step that overshoots, e.g.
			// 0.01 left with a 0.016 s frame giving -0.006, is zeroed on the next frame.
			if (propsInUsing[i] > 0.001f)
			{
				propsInUsing[i] -= Time.deltaTime;
			}
			else
			{
				propsInUsing[i] = 0;
			}
		}
	}

	public bool useProp(Type type)
	{
		if (propsInPack[(int)type] < 1)
		{
			return false;
		}
		propsInPack[(int)type]--;
		switch (type)
		{
			case Type.Hide:
				propsInUsing[(int)type] = durationHide;
				break;
			case Type.Magnet:
				propsInUsing[(int)type] = durationMagnet;
				break;
		}

		if (type == Type.DriveFog || type == Type.Hide)
		{
			EventManager.onUseItem(type);
		}
		if (type == Type.Life)
		{
			EventManager.onRecoverLife();
		}
		if (type == Type.DriveFog)
		{
			AudioController.playSound(AudioName.UseDriveFog);
		}
		else if (type == Type.Hide)
		{
			AudioController.playSound(AudioName.UseHide);
		}
		return true;
	}
}
