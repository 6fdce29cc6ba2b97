using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts a barrier (tag "Barrier") in a random lane ahead of the car every barrierStep of distance.
/// Barriers are pooled: one handed back is switched off and reused; new ones are cloned from a
/// random entry of barrierTemplates only when none of that kind is stored.
/// </summary>
public class BarrierCreater : MonoBehaviour
{
	public GameObject[] barrierTemplates;
	public float barrierStep = 150f;
	private List<BarrierItem> createdBarriers = new List<BarrierItem>();
	private List<BarrierItem> storedBarriers = new List<BarrierItem>();
	private float nextDistance;
	private float lastDistance;

	void Start()
	{
		nextDistance = barrierStep;
	}

	private void createBarrier()
	{
		int kind = Random.Range(0, barrierTemplates.Length);
		BarrierItem item = null;
		for (int i = 0; i < storedBarriers.Count; i++)
		{
			if (storedBarriers[i].kind == kind)
			{
				item = storedBarriers[i];
				storedBarriers.RemoveAt(i);
				break;
			}
		}
		if (item == null)
		{
			item = Instantiate(barrierTemplates[kind]).GetComponent<BarrierItem>();
			item.transform.parent = transform;
			item.kind = kind;
			item.creater = this;
		}
		int lane = Random.Range(0, X_Global.Instance.TrackNum);
		item.transform.position = new Vector3(AiCreator.getLaneX(lane), barrierTemplates[kind].transform.position.y, RoadController.top + X_Global.Instance.ExtraDistance);
		item.gameObject.SetActive(true);
		createdBarriers.Add(item);
	}

	public void putBackBarrier(BarrierItem item)
	{
		item.gameObject.SetActive(false);
		createdBarriers.Remove(item);
		storedBarriers.Add(item);
	}

	/// <summary>
	/// Called with the race distance each frame. A distance lower than the last one is a new race:
	/// the old barriers go back to the pool and the steps start again.
	/// </summary>
	public void updateCreateBarrier(float distance)
	{
		if (distance < lastDistance)
		{
			while (createdBarriers.Count > 0)
			{
				putBackBarrier(createdBarriers[createdBarriers.Count - 1]);
			}
			nextDistance = distance + barrierStep;
		}
		lastDistance = distance;
		if (distance > nextDistance)
		{
			nextDistance += barrierStep;
			createBarrier();
		}
	}
}
