using UnityEngine;

/// <summary>
/// Spawns traffic during play, one car every createDistance of race distance, at
/// RoadController.top + ExtraDistance in a free lane, slower than the player's base speed. The
/// static limitLane (-1 for none) is a lane closed by a road section; isTwoLanes is set while a
/// road block leaves two lanes.
/// </summary>
public class AiCreator : MonoBehaviour
{
	private const float maxCreateDistance = 60f;
	private const float minCreateDistance = 25f;
	// The gap between spawns shrinks by this much every 1000 of distance.
	private const float createDistanceStep = 5f;

	public static int limitLane = -1;
	public static bool isTwoLanes;

	public AiController aiCtrl;
	public float minSpeedRate = 0.5f;
	public float maxSpeedRate = 0.8f;
	private float createDistance = maxCreateDistance;
	private float lastCreateDistance;

	/// <summary>
	/// Centre x of a lane: lanes are Lane.Width wide, centred on x = 0, lane 0 on the left.
	/// </summary>
	public static float getLaneX(int lane)
	{
		return (lane - (X_Global.Instance.TrackNum - 1) / 2f) * Lane.Width;
	}

	/// <summary>
	/// Depends on the distance only, so the repeated calls at a level boundary change nothing.
	/// </summary>
	public void changeDifficultByDistance()
	{
		createDistance = Mathf.Max(minCreateDistance, maxCreateDistance - RoadController.distance / 1000f * createDistanceStep);
	}

	public void reset()
	{
		lastCreateDistance = RoadController.distance;
		changeDifficultByDistance();
	}

	private bool createAi()
	{
		int lane = Random.Range(0, X_Global.Instance.TrackNum);
		if (lane == limitLane)
		{
			return false;
		}
		float z = RoadController.top + X_Global.Instance.ExtraDistance;
		for (int i = 0; i < aiCtrl.createdAis.Count; i++)
		{
			Ai other = aiCtrl.createdAis[i];
			bool sameLane = other.laneType == lane || other.aiSteeringHelper != null && other.aiSteeringHelper.laneType == lane;
			if (sameLane && Mathf.Abs(other.transform.position.z - z) < Ai.safeDistance + other.aiLength)
			{
				return false;
			}
		}
		Ai ai = aiCtrl.aiStorage.takeAi();
		ai.transform.parent = aiCtrl.transform;
		ai.transform.position = new Vector3(getLaneX(lane), ai.Carhight, z);
		ai.laneType = lane;
		ai.aiSpeed = aiCtrl.gameCtrl.carCtrl.currentCar.currentBaseSpeed * Random.Range(minSpeedRate, maxSpeedRate);
		ai.steeringType = (Ai.SteeringType)Random.Range(0, 4);
		ai.reset();
		aiCtrl.createdAis.Add(ai);
		return true;
	}

	void Update()
	{
		if (GameState.state != GameState.State.Play || RoadController.isInTunnel)
		{
			return;
		}
		// A lane that is taken is tried again next frame.
		if (RoadController.distance - lastCreateDistance > createDistance && createAi())
		{
			lastCreateDistance = RoadController.distance;
		}
	}
}
