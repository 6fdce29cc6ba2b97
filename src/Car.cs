/*
 * Drives the player's car: speed rules, tilt steering, crashes and respawn. Speed lives in the
 * shared static CarController.carSpeed, which the controller and road pieces also read.
 * CarController and road pieces call the public request methods each frame, and each request only
 * records a prioritised state through setCarState. LateUpdate promotes that state after all Update
 * calls have run and fires sound, UI and event hooks when it changes. The next Update applies the
 * matching *Imp speed rule. A collision starts a two-second coroutine that either recovers the car
 * or ends the game, depending on blood.
 */
using UnityEngine;
using System;
using System.Threading;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;


public class Car:MonoBehaviour
{
	/// <summary>
	/// Multiplies originSensitivity on every Update, so changing it takes effect on the next frame.
	/// </summary>
	public static float sensitivityFactor = 1;
	public GameObject CameraCarIn;
	public GameObject CarSteer;
	public GameObject[] brakelight;
	public GameObject[] Wheels;
	public float CarBoxColliderWidth;
	public AnimationCurve soundCurve;
	
	public float acceleration	= 	0.5F;
	public int blood		= 	2;
		
	
	
	public float deceleration	= 	0.5F;
	

	private float extremeHighSpeed	= 	75F;
	private float extremeLowSpeed	= 	45F;
	private bool isExtremeSpeedUpToSlowOver = false;
	public Light light;
	

	
	/// <summary>
	/// Each pair is one gear: first is the base speed and second the top speed. gearIndex selects
	/// the pair, and shiftUp ramps currentBaseSpeed and currentTopSpeed from one pair to the next.
	/// </summary>
	public Pair[] gearSpeedPairs	= 	
		{
		new Pair(45, 70), new Pair(50, 75), new Pair(55, 80), new Pair(60, 85), new Pair(65, 90), new Pair(70, 95)
		};
	public float sensitivity	= 	20;
	private bool hasEnter_InTopSpeed	= 	false;
	const int 	 minCarSpeed 	=	45;
	const int	 maxCarSpeed	= 	145;
	/// <summary>
	/// Past the last gear, each extra shift adds this to base and top, up to shiftUpExCount times.
	/// From the last pair (70, 95), base climbs 72, 74 … 88 and top climbs 97 … 113.
	/// </summary>
	public const int 	 shiftUpExValue	 = 	2;
	public const  float accelerationOnAccelerationRoad	= 	2.5F;
	public const  float accelerationOnDecelerationRoad	= 	2.5F;
	public	const int 	 shiftUpExValue_Base 	=	3;
	public const int 	 shiftUpExCount	     = 	9;
	


	
	
	/// <summary>
	/// In each pair, first identifies the state and second is its priority in setCarState. Within
	/// one frame, Brake (3) outranks the extreme road states (2), which outrank SpeedUp and
	/// SlowDown (1).
	/// </summary>
	private Pair State_Null		= 	new Pair(-1,	0);
	
	private Pair State_SpeedUp	= 	new Pair(0,		1);
	private Pair State_SlowDown	= 	new Pair(1,		1);
	
	private Pair State_ExtremeSpeedUp	 =	 	new Pair(4,		2);
	private Pair State_ExtremeSlowDown	 =	 	new Pair(5,		2);
	
	
	private Pair State_Brake			=	new Pair(6,		3);
	
	
	
	/// <summary>
	/// Ring of the last four scaled tilt samples. preAllOfGravities holds their running sum and
	/// gravityQueueIndex the slot to overwrite next; recover and reset zero all three.
	/// </summary>
	private int[] gravityQueue 			=  new int[gravityQueueCount];
	private int preAllOfGravities;
	private int gravityQueueIndex;
	private const int sectionOfGravity		= 64;
	private const int gravityQueueCount		= 4;
	
	public  int gearIndex;
	public  int shiftUpExIndex;
	public  float currentBaseSpeed;
	public  float currentTopSpeed;
	
	public  CarController 	carController;	
	/// <summary>
	/// carStateCache gathers this frame's requests. LateUpdate copies it into carState, keeping the
	/// old value in carPreState, only when the state id changes.
	/// </summary>
	private Pair	carPreState		=	new Pair(-1, 0);
	private Pair	carState		=	new Pair(-1, 0);
	private Pair	carStateCache	= 	new Pair(-1, 0);
	private float timeStamp;
	private float timeFlagSound;
	
	
	
	public float z_offset	=	-3F;
	public float carRushOffset;
	public float carRecoverOffset;
	
	
	private bool isAlive 		= 	true;
	public  bool isCarRush		= 	true;
	
	private bool isInit			=	false;
	private bool isInTopSpeed	= 	false;
	
	
	private int   originBlood;
	private float originSensitivity;
	
	public GameObject particle;
	
	public GameObject protect;
	public Blow blow;
	
	private Shader originShader;
	private Shader transparentShader;
	
	public void CloseIncarLight()
	{
		if(null != light)
		{
			light.intensity = 0;
		}
	}
	public void OpenIncarLight()
	{
		if(null != light)
		{
			light.intensity = 0.5f;
		}
	}
	public void appear()
	{
		ignoreCoillision(false);
		protect.GetComponent<Renderer>().enabled = false;
		protect.GetComponent<CarFire>().enabled = false;
	}
	
	private Vector3 convertToLocalPos(Transform trans, Vector3 worldPos)
	{
		return worldPos - trans.position;
	}
	
	
	public void crash()
	{
		CarController.carSpeed = 0;
	}
	
	public void godTime()
	{
		ignoreCoillision(true);
		
	}
	
	public void hide()
	{
		ignoreCoillision(true);
		protect.GetComponent<Renderer>().enabled = true;
		protect.GetComponent<CarFire>().enabled = true;
		EventManager.onHideEnter();
	}
	public void RecoverState()
	{
		CarSteer.transform.localEulerAngles = new Vector3(0,0,0);

	}
	
	/// <summary>
	/// Physics.IgnoreLayerCollision acts on the whole AI and Car layers, not just this object, so
	/// true disables every contact between them.
	/// </summary>
	public void ignoreCoillision(bool enable)
	{
		Physics.IgnoreLayerCollision(LayerMask.NameToLayer("AI"), LayerMask.NameToLayer("Car"), enable);
	}
	/// <summary>
	/// Runs once: it captures the inspector sensitivity and blood before Update rescales
	/// sensitivity and crashes lower blood, so reset and rebirth can restore them. Both Start and
	/// reset call it, so a reset from CarController before Start still initialises.
	/// </summary>
	private void init()
	{
		if(!isInit)
		{
			carController = CarController.instance;

			
			
			originSensitivity	= sensitivity;
			originBlood			= blood;
			
			isInit				= true;
			CarBoxColliderWidth = GetComponent<BoxCollider>().size.x;

		}
	}

	/// <summary>
	/// Promoting the cache here, after every Update has had its chance to call setCarState, lets
	/// the highest-priority request of the frame win. Comparing only first means a request repeated
	/// every frame fires onCarStateEnter once.
	/// </summary>
	private void LateUpdate()
	{
		if(GameState.state == GameState.State.Pause)
		{
			return;
		}
		
		if(carStateCache.first != carState.first)
		{
			carPreState		= 		carState;
			carState		= 		carStateCache;
			onCarStateEnter(carState);
		}
		
	}
	
	public void onAppearEnd()
	{
		ignoreCoillision(false);
		EventManager.onHideExit();
	}
	
	/// <summary>
	/// Entry actions follow the new state and exit actions follow carPreState; both run on a single
	/// change. For example, SpeedUp to ExtremeSpeedUp starts the accelerate-road sound and UI and
	/// stops the engine sound, and a later change to SlowDown stops that sound and closes the UI.
	/// </summary>
	private void onCarStateEnter(Pair state)
	{
		if (state.first == State_SpeedUp.first)
		{
			timeFlagSound = 0;
			
			AudioController.playSound(AudioName.Car_SpeedUp);
			
		}
		else if (state.first == State_SlowDown.first)
		{
			AudioController.playSound(AudioName.Car_SpeedNormal);

		}
		else if (state.first == State_ExtremeSpeedUp.first)
		{
			EventManager.onEnterAccelerateRoad();
			
			AudioController.playSound(AudioName.OnAccelerateRoad);
			
			AudioController.stopSound(AudioName.Car_Engine);
			
			// Cleared so that speedUpImp, once the car leaves the accelerate road above
			// currentTopSpeed, eases speed down instead of clamping it.
			isExtremeSpeedUpToSlowOver = false;
			
			GameController.instance.uiCtrl.uiPlaying.onAccelerateRoadEnter();
			
		}
		else if (state.first == State_ExtremeSlowDown.first)
		{
			EventManager.onEnterDecelerateRoad();

			AudioController.playSound(AudioName.OnDecelerateRoad);
			
			AudioController.stopSound(AudioName.Car_Engine);
			
		}
		
		 if (carPreState.first == State_ExtremeSpeedUp.first)
		{
			
			AudioController.stopSound(AudioName.OnAccelerateRoad);
			
			GameController.instance.uiCtrl.uiPlaying.onAccelerateRoadExit();
			
			
			
		}
		else if (carPreState.first == State_ExtremeSlowDown.first)
		{	
			
			AudioController.stopSound(AudioName.OnDecelerateRoad);

			
		}
		
	}

	/// <summary>
	/// Only the first contact of a life counts: isAlive goes false here and only recover or reset
	/// restore it. Every tagged case then crashes the same way: gravity on, blood down (skipped
	/// while GameData.isFirstStartGame), Crash state, sounds swapped and an explosion impulse.
	/// </summary>
	private void OnCollisionEnter(Collision collision)
	{

		if (isAlive)
		{

			if (collision.gameObject.tag=="Side")
			{
				EventManager.onCollideSide();
				
			}
			else if (collision.gameObject.tag=="RoadBlock")
			{
				EventManager.onCollideRoadBlock();
			}
			else if(collision.gameObject.tag=="Barrier")
			{
				
				collision.gameObject.GetComponentInParent<BarrierItem>().destroy();
				GameObject clone=UnityEngine.Object.Instantiate(particle) as GameObject;
				clone.transform.position=transform.position;
			}
			
			isAlive = false;
			GetComponent<Rigidbody>().useGravity = true;
			blow.hide();
			if (!GameData.isFirstStartGame)
			{
				blood--;
			}
			waitCrash();
			carController.gameCtrl.setState(GameState.State.Crash);
			GameController.instance.uiCtrl.uiPlaying.onAccelerateRoadExit();
			
			AudioController.stopSound(AudioName.Car_Engine);
			AudioController.stopSound(AudioName.OnAccelerateRoad);
			AudioController.stopSound(AudioName.OnDecelerateRoad);
			AudioController.playSound(AudioName.CarImpact);
			
			if(collision.gameObject.tag == "AI" || collision.gameObject.tag=="Barrier")
			{
				// The impulse starts 0.1 inside the collider's rear z face and pushes toward +z.
				// AI and barrier hits use radius 10 with upward modifier 1, lifting the car; other
				// hits use radius 20 with no lift. VelocityChange ignores mass.
				GetComponent<Rigidbody>().AddExplosionForce(10, GetComponent<Collider>().bounds.center + new Vector3( 0, 0, -GetComponent<Collider>().bounds.extents.z + 0.1f), 10, 1.0f, ForceMode.VelocityChange);
			}
			else
			{
				GetComponent<Rigidbody>().AddExplosionForce(10, GetComponent<Collider>().bounds.center + new Vector3( 0, 0, -GetComponent<Collider>().bounds.extents.z + 0.1f), 20, 0.0f, ForceMode.VelocityChange);
			}

			protect.GetComponent<Renderer>().enabled = false;
			protect.GetComponent<CarFire>().enabled = false;
			ignoreCoillision(false);
			StartCoroutine(CollisionLogic());
		}
	}

	
	/// <summary>
	/// blood is read after the delay. With the default 2, the first crash recovers with 1 left and
	/// the second ends the game.
	/// </summary>
	IEnumerator CollisionLogic()
	{
		yield return new WaitForSeconds(2.0f);
		if(blood>0)
		{
			recover();
		}
		else
		{
			carController.gameCtrl.gameOver();
		}
	}
	
	public void onGodTimeExit()
	{
		ignoreCoillision(false);
	}
	
	/// <summary>
	/// Restores the full blood count captured by init, whereas the crash path respawns with the
	/// reduced count.
	/// </summary>
	public void rebirth()
	{
		blood = originBlood;
		recover();
	}
	//生命恢复
	private void recover()
	{

		transform.position = new Vector3(0, 0 , -11F + z_offset);
		transform.rotation = Quaternion.identity;
		GetComponent<Rigidbody>().useGravity = false;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		
		isAlive = true;
		
		carRushOffset = 0;
		
		ignoreCoillision(false);
		
		carState			= State_Null;
		carPreState			= State_Null;
		carStateCache		= State_Null;
		
		carController.gameCtrl.setState(GameState.State.Recover);
		
		EventManager.onRecoverEnter();
		protect.GetComponent<Renderer>().enabled = false;
		protect.GetComponent<CarFire>().enabled = false;
		// Clearing the tilt window makes steering after respawn start from zero rather than
		// averaging samples taken before the crash.
		for(int i=0; i<gravityQueue.Length; ++i)
		{
			gravityQueue[i] = 0;
		}
		
		gravityQueueIndex = 0;
		preAllOfGravities = 0;
		
		StartCoroutine(RecoverOver());
	}

	IEnumerator RecoverOver()
	{
		yield return new WaitForSeconds(0.5f);
		onGodTimeExit();
	}

	/// <summary>
	/// recover时候调速度
	/// </summary>
	public bool recoverSpeed(float needTime)
	{
		
		// Ramps speed linearly from 0 to currentBaseSpeed in needTime seconds: with base 45 and
		// needTime 2 it adds 22.5 per second. It returns false while ramping and true once speed
		// snaps to base, which CarController uses to leave Recover and the tutorial start.
		if(CarController.carSpeed < currentBaseSpeed)
		{
			
			CarController.carSpeed += MySmoothDeltaTime.deltaTime * currentBaseSpeed / needTime;
			return false;
		}
		else 
		{
			CarController.carSpeed = currentBaseSpeed;
			return true;
		}
	}
	
	//重置
	public  void reset()
	{
		
		init();
		
		// Returns to gear 0 at speed 0, so the default table gives base 45, top 70,
		// extremeHighSpeed 80 and extremeLowSpeed 45.
		transform.position 				= 		new Vector3(0, 0, z_offset);
		transform.rotation 				= 		Quaternion.identity;
		GetComponent<Rigidbody>().useGravity		= 		false;
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		isAlive			=		true;
		blood			=		originBlood;
		gearIndex		=		0;
		shiftUpExIndex	=		0;
		currentBaseSpeed =		gearSpeedPairs[gearIndex].first;
		currentTopSpeed	= 		gearSpeedPairs[gearIndex].second;
		CarController.carSpeed		=		0;
		
		extremeHighSpeed	= 	currentTopSpeed + 10;
		extremeLowSpeed		= 	currentBaseSpeed;
		
		carRushOffset 		= 	0;
		carRecoverOffset	=	0;
		
		ignoreCoillision(false);
		
		carState			= State_Null;
		carPreState			= State_Null;
		carStateCache		= State_Null;
		
		blow.hide();
		protect.GetComponent<Renderer>().enabled = false;
		protect.GetComponent<CarFire>().enabled = false;
		for(int i=0; i<gravityQueue.Length; ++i)
		{
			gravityQueue[i] = 0;
		}
		
		gravityQueueIndex = 0;
		preAllOfGravities = 0;
	}
	
	public void resetState()
	{
		carState			= State_Null;
		carPreState			= State_Null;
		carStateCache		= State_Null;
	}

	/// <summary>
	/// Calls in the same frame (equal Time.time) keep the higher priority, and equal priorities
	/// keep the earlier request. The first call of a new frame overwrites unconditionally. If a
	/// deceleration road asks for ExtremeSlowDown (2) and the controller asks for SlowDown (1), the
	/// cache keeps ExtremeSlowDown in either order; Brake (3) beats both.
	/// </summary>
	public void setCarState(Pair state)
	{
		if (Mathf.Abs(timeStamp - Time.time) < 0.0001F)
		{
			if (carStateCache.second < state.second)
			{
				carStateCache 			= 		state;
			}
		}
		else
		{
			carStateCache 				= 		state;
			timeStamp 					= 		Time.time;
		}
		
	}
	
	/// <summary>
	/// Called each frame until it returns true. Within the table, base and top rise per second by
	/// the gap to the next pair, so gear 0 to 1 moves base 45 to 50 and top 70 to 75 in about a
	/// second. It then snaps to the pair, resets the extreme limits and advances gearIndex.
	/// </summary>
	public bool shiftUp()
	{
		if (gearIndex < gearSpeedPairs.Length - 1)
		{
			if (currentBaseSpeed < gearSpeedPairs[gearIndex + 1].first)
			{
				currentBaseSpeed += MySmoothDeltaTime.deltaTime * (gearSpeedPairs[gearIndex + 1].first - gearSpeedPairs[gearIndex].first);
				currentTopSpeed  += MySmoothDeltaTime.deltaTime * (gearSpeedPairs[gearIndex + 1].second - gearSpeedPairs[gearIndex].second);
				return false;
			}
			currentBaseSpeed = gearSpeedPairs[gearIndex + 1].first;
			currentTopSpeed  = gearSpeedPairs[gearIndex + 1].second;
			
			extremeHighSpeed = currentTopSpeed + 10;
			extremeLowSpeed  = currentBaseSpeed;
			
			gearIndex ++;
			return true;
		}
		else if (shiftUpExIndex < shiftUpExCount)
		{
			// Only the base is tested against the step target; top rises at the same 2 per second
			// meanwhile.
			if (currentBaseSpeed < gearSpeedPairs[gearIndex].first + shiftUpExValue * (shiftUpExIndex + 1))
			{
				currentBaseSpeed += MySmoothDeltaTime.deltaTime * 2;
				currentTopSpeed  += MySmoothDeltaTime.deltaTime * 2;
				return false;
			}
			currentBaseSpeed = gearSpeedPairs[gearIndex].first + shiftUpExValue * (shiftUpExIndex + 1);
			currentTopSpeed  = gearSpeedPairs[gearIndex].second + shiftUpExValue * (shiftUpExIndex + 1);
			extremeHighSpeed = currentTopSpeed + 10;
			extremeLowSpeed  = currentBaseSpeed;
			shiftUpExIndex ++;
		}
		return true;
	}

	//传入是否踩了刹车
	public void BrakeChangeLight(bool isBrake)
	{
		// Renderer.material gives each light its own material instance, so recolouring does not
		// touch the shared asset.
		for (int i =0; i<brakelight.Length; i++)
		{
			if(isBrake)
			brakelight [i].GetComponent<Renderer> ().material.SetColor ("_Color", Color.red);
			else
			brakelight [i].GetComponent<Renderer> ().material.SetColor ("_Color", Color.white);
		}
	}
	/// <summary>
	/// The Brake request outranks an extreme road in the same frame, while plain SlowDown does not.
	/// The slow-down event fires on every call outside the tutorial, braking included.
	/// </summary>
	public void slowDown(bool isBrake)
	{
		if(isBrake)
		{
			setCarState(State_Brake);
		}
		else
		{
			setCarState(State_SlowDown);
		}
		
		if(GameState.state != GameState.State.Tutorial)
		{
			EventManager.onSlowDownUpdate();
		}
	}
	/// <summary>
	/// Three times the coasting rate and aimed at zero instead of base: gear 0 gives (70 − 45) ×
	/// 0.5 × 3 = 37.5 per second.
	/// </summary>
	private void brakeDown()
	{
		if(CarController.carSpeed > 0)
		{
			CarController.carSpeed -= MySmoothDeltaTime.deltaTime * (currentTopSpeed - currentBaseSpeed) * deceleration * 3;
		}
		else
		{
			CarController.carSpeed = 0;
		}
		blow.hide();
	}
	/// <summary>
	/// Moves toward currentBaseSpeed from either side at (top − base) × deceleration, 12.5 per
	/// second at gear 0. With no clamp, speed settles within one frame's step of base.
	/// </summary>
	private void slowDownImp()
	{
		if(CarController.carSpeed > currentBaseSpeed)
		{
			CarController.carSpeed -= MySmoothDeltaTime.deltaTime * (currentTopSpeed - currentBaseSpeed) * deceleration;
		}
		else
		{
			CarController.carSpeed += MySmoothDeltaTime.deltaTime * (currentTopSpeed - currentBaseSpeed) * deceleration;
		}
		blow.hide();
	}

	public void extremeSlowDown()
	{
		setCarState(State_ExtremeSlowDown);
	}
	/// <summary>
	/// Drops at (top − extremeLowSpeed) × 2.5, which is 62.5 per second at gear 0, and holds at
	/// extremeLowSpeed, the current base.
	/// </summary>
	private void extremeSlowDownImp()
	{
		if(CarController.carSpeed > extremeLowSpeed)
		{
			CarController.carSpeed -= MySmoothDeltaTime.deltaTime * (currentTopSpeed - extremeLowSpeed) * accelerationOnDecelerationRoad;
		}
		else
		{
			CarController.carSpeed = extremeLowSpeed;
		}
		blow.hide();
	}
	
	public void speedUp()
	{
		setCarState(State_SpeedUp);
		
		if(GameState.state != GameState.State.Tutorial)
		{
			EventManager.onSpeedUpUpdate(MySmoothDeltaTime.deltaTime);
		}
	}
	/// <summary>
	/// Below top it gains (top − base) × acceleration, 12.5 per second at gear 0, and sets the
	/// flag. At or above top it loses the same rate while the flag is false (after an accelerate
	/// road) until speed drops under top; otherwise it holds top exactly.
	/// </summary>
	private void speedUpImp()
	{
		if(CarController.carSpeed < currentTopSpeed)
		{
			CarController.carSpeed += MySmoothDeltaTime.deltaTime * (currentTopSpeed - currentBaseSpeed) * acceleration;
			isExtremeSpeedUpToSlowOver = true;
			isInTopSpeed = false;
		}
		else
		{
			if(!isExtremeSpeedUpToSlowOver)
			{
				CarController.carSpeed -= MySmoothDeltaTime.deltaTime * (currentTopSpeed - currentBaseSpeed) * acceleration;
			}
			else
			{
				CarController.carSpeed = currentTopSpeed;
			}
			isInTopSpeed = true;
		}
		blow.show();
	}

	void Start()
	{
		init();
		reset();
	}
	
	private void InitAnimationMotion()
	{
		Animator anim = GetComponent<Animator>();
		AnimatorOverrideController aoc = new AnimatorOverrideController();
		aoc.runtimeAnimatorController = anim.runtimeAnimatorController;
		
		AnimationClipPair[] clipPairs = aoc.clips;
		AnimationEvent ev = new AnimationEvent();
		foreach(AnimationClipPair pair in clipPairs)
		{
			if(pair.originalClip.name.Equals("carRecover"))
			{
				ev.time = pair.originalClip.length;
				ev.functionName = "onGodTimeExit";
				pair.originalClip.AddEvent(ev);
			}
		}
	}
		
	/// <summary>
	/// s = 1 moves toward +x by sensitivity units per second and turns the wheel 30°.
	/// </summary>
	public void steering(float s)
	{
		transform.position = new Vector3(transform.position.x + MySmoothDeltaTime.deltaTime * sensitivity * s, transform.position.y, transform.position.z);
		CarSteer.transform.localEulerAngles = new Vector3(0,30 * s,0);
	}
	
	/// <summary>
	/// Averages tilt over four samples. With g.y steady at 0.5, each sample is 32, the sum 128 and
	/// the average 32, so tilt is 0.5: body yaw −10° and wheel −30°. Integer division truncates
	/// toward zero.
	/// </summary>
	public void steering(Vector3 g)
	{
		if(Mathf.Abs(g.y) > 0.3f)
		{
			AudioController.playSound(AudioName.Car_Brake);
		}
		// Samples are integer steps of 1/64, so magnitudes under 1/64 truncate to 0.
		int g_oneOfAxis = (int) (g.y * sectionOfGravity);
		// Running sum: add the new sample and subtract the one it evicts from the ring, before
		// that slot is overwritten.
		int preResult = preAllOfGravities + g_oneOfAxis - gravityQueue[gravityQueueIndex];
		gravityQueue[gravityQueueIndex] = g_oneOfAxis;
		gravityQueueIndex = (gravityQueueIndex + 1) % gravityQueueCount;
		preAllOfGravities = preResult;
		int avgOfGravities = preResult / (gravityQueueCount);
		float tilt = (float) avgOfGravities / sectionOfGravity;
		
		transform.rotation = Quaternion.Euler(new Vector3(0, -tilt * 20, 0));
		transform.position = new Vector3(transform.position.x + MySmoothDeltaTime.deltaTime * -tilt * sensitivity, transform.position.y, transform.position.z);
		// tilt is a multiple of 1/64 (about 0.0156), so this band catches only an average of
		// exactly 0.
		if(tilt > -0.01f && tilt < 0.01f)
		{
			CarSteer.transform.localEulerAngles = new Vector3(0,0,0);
		}
		else
		{
			CarSteer.transform.localEulerAngles = new Vector3(0,60 * -tilt,0);
		}
	}

	/// <summary>
	/// Speed rules act on carState, which LateUpdate set from the previous frame's requests, so
	/// every request takes effect one frame later.
	/// </summary>
	void Update()
	{
		if(GameState.state != GameState.State.UI)
		{
			if(GameState.state == GameState.State.Pause)
			{
				return;
			}
		
			sensitivity = originSensitivity * sensitivityFactor;
			
			if(GameState.state == GameState.State.Play || GameState.state == GameState.State.Recover || GameState.state == GameState.State.Tutorial)
			{
				// Wheels turn 20° per unit of speed per second, which is 900° per second at speed
				// 45.
				transform.position = new Vector3(transform.position.x, transform.position.y, carRushOffset + carRecoverOffset + z_offset);
				for(int i = 0; i < Wheels.Length; i++)
				{
					if(Wheels[i] != null)Wheels[i].transform.Rotate(Vector3.right, Time.deltaTime * CarController.carSpeed * 20);
				}
			}
			
			if(GameState.state == GameState.State.Play || GameState.state == GameState.State.Tutorial )
			{
				if(carState.first == State_SpeedUp.first)
				{
					speedUpImp();
				}
				else if(carState.first == State_SlowDown.first)
				{
					slowDownImp();
				}
				else if(carState.first == State_ExtremeSpeedUp.first)
				{
					extremeSpeedUpImp();
				}
				else if(carState.first == State_ExtremeSlowDown.first)
				{
					extremeSlowDownImp();
				}
				else if(carState.first == State_Brake.first)
				{
					brakeDown();
				}
			}
		}
	}
	
	private void waitCrash()
	{
		StopCoroutine("waitFuncWaitCrash");
		StartCoroutine("waitFuncWaitCrash", 2.5F);
	}
	
	private IEnumerator waitFuncWaitCrash()
	{
		yield return null;
	}
	private IEnumerator waitFuncWaitCrash(float time)
	{
		yield return new WaitForSeconds(time);
	}
	
	public void extremeSpeedUp()
	{
		setCarState(State_ExtremeSpeedUp);
	}
	/// <summary>
	/// Climbs at (extremeHighSpeed − base) × 2.5, 87.5 per second at gear 0 (80 and 45), and holds
	/// at extremeHighSpeed, ten above the gear's top.
	/// </summary>
	private void extremeSpeedUpImp()
	{
		if(CarController.carSpeed < extremeHighSpeed)
		{
			CarController.carSpeed += MySmoothDeltaTime.deltaTime * (extremeHighSpeed - currentBaseSpeed) * accelerationOnAccelerationRoad;
		}
		else
		{
			CarController.carSpeed = extremeHighSpeed;
		}
		blow.show();
	}
}
