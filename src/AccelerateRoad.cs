using UnityEngine;

/// <summary>
/// Speed-up section: shown in its lane (laneType), where it closes that lane to new traffic, and
/// while the car is inside during play it requests the extreme speed-up every frame.
/// </summary>
public class AccelerateRoad : RoadEx
{
	public override bool show(Vector3 startPos)
	{
		if(!base.show(startPos))
		{
			return false;
		}
		transform.position = new Vector3(AiCreator.getLaneX(laneType), startPos.y, startPos.z);
		AiCreator.limitLane = laneType;
		return true;
	}

	void Update()
	{
		if(GameState.state != GameState.State.UI)
		{
			if(GameState.state == GameState.State.Play)
			{
				if(isCarIn())
				{
					carCtrl.currentCar.extremeSpeedUp();
				}
			}

			if(!GameController.isUseFixedUpdate)
			{
				if(GameState.state != GameState.State.Pause)
				{
					transform.position += new Vector3(0, 0, -CarController.carSpeed * MySmoothDeltaTime.deltaTime);
				}
			}

			// Hidden once its far end is past RoadController.bottom.
			if(transform.position.z + 0.5F * length < RoadController.bottom)
			{
				hide();
			}
		}
	}
}
