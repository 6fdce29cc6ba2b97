/*
 * While the car is inside during Play, requests ExtremeSlowDown each frame. It scrolls toward −z
 * at carSpeed and hides once its +z end passes RoadController.bottom.
 */
using UnityEngine;

public class DecelerateRoad : AccelerateRoad

{
		void Update()
	{
		if(GameState.state != GameState.State.UI)
		{
			if(GameState.state == GameState.State.Play)
			{
				if(isCarIn())
				{
					carCtrl.currentCar.extremeSlowDown();
				}
			}

			if(!GameController.isUseFixedUpdate)
			{
				if(GameState.state != GameState.State.Pause)
				{
					transform.position += new Vector3(0, 0, -CarController.carSpeed * MySmoothDeltaTime.deltaTime);
				}
			}
			
			if(transform.position.z + 0.5F * length < RoadController.bottom)
			{
				hide();
			}
		}
	}
}
