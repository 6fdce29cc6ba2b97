using UnityEngine;

/// <summary>
/// A level's road: roadParts laid end to end along +z, each part's position being its centre.
/// The parts scroll towards the car; while shown, the first part is moved behind the last once it
/// is past RoadController.bottom. After hide the parts already laid scroll on and each is switched
/// off once past bottom, so the next road can start right after them.
/// </summary>
public class Road : MonoBehaviour
{
    public GameObject[] roadParts;
    public int firstPartIndex;
    public GameObject tunnelDoor;
    public float PartLength;
    protected bool isShow;
    // One step per frame shared by every road, so an outgoing road and the next one move alike
    // even when the car's speed changes between their Updates.
    private static float moveTime = -1.0f;
    private static float moveStep;

    /// <summary>
    /// Centre of the part that would follow the last one: where the next road starts.
    /// </summary>
    public Vector3 getLastAndNextPartPos()
    {
        Transform last = this.roadParts[(this.firstPartIndex + this.roadParts.Length - 1) % this.roadParts.Length].transform;
        return last.position + new Vector3(0.0f, 0.0f, this.PartLength);
    }

    public virtual void hide()
    {
        this.isShow = false;
    }

    public virtual void show(Vector3 startPos)
    {
        // Activated first, so a road shown for the first time runs its Awake before the parts are used.
        this.gameObject.SetActive(true);
        this.isShow = true;
        this.firstPartIndex = 0;
        for (int i = 0; i < this.roadParts.Length; ++i)
        {
            this.roadParts[i].SetActive(true);
            this.roadParts[i].transform.position = startPos + new Vector3(0.0f, 0.0f, i * this.PartLength);
        }
    }

    protected bool isPastBottom(GameObject part)
    {
        return part.transform.position.z + 0.5f * this.PartLength < RoadController.bottom;
    }

    protected virtual void switchPart()
    {
        GameObject first = this.roadParts[this.firstPartIndex];
        first.transform.position = this.getLastAndNextPartPos();
        this.firstPartIndex = (this.firstPartIndex + 1) % this.roadParts.Length;
    }

    private void Update()
    {
        if (GameState.state == GameState.State.UI || GameState.state == GameState.State.Pause)
        {
            return;
        }
        if (Time.time != Road.moveTime)
        {
            Road.moveTime = Time.time;
            Road.moveStep = -CarController.carSpeed * MySmoothDeltaTime.deltaTime;
        }
        Vector3 move = new Vector3(0.0f, 0.0f, Road.moveStep);
        for (int i = 0; i < this.roadParts.Length; ++i)
        {
            if (this.roadParts[i].activeSelf)
            {
                this.roadParts[i].transform.position += move;
                if (!this.isShow && this.isPastBottom(this.roadParts[i]))
                {
                    this.roadParts[i].SetActive(false);
                }
            }
        }
        if (this.isShow && this.isPastBottom(this.roadParts[this.firstPartIndex]))
        {
            this.switchPart();
        }
    }
}
