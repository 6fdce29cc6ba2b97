/*
 * Base for a road extra, of which only one instance can be shown at a time. The static
 * currentRoadEx is a single slot: show takes it and hide releases it. show returns false if this
 * extra is already shown or the slot is taken, and hide also resets AiCreator.limitLane to -1.
 */
using UnityEngine;


public class RoadEx : MonoBehaviour
{
    public CarController carCtrl;
    public static RoadEx currentRoadEx;
    protected bool isShow;
    public int laneType;
    public float length;
    public RoadEx_Type roadex_Type;

    public virtual bool hide()
    {
        if (!this.isShow)
        {
            return false;
        }
        this.gameObject.SetActive(false);
        AiCreator.limitLane = -1;
        this.isShow = false;
        RoadEx.currentRoadEx = null;
        return true;
    }

    /// <summary>
    /// True when the current car's z lies within length centred on this object and its x is inside
    /// laneType according to Lane.isInLane.
    /// </summary>
    protected bool isCarIn()
    {
        Vector3 pos = this.carCtrl.currentCar.transform.position;
        return pos.z >= this.transform.position.z - 0.5f * this.length && pos.z <= this.transform.position.z + 0.5f * this.length && Lane.isInLane(this.laneType, pos.x);
    }

    public virtual bool show(Vector3 startPos)
    {
        if (this.isShow)
        {
            return false;
        }
        if (RoadEx.currentRoadEx != null)
        {
            return false;
        }
        this.gameObject.SetActive(true);
        this.isShow = true;
        RoadEx.currentRoadEx = this;
        return true;
    }

    public enum RoadEx_Type
    {
        Accelerate,
        Decelerate,
        RoadBlock
    }
}
