/*
 * A Road whose two ends are decorated. On show, an entrance object is parented to the first part
 * at local z -14.1, and the first switchPart detaches and hides it. On hide,
 * EventManager.onExitTunnel fires and the door is parented to the last part at local z 14.1. The
 * entrance comes from show(startPos, tunnelDoor) and must be set before the base show runs.
 */
using UnityEngine;

public class Tunnel : Road
{
    private const float tunnelBackZpos = 14.1f;
    private const float tunnelFrontZpos = -14.1f;
    private GameObject currentTunnelFront;
    private bool isShowTunnelFront;
    public GameObject tunneFrontlObjects;
    private GameObject[] tunnelFrontList;

    /// <summary>
    /// Collects each child of tunneFrontlObjects as a candidate entrance.
    /// </summary>
    private void Awake()
    {
        this.tunnelFrontList = new GameObject[this.tunneFrontlObjects.transform.childCount];
        for (int i = 0; i < this.tunnelFrontList.Length; ++i)
        {
            this.tunnelFrontList[i] = this.tunneFrontlObjects.transform.GetChild(i).gameObject;
        }
    }

    public override void hide()
    {
        EventManager.onExitTunnel();
        base.hide();
        // Index of the part before firstPartIndex in the ring: with 5 parts and first 2, this is
        // (2 + 5 - 1) % 5 = 1.
        this.showTunnelBack(this.roadParts[(this.firstPartIndex + this.roadParts.Length - 1) % this.roadParts.Length].transform);
    }

    private void hideOther(GameObject[] objectList, GameObject shownObject)
    {
        for (int i = 0; i < objectList.Length; ++i)
        {
            if (objectList[i] == shownObject)
            {
                objectList[i].SetActive(true);
            }
            else
            {
                objectList[i].SetActive(false);
            }
        }
    }

    private void hideTunnelBack()
    {
        this.tunnelDoor.transform.parent = this.transform;
        this.tunnelDoor.SetActive(false);
    }

    private void hideTunnelFront()
    {
        this.currentTunnelFront.transform.parent = this.transform;
        this.currentTunnelFront.SetActive(false);
        this.isShowTunnelFront = false;
    }

    public override void show(Vector3 startPos)
    {
        base.show(startPos);
        this.showTunnelFront(this.roadParts[this.firstPartIndex].transform);
        this.hideTunnelBack();
    }

    public void show(Vector3 startPos, GameObject tunnelDoor)
    {
        // Set first, because the overridden show calls showTunnelFront with it.
        this.currentTunnelFront = tunnelDoor;
        this.show(startPos);
        // Leaves only the chosen entrance active among the candidates.
        this.hideOther(this.tunnelFrontList, this.currentTunnelFront);
    }

    private void showTunnelBack(Transform parent)
    {
        this.tunnelDoor.SetActive(true);
        this.tunnelDoor.transform.parent = parent;
        this.tunnelDoor.transform.localPosition = new Vector3(0.0f, 0.0f, tunnelBackZpos);
    }

    private void showTunnelFront(Transform parent)
    {
        this.currentTunnelFront.SetActive(true);
        this.currentTunnelFront.transform.parent = parent;
        this.currentTunnelFront.transform.localPosition = new Vector3(0.0f, 0.0f, tunnelFrontZpos);
        this.isShowTunnelFront = true;
    }

    /// <summary>
    /// The entrance goes as soon as the first part is recycled; isShowTunnelFront limits this to
    /// once per show.
    /// </summary>
    protected override void switchPart()
    {
        base.switchPart();
        if (this.isShowTunnelFront)
        {
            this.hideTunnelFront();
        }
    }
}
