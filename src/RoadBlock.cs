using UnityEngine;

/// <summary>
/// Road block (tag "RoadBlock", roadex_Type RoadBlock): closes its lane, and while it is shown the
/// traffic runs in two lanes (AiCreator.isTwoLanes); the cars are told on show and on hide.
/// </summary>
public class RoadBlock : RoadEx
{
	public AiController aiCtrl;

	public override bool show(Vector3 startPos)
	{
		if(!base.show(startPos))
		{
			return false;
		}
		transform.position = new Vector3(AiCreator.getLaneX(laneType), startPos.y, startPos.z);
		// limitLane is set before the cars are told, since onRoadBlockEnter reads it.
		AiCreator.limitLane = laneType;
		AiCreator.isTwoLanes = true;
		for(int i = 0; i < aiCtrl.createdAis.Count; i++)
		{
			aiCtrl.createdAis[i].onRoadBlockEnter();
		}
		return true;
	}

	public override bool hide()
	{
		if(!base.hide())
		{
			return false;
		}
		AiCreator.isTwoLanes = false;
		for(int i = 0; i < aiCtrl.createdAis.Count; i++)
		{
			aiCtrl.createdAis[i].onRoadBlockExit();
		}
		return true;
	}

	void Update()
	{
		if(GameState.state == GameState.State.UI || GameState.state == GameState.State.Pause)
		{
			return;
		}
		transform.position += new Vector3(0, 0, -CarController.carSpeed * MySmoothDeltaTime.deltaTime);
		if(transform.position.z + 0.5F * length < RoadController.bottom)
		{
			hide();
		}
	}
}
