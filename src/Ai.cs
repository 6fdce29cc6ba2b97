/*
 * Moves one pooled traffic vehicle in coordinates relative to the player's car. Each frame it
 * shifts along z by its own speed minus CarController.carSpeed, brakes to the speed of the slowest
 * vehicle sharing a lane within safeDistance ahead, and may change lane once. A lane change enters
 * State_Steering and blinks the tail light on the turning side for a wait computed in reset.
 * PlayCarAnimation then slides x for about one second, and onSteeringEnd commits the lane and
 * returns to State_Normal. aiSteeringHelper marks a second occupied lane that isInDistance checks;
 * reset must run before each reuse, and destory hands the object back to the pool.
 */
using UnityEngine;

public class Ai : MonoBehaviour {

    /// <summary>
    /// Only Big is singled out here: after a crash a Big vehicle keeps a third of aiSpeed as
    /// forward velocity, every other type half.
    /// </summary>
    public enum Ai_Type
    {
        Small = 0,
        Middle = 1,
        Big = 2
    }

    public enum SteeringType
    {
        Null = 0,
        Left = 1,
        Right = 2,
        Intelligence = 3
    }

    /// <summary>
    /// Second lane the vehicle counts as occupying: the target lane while changing lanes, or with
    /// AiCreator.isTwoLanes the other open lane chosen by onRoadBlockEnter. isInDistance matches it
    /// against the other vehicle's lanes, so a null helper simply adds no lane.
    /// </summary>
    public class AiSteeringHelper
    {
        public int laneType;
    }

    //与道路的最远检查距离,小于该距离才会加入检查
    private const float distanceFromRoadExForSteering = 100;
    //最大期望速度
    private const float maxSpeed = 1000;
    //超一辆车加的分数
    private const int passCarScore = 10;
    //安全距离,小于该距离认为危险距离
    public const float safeDistance = 20;

    /// <summary>
    /// Entered on the first collision; isAlive is cleared at the same time, so Update no longer
    /// drives the vehicle.
    /// </summary>
    private const int State_Crash = 2;
    //正常跑状态
    private const int State_Normal = 0;
    //空状态
    private const int State_Null = -1;
    //减速为其他车子速度的状态
    private const int State_Slow = 3;
    //变道中的状态
    private const int State_Steering = 1;

    //距离最近参考点
    private static Pairf[] distanceRangForSteeringTimeList = new Pairf[]{new Pairf(20, 40), new Pairf(30, 45), new Pairf(30, 50), new Pairf(35, 50), new Pairf(40, 50)};
    //闪灯次数
    private static int[] lightCountList = new int[] { 7, 5, 5, 5, 3 };

    //资源控制器
    protected AiController aiCtrl;
    //长度
    public float aiLength;
    //自身初始速度(随机的)
    private float aiOriginSpeed;
    //期望速度
    public float aiSpeed;
    //状态
    private int aiState;
    //当前变道辅助类
    public AiSteeringHelper aiSteeringHelper;
    //ai的种类
    public int aiStyle;
    //玩家的汽车
    public GameObject car;
    //是否强制减速被设置过
    public bool hasForceSlow;
    //是否已经初始化过
    private bool isInit;
    //超玩家车是否得分
    private bool isPassCar;
    //等待完成
    private bool isWaitOver;
    //当前的车道
    public int laneType;
    //闪灯计时
    private float lightTimeFlag;
    //闪一次的时间
    private float oneLightTime;
    //自身的pos
    private Vector3 originPos;
    //变道类型
    public SteeringType steeringType;
    //变道变量
    public float steeringVariable;
    //尾灯的引用
    private Renderer tailLight_L;
    /// <summary>
    /// Found in init by the exact child name; stays null when no such child exists, which the blink
    /// code checks.
    /// </summary>
    private Renderer tailLight_R;
    //等待时长
    private float timeWait;
    /// <summary>
    /// Counts down from timeWait while steering; the slide starts when it drops below zero, and it
    /// is restored to timeWait after each lane change.
    /// </summary>
    private float timeWaitFlag;
    //卡车的类型
    public Ai_Type type;
    //远距离检查距离是否被超过
    private float distanceFromCarForSteering = 70;

    public float Carhight;

    /// <summary>
    /// Set when the wait ends and cleared by PlayCarAnimation once the slide has run past one
    /// second; steering() refuses to start a new change while it is set.
    /// </summary>
    private bool AnimationIsPlaying = false;
    /// <summary>
    /// 1 slides toward lower x (Left), 2 toward higher x (Right), 0 means no slide.
    /// </summary>
    private int AnimationDirection = 0;
    private float AnimatonContinueTime=0.0f;
    /// <summary>
    /// 是否死亡
    /// </summary>
    public bool isAlive = true;

    /// <summary>
    /// Allows the automatic lane change in Update once per reset; it is cleared after the first
    /// attempt even if steering() fails, so a blocked change is not retried.
    /// </summary>
    private bool needSteering = true;

    /// <summary>
    /// Instantiated at the vehicle's position when it collides with an object tagged Barrier.
    /// </summary>
    public GameObject particle;
    /// <summary>
    /// Removes the vehicle from aiCtrl's list first, so other vehicles stop checking against it,
    /// then deactivates it and parks it under aiStorage at local zero. init caches aiCtrl only
    /// once, so moving the parent here does not change the controller used after the next reset.
    /// </summary>
    public void destory()
    {
        aiCtrl.removeAi(this);
        isAlive = false;
        gameObject.SetActive(false);
        aiCtrl.aiStorage.putBackAi(this);
        transform.parent = aiCtrl.aiStorage.transform;
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Halves aiSpeed on every call, e.g. 30 becomes 15; aiOriginSpeed is untouched, so a later
    /// slowToSpeed still sizes its deceleration from the speed captured at reset or at its last
    /// finished slowdown. Always returns true.
    /// </summary>
    public bool forceSlow()
    {
        //计算减速率
        aiSpeed *= 0.5f;
        hasForceSlow = true;

        return true;
    }

    /// <summary>
    /// steering() may turn Intelligence into Left or Right or flip to the opposite side, so
    /// steeringType afterwards can differ from the argument, even when false is returned.
    /// </summary>
    public bool forceSteering(SteeringType type)
    {
        this.steeringType = type;
        if (steering())
        {
            setState(State_Steering);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Lane numbers grow to the right: Left subtracts one, Right adds one, other values keep the
    /// lane, e.g. lane 1 with Left gives 0. No bounds are checked here; isCanSteering rejects edge
    /// lanes before calling it.
    /// </summary>
    int getLaneTypeBySteering(int curLaneType, SteeringType stType)
    {
        if (stType == SteeringType.Left)
        {
            curLaneType -= 1;
        }
        else if (stType == SteeringType.Right)
        {
            curLaneType += 1;
        }

        return curLaneType;
    }

    /// <summary>
    /// Bumper-to-bumper gap along z using half lengths from the centres; e.g. back at z 0 with
    /// length 4 and front at z 10 with length 6 give 10 - 3 - 2 = 5. Overlapping vehicles give a
    /// negative value.
    /// </summary>
    float getSpaceDistance(Ai backAi, Ai frontAi)
    {
        return frontAi.transform.position.z - frontAi.aiLength * 0.5f - (backAi.transform.position.z + backAi.aiLength * 0.5f);
    }

    /// <summary>
    /// Runs its body once. On that first call the parent must carry an AiController; car defaults
    /// to the player's current car, aiLength comes from the renderer bounds, and tail lights are
    /// looked up among direct children only.
    /// </summary>
    void init()
    {
        if (!isInit)
        {
			aiCtrl = transform.parent.GetComponent<AiController> ();
			if(car == null)
			{
				car = aiCtrl.gameCtrl.carCtrl.currentCar.gameObject;
			}
			aiLength = GetComponent<Renderer>().bounds.size.z;

			for (int i = 0; i < transform.childCount; i++)
			{
				if (transform.GetChild(i).gameObject.name == "tailLight_L")
				{
					tailLight_L = transform.GetChild(i).GetComponent<Renderer>();
				}
				else if (transform.GetChild(i).gameObject.name == "tailLight_R")
				{
					tailLight_R = transform.GetChild(i).GetComponent<Renderer>();
				}
			}
		isInit = true;
        }
    }

    /// <summary>
    /// Rejects the road edges (lane 0 to the left, lane TrackNum-1 to the right) and
    /// AiCreator.limitLane as a target. It then writes the target into laneType so isInDistance
    /// compares every other vehicle against the new lane, and restores laneType on each return
    /// path; any new early return must restore it too.
    /// </summary>
    bool isCanSteering(SteeringType stType)
    {
        //边缘剔除
        if (laneType == 0 && stType == SteeringType.Left || laneType == X_Global.Instance.TrackNum-1 && stType == SteeringType.Right)
        {
            return false;
        }
		
        bool steeringResult = true;

        int t_laneType = laneType;
        laneType = getLaneTypeBySteering(laneType, stType);	//哪几条道可以变，旁边无车，非封锁道
        if (laneType == AiCreator.limitLane)
        {
            laneType = t_laneType;
            return false;
        }
        // A vehicle ahead blocks when the gap from this front to its rear is under 2; one behind
        // or level blocks when its front is under 2 from this rear. Overlap counts as blocked
        // since the gap is negative.
        for (int i = 0; i < aiCtrl.createdAis.Count; i++)
        {
            Ai ai = aiCtrl.createdAis[i];
            if (ai != this)
            {
                if (transform.position.z < ai.transform.position.z && isInDistance(this, ai, 2f))
                {
                    steeringResult = false;
                    break;
                }
                else
                {
                    if (transform.position.z >= ai.transform.position.z && isInDistance(ai, this, 2f))
                    {
                        steeringResult = false;
                        break;
                    }
                }
            }
        }
		
        laneType = t_laneType;
        return steeringResult;
    }

    /// <summary>
    /// Lanes match if the main lanes agree or any pairing that involves a helper lane does; the gap
    /// is the front vehicle's rear minus the back vehicle's front, as in getSpaceDistance. Which
    /// vehicle is really ahead is not checked here; the callers in Update and isCanSteering compare
    /// z first. E.g. back in lane 1 with helper 2 and front in lane 2 match through b_isInHelper.
    /// </summary>
    bool isInDistance(Ai backAi, Ai frontAi, float distance)
    {
        bool t_isInLane = backAi.laneType == frontAi.laneType;
        bool f_isInHelper = frontAi.aiSteeringHelper != null ? backAi.laneType == frontAi.aiSteeringHelper.laneType : false;
        bool b_isInHelper = backAi.aiSteeringHelper != null ? backAi.aiSteeringHelper.laneType == frontAi.laneType : false;
        bool both_isInHelper = (backAi.aiSteeringHelper != null && frontAi.aiSteeringHelper != null) ?
            backAi.aiSteeringHelper.laneType == frontAi.aiSteeringHelper.laneType : false;
        bool d_isInDistance = frontAi.transform.position.z - frontAi.aiLength * 0.5f - (backAi.transform.position.z + backAi.aiLength * 0.5f) < distance;

        return (t_isInLane || f_isInHelper || b_isInHelper || both_isInHelper) && d_isInDistance;
    }

    /// <summary>
    /// Same test for objects without an Ai component, such as the current RoadEx; only the given
    /// lanes are compared, with no helper lanes.
    /// </summary>
    bool isInDistance(Transform backTrans, float backLength, int backLaneType, 
        Transform frontTrans, float frontLength, int frontLaneType, float distance)
    {
        return backLaneType == frontLaneType && 
            frontTrans.position.z - frontLength * 0.5f - (backTrans.position.z + backLength * 0.5f) < distance;
    }

    bool isInLane(int laneTypeL, int laneTypeR)
    {
        return laneTypeL == laneTypeR;
    }

    bool isSafeBack(Ai other)
    {
        return !isInDistance(other, this, safeDistance);
    }

    /// <summary>
    /// True when other is not within safeDistance (20) ahead in a shared lane; Update calls it only
    /// for vehicles with larger z.
    /// </summary>
    bool isSafeFront(Ai other)
    {
        return !isInDistance(this, other, safeDistance);
    }

    /// <summary>
    /// Reacts only to the first collision while alive. Setting a forward velocity and enabling
    /// gravity hands the vehicle to physics; with isAlive false, Update no longer moves it. A
    /// Barrier hit also spawns particle and recycles the vehicle at once.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (isAlive)
        {
            if (type == Ai_Type.Big)
            {
                GetComponent<Rigidbody>().velocity = new Vector3(0, 0, aiSpeed/3);
            }
            else
            {
                GetComponent<Rigidbody>().velocity = new Vector3(0, 0, aiSpeed/2);
            }

            GetComponent<Rigidbody>().useGravity = true;

            isAlive = false;

            if(tailLight_L != null)
            {
                tailLight_L.enabled = false;
            }
            if(tailLight_R != null)
            {
                tailLight_R.enabled = false;
            }
            
            setState(State_Crash);
            if (collision.gameObject.tag == "Barrier")
            {
                GameObject clone = Instantiate(particle);
                clone.transform.position = transform.position;
                destory();
            }
        }
    }

    /// <summary>
    /// Called once per reset from Update when the vehicle's z drops below the player's during Play:
    /// adds passCarScore (10) and notifies the event system, audio and aiCtrl with the current
    /// lane.
    /// </summary>
    void onPassCar()
    {
        UIPlaying.score += passCarScore;
        EventManager.onPassCar();
        AudioController.playSound(AudioName.PassCar);

        aiCtrl.onPassCar(laneType);
    }
    //此时变道辅助ai给的是另外两条道的信息
    public void onRoadBlockEnter()
    {
        aiSteeringHelper = new AiSteeringHelper();
        if (laneType == AiCreator.limitLane)
        {
            //双排
            if (laneType == 0)
            {
                aiSteeringHelper.laneType = 2;
            }
            else if (laneType == 2)
            {
                aiSteeringHelper.laneType = 0;
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                if (i != laneType && i != AiCreator.limitLane)
                {
                    aiSteeringHelper.laneType = i;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// During a lane change the helper is kept, because onSteeringEnd reads it to pick the new
    /// lane.
    /// </summary>
    public void onRoadBlockExit()
    {
        if (aiState != State_Steering)
        {
            aiSteeringHelper = null;
        }
    }

    /// <summary>
    /// Entering State_Normal records the position as the x base for the next slide, so the next
    /// lane change starts from where the last one ended.
    /// </summary>
    void onStateEnter(int state)
    {
        if (state == State_Normal)
        {
            originPos = transform.position;
        }
    }

    /// <summary>
    /// In two-lane mode the new lane is the lowest of 0 to 2 that is neither the helper lane nor
    /// AiCreator.limitLane, e.g. helper 2 and limitLane 0 give lane 1. The helper is kept, so it
    /// must already be set, as reset does through onRoadBlockEnter. Otherwise the vehicle takes the
    /// helper's target lane and the helper is dropped.
    /// </summary>
    void onSteeringEnd()
    {
        //从变道再次变到本道上
        if (AiCreator.isTwoLanes)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i != aiSteeringHelper.laneType && i != AiCreator.limitLane)
                {
                    laneType = i;
                    break;
                }
            }
        }
        else
        {
            if(aiSteeringHelper!=null)
                laneType = aiSteeringHelper.laneType;
            aiSteeringHelper = null;
        }

        tailLight_L.enabled = false;
        tailLight_R.enabled = false;
    }

    void onSteeringStart()
    {
    }

    public void onTailLight(int type)
    {

    }
    //方法执行的顺序应该对重置顺序无影响的放在前面
    public void reset()
    {
        init();
        gameObject.SetActive(true);

        GetComponent<Rigidbody>().useGravity = false;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().angularVelocity = Vector3.zero;

        transform.rotation = Quaternion.identity;

        isAlive = true;
        needSteering = true;
        hasForceSlow = false;
        isPassCar = false;

        aiSteeringHelper = null;
        aiState = State_Normal;
        steeringVariable = 0;
        AnimationIsPlaying = false; AnimationDirection = 0; AnimatonContinueTime = 0;
        originPos = transform.position;
        aiOriginSpeed = aiSpeed;

        if (tailLight_L != null)
        {
            tailLight_L.enabled = false;
        }
        if (tailLight_R != null)
        {
            tailLight_R.enabled = false;
        }

        //变道提前量
        int countLevel = RoadController.countLevel < distanceRangForSteeringTimeList.Length ? RoadController.countLevel - 1 :
            distanceRangForSteeringTimeList.Length - 1;

        // Seconds until the distanceFromCarForSteering gap, less half the vehicle length, closes
        // at the relative speed; e.g. length 4, carSpeed 30 and aiSpeed 20 give (70 - 2) / 10 =
        // 6.8. Equal speeds give infinity, which the clamp below turns into 1; a vehicle faster
        // than the player gives a negative value and so 0.
        float timeDistanceFromCar = (distanceFromCarForSteering - aiLength * 0.5f) / (CarController.carSpeed - aiSpeed);

        // One second less, clamped to 0..1, so 6.8 becomes 1 and 0.85 becomes 0.
        timeWait = timeDistanceFromCar - 1;

        if (timeWait < 0)
        {
            timeWait = 0;
        }
        else if (timeWait > 1)
        {
            timeWait = 1;
        }

        // Blinking spans the wait plus the one-second slide, split into the level's toggle count;
        // e.g. timeWait 1 and a count of 5 give 0.4 s per toggle.
        float totalLightTime = timeWait + 1;
        oneLightTime = totalLightTime / lightCountList[countLevel];
        lightTimeFlag = 0;
        timeWaitFlag = timeWait;
        isWaitOver = false;

        // In two-lane mode the helper lane is assigned up front, so the vehicle counts as also
        // occupying the other open lane from the start.
        if (AiCreator.isTwoLanes)
        {
            onRoadBlockEnter();
        }
    }

    /// <summary>
    /// onStateEnter runs only on a real change, so setting the current state again does nothing.
    /// </summary>
    void setState(int state)
    {
        if (state != aiState)
        {
            aiState = state;

            onStateEnter(aiState);
        }
    }

    /// <summary>
    /// Brakes at the constant rate that removes the speed difference over the distance,
    /// (aiOriginSpeed - target)² / (2 · distance), so the rate stays the same over frames: origin
    /// 30, target 20 and distance 10 give 100 / 20 = 5 per second. Returns true once within 0.01 of
    /// the target, or below it after overshooting, snapping aiSpeed to the target and making it the
    /// new origin.
    /// </summary>
    bool slowToSpeed(float otherSpeed, float _slowDistance)      //减速
    {
        float a = (aiOriginSpeed - otherSpeed) * (aiOriginSpeed - otherSpeed) / (_slowDistance * 2);		//平均加速度
        if (aiSpeed - otherSpeed > 0.01f)
        {
            aiSpeed -= a * MySmoothDeltaTime.deltaTime;
            return false;
        }
        else
        {
            aiSpeed = otherSpeed;
            aiOriginSpeed = aiSpeed;

            return true;
        }
    }
    // Use this for initialization
    void Start () {
        init();
    }

    /// <summary>
    /// Refuses while a slide is playing. Intelligence resolves toward the player's x: a vehicle at
    /// larger x picks Left, which lowers x, and one within 1.5 of the player gives up and clears
    /// steeringType. The chosen side is tried first, then the other; outside two-lane mode a
    /// success reserves the target lane in the helper.
    /// </summary>
    bool steering()      //变道动作
    {
        if(AnimationIsPlaying)
        {
            return false;    
        }
        if (steeringType == SteeringType.Intelligence)
        {
            float delta = transform.position.x - car.transform.position.x;

            if (delta <= 1.5f && delta >= -1.5f)
            {
                steeringType = SteeringType.Null;
                return false;
            }
            else
            {
                steeringType = delta > 0 ? SteeringType.Left : SteeringType.Right;
            }
        }
        

        bool canSteering = false;

        if (isCanSteering(steeringType))
        {
            canSteering = true;
        }
        else
        {
            swapSteeringType();
        }

        // Reached with canSteering false only after the swap, so this checks the opposite side.
        if(!canSteering && !isCanSteering(steeringType))
        {
            return false;
        }

        if (!AiCreator.isTwoLanes)
        {
            aiSteeringHelper = new AiSteeringHelper();
            aiSteeringHelper.laneType = getLaneTypeBySteering(laneType, steeringType);
        }

        return true;
    }

    /// <summary>
    /// Null and Intelligence stay unchanged.
    /// </summary>
    void swapSteeringType()
    {
        if (steeringType == SteeringType.Left)
        {
            steeringType = SteeringType.Right;
        }
        else if (steeringType == SteeringType.Right)
        {
            steeringType = SteeringType.Left;
        }
    }
    // Update is called once per frame
    void Update () {
        // Nothing runs in the UI or Shop state, or after a crash or recycle.
        if (GameState.state != GameState.State.UI && GameState.state != GameState.State.Shop && isAlive)
        {
            if (aiState == State_Normal)
            {
                if (steeringType != SteeringType.Null && needSteering)
                {
                    // The automatic change starts once the vehicle is below
                    // distanceFromCarForSteering in z, and never in two-lane mode.
                    if (transform.position.z < distanceFromCarForSteering && !AiCreator.isTwoLanes)
                    {
                        if (steering())
                        {
                            setState(State_Steering);
                        }
                        needSteering = false;
                    }
                }
            }
            else if(aiState == State_Steering)
            {
                //闪灯
                lightTimeFlag -= Time.deltaTime;
                // lightTimeFlag starts at 0, so the first steering frame toggles at once;
                // afterwards the turning side's light flips every oneLightTime. Any type other
                // than Left blinks the right light.
                if (lightTimeFlag < 0)
                {
                    lightTimeFlag = oneLightTime;
                    if (steeringType == SteeringType.Left)
                    {
                        if (tailLight_L != null)
                        {
                            tailLight_L.enabled = !tailLight_L.enabled;
                        }
                    }
                    else
                    {
                        if (tailLight_R != null)
                        {
                            tailLight_R.enabled = !tailLight_R.enabled;
                        }
                    }
                }

                //等待
                timeWaitFlag -= Time.deltaTime;
                // Fires once per change when the wait runs out; isWaitOver keeps the slide from
                // being restarted.
                if (timeWaitFlag < 0 && !isWaitOver)
                {
                    isWaitOver = true;
                    switch (steeringType)
                    {
                        case SteeringType.Left:
                            AnimationIsPlaying = true;
                            AnimationDirection = 1;
                            break;
                        case SteeringType.Right:
                            AnimationIsPlaying = true;
                            AnimationDirection = 2;
                            break;
                    }
                }
                // While AnimationDirection is still 0 during the wait, this call does nothing.
                PlayCarAnimation(AnimationDirection);
                // x is set absolutely from originPos plus the offset, so offsets do not build up
                // across frames.
                transform.position = new Vector3(originPos.x + steeringVariable, transform.position.y, transform.position.z);

                // Finishes only after both the wait and the slide are done. setState records the
                // moved position as the new originPos while steeringVariable goes back to 0, so
                // the vehicle stays in its new lane.
                if (!AnimationIsPlaying && isWaitOver)
                {
                    if (tailLight_L != null)
                    {
                        tailLight_L.enabled = false;
                    }
                    if (tailLight_R != null)
                    {
                        tailLight_R.enabled = false;
                    }

                    onSteeringEnd();
                    steeringType = SteeringType.Null;
                    steeringVariable = 0;
                    isWaitOver = false;
                    lightTimeFlag = 0;
                    timeWaitFlag = timeWait;
                    setState(State_Normal);
                }

            }

            //车子的速度和ai的速度差乘以平滑时间=车子需要走的距离
            if (!GameController.isUseFixedUpdate && GameState.state != GameState.State.Pause)
            {
                // Moves by the speed difference, e.g. aiSpeed 20, carSpeed 30 and a 0.02 s step
                // give -0.2, so slower vehicles drift toward lower z. Skipped when paused or when
                // GameController.isUseFixedUpdate is set.
                transform.position += new Vector3(0, 0, (aiSpeed - CarController.carSpeed) * MySmoothDeltaTime.deltaTime);
            }

            //Idle状态下，检查自身是否已经走有效
            if (transform.position.z < RoadController.bottom - GetComponent<Renderer>().bounds.size.z || transform.position.z > 80 + X_Global.Instance.ExtraDistance)
            {
                // Recycled once it is more than its own length below RoadController.bottom, or
                // beyond 80 plus ExtraDistance (170 with the default 90).
                destory();
            }

            // isPassCar limits scoring to one pass per reset; passes outside Play are neither
            // scored nor marked.
            if (transform.position.z < car.transform.position.z && !isPassCar && GameState.state == GameState.State.Play)
            {
                isPassCar = true;
                onPassCar();
            }

            //无变道辅助的情况
            if (aiState == State_Normal && RoadEx.currentRoadEx != null && laneType == AiCreator.limitLane && 
                /*判断是否在roadex后*/
                isInDistance(transform, aiLength, laneType, RoadEx.currentRoadEx.transform, RoadEx.currentRoadEx.length, 
                RoadEx.currentRoadEx.laneType, distanceFromRoadExForSteering))
            {
                //在路障后方就强制减速
                if (RoadEx.currentRoadEx.roadex_Type == RoadEx.RoadEx_Type.RoadBlock && 
                    isInDistance(transform, aiLength, laneType, RoadEx.currentRoadEx.transform, RoadEx.currentRoadEx.length,
                        RoadEx.currentRoadEx.laneType, safeDistance))
                {
                    // 直接停车  交给道路block处理
                    slowToSpeed(0f, 10);
                }
                else
                {
                    // Reached in State_Normal when the vehicle is in AiCreator.limitLane within
                    // distanceFromRoadExForSteering behind the current RoadEx in the same lane. A
                    // RoadBlock within safeDistance brakes it toward 0 over 10 units; anything
                    // else picks Left or Right at random, since the int Range excludes 3. A failed
                    // forceSteering leaves State_Normal, so it is retried next frame.
                    steeringType = (SteeringType)Random.Range(1, 3);
                    forceSteering(steeringType);
                }

            }

            // Left at maxSpeed when no close vehicle ahead is found.
            float minSpeed = maxSpeed;
            Ai minSpeedAi = null;

            // Finds the slowest vehicle ahead that shares a lane, helper lanes included, within
            // safeDistance; if it is slower, braking runs over half the current gap, e.g. a
            // 12-unit gap gives 6.
            for (int i = 0; i < aiCtrl.createdAis.Count; i++)
            {
                Ai ai = aiCtrl.createdAis[i];
                if (ai != this)
                {
                    //如果自身前方有车, 并且不在安全距离
                    if (transform.position.z < ai.transform.position.z && !isSafeFront(ai))
                    {
                        if (minSpeed > ai.aiSpeed)
                        {
                            minSpeed = ai.aiSpeed;
                            minSpeedAi = ai;
                        }
                    }
                }
            }
            //如果自身速度大于前方的速度
            if (minSpeed != maxSpeed && aiSpeed > minSpeed)
            {
                //进行减速 
                slowToSpeed(minSpeed, getSpaceDistance(this, minSpeedAi) * 0.5f);
            }
        }
	}

    /// <summary>
    /// Moves steeringVariable by 4.2 units per second in the direction held in AnimationDirection,
    /// clamped to -4.2..4.2. After more than one second of motion, the next call clears the flags
    /// and timer, which Update takes as the end of the slide. Direction 0 does nothing.
    /// </summary>
    public void PlayCarAnimation(int direction){
        if (AnimatonContinueTime > 1.0f)
        {
            AnimatonContinueTime = 0.0f;
            AnimationIsPlaying = false;
            AnimationDirection = 0;
        }
        else
        {
            if (AnimationDirection != 0)
            {
                if (AnimationDirection == 1){
                    steeringVariable = steeringVariable - Time.deltaTime*4.2f;
                }
                if (AnimationDirection == 2)
                {
                    steeringVariable = steeringVariable + Time.deltaTime* 4.2f;
                }
                steeringVariable=Mathf.Clamp(steeringVariable, -4.2f, 4.2f);
                AnimatonContinueTime += Time.deltaTime;
            }
        }
    }
}
