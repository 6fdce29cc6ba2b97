using UnityEngine;

/// <summary>
/// One barrier; its collider (or a child's) carries tag "Barrier". It scrolls towards the car and
/// goes back to its creator when hit or once past RoadController.bottom.
/// </summary>
public class BarrierItem : MonoBehaviour
{
	public BarrierCreater creater;
	public int kind;

	public void destroy()
	{
		creater.putBackBarrier(this);
	}

	void Update()
	{
		if (GameState.state == GameState.State.UI || GameState.state == GameState.State.Pause)
		{
			return;
		}
		transform.position += new Vector3(0, 0, -CarController.carSpeed * MySmoothDeltaTime.deltaTime);
		if (transform.position.z < RoadController.bottom)
		{
			destroy();
		}
	}
}
