/*
 * Drives one pooled coin. Each frame, unless the state is UI or Pause, it scrolls toward negative
 * z at CarController.carSpeed and is returned to GoldCreater uncollected once past
 * RoadController.bottom. It counts as collected once a layer 9 trigger has fired and it is below z
 * 10. While the Magnet prop is active, a coin below z 30 chases the car.
 */
using System;
using UnityEngine;
public class Gold : MonoBehaviour
{
	private const float distanceForGoldMagnet = 30;
	private const float distanceToCarForCollision = 10f;
	private const float goldLength = 1.2f;
	private const float goldMagnetTime = 0.5f; // 做道具变化的时间
	/// <summary>
	/// Must equal goldMagnetTime squared (0.5 × 0.5), because the chase formulas divide by it.
	/// </summary>
	private const float goldMagnetTimeSqure = 0.25f; // 做道具变化的时间平方
	private const float rotateSpeed = 4f;
	private Car car;
	private float carXLength;
	private float carZLength;
	private float countTime;
	private float deltaX;
	private float deltaZ;
	private GameController gameCtrl;
	private GoldCreater goldCreater;
	private bool hasAnimEnter;
	private bool isInit;
	private bool usingGoldMagnet;

	private bool isCarCollsion = false;

	/// <summary>
	/// Returns the coin to the pool, then, when isGet is true, adds one to UIPlaying.countCoins,
	/// raises onGetGoldUpdate and plays the pickup sound.
	/// </summary>
	public void destory(bool isGet)
	{
		goldCreater.putBackGold(this);
		if (isGet)
		{
			UIPlaying.countCoins++;
			EventManager.onGetGoldUpdate();
			AudioController.playSound(AudioName.GetGold);
		}
		isCarCollsion = false;
	}

	private void goldMagnet()
	{
		if (!hasAnimEnter)
		{
			hasAnimEnter = true;
			deltaX = car.transform.position.x - base.transform.position.x;
			deltaZ = car.transform.position.z - base.transform.position.z;
			countTime = 0;
		}
		countTime += MySmoothDeltaTime.deltaTime;
		float newX = base.transform.position.x;
		float newZ = base.transform.position.z + MySmoothDeltaTime.deltaTime * (deltaZ / goldMagnetTime);

		// x follows s = ½at² with a = 2·deltaX/0.25, so it covers deltaX/4 by t = 0.25 and all of
		// deltaX by t = 0.5, while z moves evenly over the same 0.5 s.
		newX += MySmoothDeltaTime.deltaTime * (2 * countTime * deltaX / goldMagnetTimeSqure); //s= v0*t + 1/2*a*t^2
		base.transform.position = new Vector3(newX, base.transform.position.y, newZ);
		if (countTime > goldMagnetTime)
		{
			destory(true);
		}
	}

	private void goldMagnetTrack()
	{
		if (!hasAnimEnter)
		{
			hasAnimEnter = true;
			deltaX = car.transform.position.x - base.transform.position.x;
			deltaZ = car.transform.position.z - base.transform.position.z;
			countTime = 0;

			EventManager.onGoldMagnet();
		}
		float dx = car.transform.position.x - base.transform.position.x;
		float dz = car.transform.position.z - base.transform.position.z;
		float newX = base.transform.position.x;
		float newZ = base.transform.position.z;
		countTime += MySmoothDeltaTime.deltaTime;
		newX += MySmoothDeltaTime.deltaTime * (2 * countTime * dx / goldMagnetTimeSqure) * 2; //s= v0*t + 1/2*a*t^2
		// z speed stays |deltaZ|/0.5 from the first frame, e.g. 40 units/s for a coin 20 units
		// away, toward wherever the car now lies, while the x term uses the current offset and
		// grows with countTime.
		newZ += MySmoothDeltaTime.deltaTime * (dz / Mathf.Abs(dz)) * Mathf.Abs(deltaZ / goldMagnetTime);
		base.transform.position = new Vector3(newX, base.transform.position.y, newZ);
	}

	private void init()
	{
		// The guard lets both Start and reset call init; only the first call caches the pool, the
		// car and the controller.
		if (!isInit)
		{
			goldCreater = GoldCreater.instance;
			car = goldCreater.carCtrl.currentCar;
			gameCtrl = goldCreater.carCtrl.gameCtrl;
			isInit = true;
			isCarCollsion = false;
		}
	}

	public void reset()
	{
		init();
		usingGoldMagnet = false;
		hasAnimEnter = false;
		deltaX = 0;
		deltaZ = 0;
		countTime = 0;
		base.transform.rotation = Quaternion.identity;
	}
	// Use this for initialization
	private void Start()
	{
		init();
	}


	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == 9) {

			isCarCollsion = true;
		}
	}
	// Update is called once per frame
	private void Update()
	{
		if (GameState.state == GameState.State.UI || GameState.state == GameState.State.Pause)
		{
			return;
		}
		if (!usingGoldMagnet)
		{
			base.transform.position += new Vector3(0, 0, -CarController.carSpeed) * MySmoothDeltaTime.deltaTime;
			if (base.transform.position.z < RoadController.bottom)
			{
				destory(false);
			}
			if (base.transform.position.z < distanceToCarForCollision && isCarCollsion)
			{
				destory(true);
			}
			if (gameCtrl.gameProp.isPropUsing(GameProp.Type.Magnet))
			{
				if (base.transform.position.z < distanceForGoldMagnet)
				{
					usingGoldMagnet = true;
				}
			}
		}
		else
		{
			goldMagnetTrack();
			if (isCarCollsion)
			{
				destory(true);
			}
		}
		if (base.transform.position.z < RoadController.top)
		{
			base.transform.RotateAroundLocal(Vector3.up, MySmoothDeltaTime.deltaTime * rotateSpeed);
		}
	}

}
