/*
 * Drives the endless road. Each LateUpdate adds CarController.carSpeed times deltaTime to the
 * shared static distance, then compares that distance with level boundaries from
 * getSwitchDistance. At a boundary it either swaps to the tunnel and back through switchRoad, or,
 * with tunnels off, ends the level in the last block of LateUpdate. The show*Distance fields and
 * has* flags are one-shot triggers for gold, magnet and road-extra rolls; reset and switchRoad
 * re-arm them. play and retry both go through reset, which must run before LateUpdate can use
 * currentRoad.
 */
using System;
using UnityEngine;


public class RoadController : MonoBehaviour
{
    private const float f = 100.0f;
    private const float roadExShowDistance = 200.0f;
    private const float tunnelLength = 300.0f;
    public const float top = 42.0f;
    public const float bottom = -10.0f;

    /// <summary>
    /// Total distance travelled in this run. It is static so other classes can read it, and reset
    /// sets it back to zero.
    /// </summary>
    public static float distance;
    /// <summary>
    /// Current level, starting at 1. It goes up once per level end, either in switchRoad on tunnel
    /// exit or in LateUpdate when tunnels are off.
    /// </summary>
    public static int countLevel = 1;
    /// <summary>
    /// True from the moment the tunnel is shown until tunnelMoveFlag passes tunnelLength.
    /// </summary>
    public static bool isInTunnel;

    public GoldCreater goldCreater;
    public BarrierCreater barrierCerater;
    private float goldProbability = 0.5f;
    public Magnet magnet;
    private float magnetProbability = 0.4f;
    public RoadEx[] roadexList;
    public static float fogProbability = 0.25f;
    public static float roadExProbability = 0.5f;
    /// <summary>
    /// Level lengths, indexed by level minus one. Levels past the fourth reuse the last entry (see
    /// switchRoad).
    /// </summary>
    private float[] oneLevelDistanceList = new float[]{ 1000.0f, 1500.0f, 1500.0f, 2000.0f };
    public static RoadController instance;
    public Fog fog;
    public int MapIndex;
    public GameObject[] MapTemplateList;
    private float oneLevelDistance = 1000.0f;
    public GameObject[] roadObjects;
    /// <summary>
    /// Play order of roadObjects indices, built in reset and walked cyclically by currentRoadIndex.
    /// </summary>
    private int[] roadOrders;
    public GameController gameCtrl;
    private int currentRoadIndex = 0;
    private Road currentRoad;
    private Transform tran;
    private bool hasShowGold;
    private bool hasShowRoadEx;
    public GameObject tunnelObject;
    /// <summary>
    /// Distance thresholds for the one-shot gold and road-extra rolls. Each fires once and then
    /// waits until its has* flag is cleared.
    /// </summary>
    private float showGoldDistance;
    private float showRoadExDistance;
    /// <summary>
    /// Seconds until the next fog roll. It counts down only in Play from level 3 on.
    /// </summary>
    private float showFogTimeFlag;
    /// <summary>
    /// Distance travelled inside the current tunnel, compared against tunnelLength.
    /// </summary>
    private float tunnelMoveFlag;


    /// <summary>
    /// Registers the singleton and instantiates the template chosen by GameData.currentMap as the
    /// single entry of roadObjects. With one entry, the modulo in switchRoad always returns the
    /// index to 0.
    /// </summary>
    private void Awake()
    {
        RoadController.instance = this;
        this.MapIndex = GameData.currentMap;
        this.roadObjects = new GameObject[1];
        GameObject mapObject = UnityEngine.Object.Instantiate(this.MapTemplateList[this.MapIndex]);
        mapObject.transform.parent = this.transform;
        this.roadObjects[0] = mapObject;
    }

    public void backToMenu()
    {
    }

    public void gameOver()
    {
    }

    /// <summary>
    /// Distance at which the given level ends: level times the current oneLevelDistance, plus one
    /// tunnelLength per earlier level. Level 1 with 1000 gives 1000; level 2 with 1500 gives 2*1500
    /// + 300 = 3300.
    /// </summary>
    private float getSwitchDistance(int level)
    {
        return level * this.oneLevelDistance + (level - 1) * RoadController.tunnelLength;
    }

    /// <summary>
    /// Activates roadObjects[index] and deactivates every other entry.
    /// </summary>
    private void hideOther(int index)
    {
        int i = 0;


        while (i < this.roadObjects.Length)
        {
            if (i == index)
            {
                this.roadObjects[i].SetActive(true);
            }
            else
            {
                this.roadObjects[i].SetActive(false);
            }

            i++;
        }
    }

    public void init()
    {
    }

    private void LateUpdate()
    {
        // Nothing below runs in the UI state.
        if (GameState.state != GameState.State.UI)
        {
            // Distance stops growing during Tutorial, Crash and Recover. The triggers below still
            // run against the frozen value.
            if (GameState.state != GameState.State.Tutorial && GameState.state != GameState.State.Crash && GameState.state != GameState.State.Recover)
            {
                RoadController.distance = RoadController.distance + CarController.carSpeed * Time.deltaTime;


                if( X_Global.Instance.IsShowBarrier)
                {
                    this.barrierCerater.updateCreateBarrier(distance);
                }

            }

            // Tunnel cycle: enter once the level boundary is passed, then count tunnel travel
            // separately and exit after tunnelLength. isInTunnel is set right after
            // switchRoad(true), so entry happens once per level.
            if (X_Global.Instance.IsInTunnel)
            {
                if (RoadController.isInTunnel == false)
                {
                    if (RoadController.distance > this.getSwitchDistance(RoadController.countLevel))
                    {
                        this.switchRoad(true);
                        RoadController.isInTunnel = true;
                    }
                }
                else
                {
                    // This counter uses car speed directly, so it keeps advancing in the states
                    // where distance is frozen.
                    this.tunnelMoveFlag = this.tunnelMoveFlag + CarController.carSpeed * Time.deltaTime;
                    if (this.tunnelMoveFlag > RoadController.tunnelLength)
                    {
                        this.tunnelMoveFlag = 0.0f;
                        RoadController.isInTunnel = false;
                        this.switchRoad(false);
                    }
                }
            }

            // Fog is rolled every 30 seconds of Play from level 3 onward. The first roll comes
            // after the 10 seconds set in reset.
            if (GameState.state == GameState.State.Play && RoadController.countLevel >= 3)
            {
                if (this.showFogTimeFlag < 0.0f)
                {
                    this.showFogTimeFlag = 30.0f;
                    if (MathUtil.isProbabilityTrue(RoadController.fogProbability) && X_Global.Instance.IsShowFog)
                    {
                        this.fog.show();
                    }
                }
                else
                {
                    this.showFogTimeFlag = this.showFogTimeFlag - Time.deltaTime;
                }
            }

            // Gold trigger, one roll per arming. Inside the tunnel gold is always created, with a
            // second group 100 units further ahead. The magnet gets its own roll with
            // magnetProbability, but only when gold was created. All positions are pushed out by
            // ExtraDistance.
            if (this.hasShowGold == false && RoadController.distance > this.showGoldDistance && X_Global.Instance.IsShowCoin)
            {
                this.hasShowGold = true;
                if (MathUtil.isProbabilityTrue(this.goldProbability) || RoadController.isInTunnel)
                {
                    // Random.Range with int bounds excludes the upper bound, so kind is 0 to 5.
                    int kind = UnityEngine.Random.Range(0, 6);
                    this.goldCreater.createGold(kind, new Vector3(0.0f, 0.0f, 125.0f + X_Global.Instance.ExtraDistance));
                    if (RoadController.isInTunnel)
                    {
                        int secondKind = UnityEngine.Random.Range(0, 6);
                        this.goldCreater.createGold(secondKind, new Vector3(0.0f, 0.0f, 225.0f + X_Global.Instance.ExtraDistance));
                    }
                    if (MathUtil.isProbabilityTrue(this.magnetProbability))
                    {
                        this.magnet.show(95.0f + X_Global.Instance.ExtraDistance);
                    }
                }
            }


            if (this.hasShowRoadEx == false && RoadController.distance > this.showRoadExDistance && X_Global.Instance.IsShowRoadex)
            {
                this.hasShowRoadEx = true;
                if (MathUtil.isProbabilityTrue(RoadController.roadExProbability))
                {
                    int roadExIndex = UnityEngine.Random.Range(0, this.roadexList.Length);
                    // The entry at index 2 is used only when the AI controller allows a block;
                    // otherwise one of entries 0 and 1 is picked. RoadEx.show still refuses if
                    // another extra is already active.
                    if (roadExIndex != 2 || this.gameCtrl.aiCtrl.isCanCreateBlock())
                    {
                        this.roadexList[roadExIndex].show(new Vector3(0.0f, 0.0f, RoadController.roadExShowDistance + X_Global.Instance.ExtraDistance));
                    }
                    else
                    {
                        roadExIndex = UnityEngine.Random.Range(0, 2);
                        this.roadexList[roadExIndex].show(new Vector3(0.0f, 0.0f, RoadController.roadExShowDistance + X_Global.Instance.ExtraDistance));
                    }
                }
            }
            // Without tunnels the level ends here, once: switchRoad does this when tunnels are on.
            if (!X_Global.Instance.IsInTunnel && RoadController.distance > this.getSwitchDistance(RoadController.countLevel))
            {
                // Level-up without a road swap: AI difficulty, a gear shift, and gold re-armed at
                // the boundary just crossed so it rolls on the next frame. countLevel rises last,
                // which moves the boundary and keeps this block from repeating.
                this.gameCtrl.aiCtrl.aiCreator.changeDifficultByDistance();
                this.gameCtrl.carCtrl.shiftUp();
                ReplaceSwitchRoad();
                ++RoadController.countLevel;
            }

        }
    }

    public void onCrashEnter()
    {
    }

    public void onCrashExit()
    {
    }

    public void onOverEnter()
    {
    }

    public void onOverExit()
    {
    }

    public void onPauseEnter()
    {
    }

    public void onPauseExit()
    {
    }

    public void onPlayEnter()
    {
    }

    public void onPlayExit()
    {
    }

    public void onPrepareEnter()
    {
    }

    public void onPrepareExit()
    {
    }

    public void onRecoverEnter()
    {
    }

    public void onRecoverExit()
    {
    }

    public void onUIEnter()
    {
    }

    public void onUIExit()
    {
    }

    public void pause()
    {
    }

    public void play()
    {
        this.reset();
    }

    /// <summary>
    /// Puts the run back to level 1. It zeroes distance, picks a fresh road order, shows the first
    /// road at the origin, and hides extras, fog, magnet and gold. Gold is armed at a third of the
    /// first level and the road extra at two thirds, so 333.3 and 666.7 for 1000.
    /// </summary>
    public void reset()
    {
        RoadController.distance = 0.0f;
        RoadController.countLevel = 1;
        this.oneLevelDistance = this.oneLevelDistanceList[0];
        this.currentRoadIndex = 0;
        this.roadOrders = MathUtil.getRandomNums(0, this.roadObjects.Length, this.roadObjects.Length);
        this.hideOther(this.roadOrders[this.currentRoadIndex]);
        this.currentRoad = this.roadObjects[this.roadOrders[this.currentRoadIndex]].GetComponent<Road>();
        this.currentRoad.transform.parent = this.transform;
        this.currentRoad.show(Vector3.zero);
        for (int i = 0; i < this.roadexList.Length; i++)
        {
            this.roadexList[i].hide();
        }
        this.showGoldDistance = this.oneLevelDistance / 3.0f;
        this.showRoadExDistance = this.oneLevelDistance * 2.0f / 3.0f;
        this.showFogTimeFlag = 10.0f;
        this.hasShowGold = false;
        this.hasShowRoadEx = false;
        this.fog.forceHide();
        this.magnet.hide();
        this.goldCreater.destroyAllGolds();
        this.tunnelMoveFlag = 0.0f;
        RoadController.isInTunnel = false;
        this.tunnelObject.SetActive(false);
    }

    public void resume()
    {
    }

    public void retry()
    {
        this.reset();
    }

    /// <summary>
    /// Entering: the tunnel starts where the current road's next part would go, shifted by
    /// AdjustStartPos, and uses the old road's tunnelDoor as its entrance. Leaving: the next road
    /// in roadOrders takes over and the level advances.
    /// </summary>
    private void switchRoad(bool isEnterTunnel)
    {
        if (isEnterTunnel)
        {
            Vector3 startPos = this.currentRoad.getLastAndNextPartPos();
            // Must run before currentRoad is replaced, since it reads the outgoing road's
            // PartLength.
            startPos = this.AdjustStartPos(startPos, true);
            this.currentRoad.hide();
            Road old = this.currentRoad;
            this.currentRoad = this.tunnelObject.GetComponent<Road>();
            this.currentRoad.transform.parent = this.transform;
            (this.currentRoad as Tunnel).show(startPos, old.tunnelDoor);
            // Re-armed at the boundary already passed, so gold rolls on the next frame while
            // isInTunnel is true.
            this.showGoldDistance = this.getSwitchDistance(RoadController.countLevel);
            this.hasShowGold = false;
            this.gameCtrl.aiCtrl.onTunnelEnter();
        }
        else
        {
            Vector3 startPos = this.currentRoad.getLastAndNextPartPos();
            this.currentRoad.hide();
            // The index advances before AdjustStartPos, which reads the incoming road through it
            // while currentRoad is still the tunnel.
            this.currentRoadIndex = (this.currentRoadIndex + 1) % this.roadObjects.Length;
            startPos = this.AdjustStartPos(startPos, false);
            this.currentRoad = this.roadObjects[this.roadOrders[this.currentRoadIndex]].GetComponent<Road>();
            this.currentRoad.transform.parent = this.transform;
            this.currentRoad.show(startPos);
            int nextLevel = RoadController.countLevel + 1;
            // Length for the coming level, clamped to the list. From level 1, nextLevel is 2 and
            // index 1 gives 1500; from level 4 or higher the index stays 3 (2000).
            int levelIndex = (nextLevel <= this.oneLevelDistanceList.Length ? nextLevel : this.oneLevelDistanceList.Length) - 1;
            this.oneLevelDistance = this.oneLevelDistanceList[levelIndex];
            // New triggers are measured from the old level's boundary, computed with the new
            // length, plus the tunnel. From level 1 with 1500 this gives 1500 + 500 + 300 = 2300
            // for gold and 1500 + 1000 + 300 = 2800 for the road extra.
            this.showGoldDistance = this.getSwitchDistance(RoadController.countLevel) + this.oneLevelDistance / 3.0f + RoadController.tunnelLength;
            this.hasShowGold = false;
            this.showRoadExDistance = this.getSwitchDistance(RoadController.countLevel) + this.oneLevelDistance * 2.0f / 3.0f + RoadController.tunnelLength;
            this.hasShowRoadEx = false;
            // Raised only after the triggers above, because they use the old level.
            ++RoadController.countLevel;
            this.gameCtrl.carCtrl.shiftUp();
            this.gameCtrl.aiCtrl.onSwitchRoad();
        }
    }

    private void ReplaceSwitchRoad()
    {
        this.showGoldDistance = this.getSwitchDistance(RoadController.countLevel);
        this.hasShowGold = false;
    }

    /// <summary>
    /// Moves the start z back by half the difference between the outgoing and incoming part
    /// lengths. For example, parts of 40 and 30 give an offset of 10, so z moves by -5.
    /// </summary>
    private Vector3 AdjustStartPos(Vector3 startpos, bool isEnterTunnel)
    {
        float lengthOffset = 0.0f;
        if (isEnterTunnel)
        {
            lengthOffset = this.currentRoad.PartLength - this.tunnelObject.GetComponent<Road>().PartLength;
        }
        else
        {
            lengthOffset = this.currentRoad.PartLength - this.roadObjects[this.roadOrders[this.currentRoadIndex]].GetComponent<Road>().PartLength;
        }
        Vector3 newstartpos = new Vector3(startpos.x, startpos.y, startpos.z - lengthOffset * 0.5f);
        return newstartpos;
    }
}
