using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the traffic in the race (createdAis; every car is parented under this object while it
/// drives) and answers the cars and the road controller.
/// </summary>
public class AiController : MonoBehaviour
{
	public List<Ai> createdAis = new List<Ai>();
	public AiStorage aiStorage;
	public GameController gameCtrl;
	public AiCreator aiCreator;

	/// <summary>
	/// Some car is mid lane change: it has a helper lane and has not finished its move.
	/// </summary>
	public bool isCanCreateBlock()
	{
		for (int i = 0; i < createdAis.Count; i++)
		{
			if (createdAis[i].aiSteeringHelper != null && createdAis[i].steeringType != Ai.SteeringType.Null)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The score, the sound and EventManager.onPassCar are the car's own (Ai.onPassCar).
	/// </summary>
	public void onPassCar(int lane)
	{
	}

	public void onSwitchRoad()
	{
		aiCreator.reset();
	}

	/// <summary>
	/// No traffic in the tunnel: every car goes back to the storage.
	/// </summary>
	public void onTunnelEnter()
	{
		removeAllAis();
	}

	/// <summary>
	/// A new race: the last race's traffic is cleared and the creator starts again.
	/// </summary>
	public void play()
	{
		removeAllAis();
		aiCreator.reset();
	}

	public void removeAi(Ai ai)
	{
		createdAis.Remove(ai);
	}

	private void removeAllAis()
	{
		while (createdAis.Count > 0)
		{
			createdAis[createdAis.Count - 1].destory();
		}
	}

	void Update()
	{
		if (GameState.state == GameState.State.UI || GameState.state == GameState.State.Pause)
		{
			return;
		}
		// A crashed car skips its own Update and falls; it goes back to the storage once below
		// RoadController.bottom.
		for (int i = createdAis.Count - 1; i >= 0; i--)
		{
			if (!createdAis[i].isAlive && createdAis[i].transform.position.y < RoadController.bottom)
			{
				createdAis[i].destory();
			}
		}
	}
}
