/*
 * Owns the active car and turns game state and input into per-frame car requests. Awake loads the
 * selected car prefab and publishes the singleton that Car.init reads. Update then ramps speed in
 * Prepare, Recover and the tutorial start, routes touch and accelerometer input, continues gear
 * shifts and toggles hiding. Once Recover restores speed, it switches back to Play or Tutorial.
 */
using UnityEngine;
using System;

public class CarController : MonoBehaviour {
	public int carIndex						= 0;
	public static float carSpeed			= 0;
	
	public Car	currentCar;
	public GameController gameCtrl;
	
	private bool isSpeedUp					= false;
	private bool isSlowdown					= false;
	private bool isBrake  					= false;
	private bool isTimeToShift				= false;
	private bool hasHide					= false;
	
	private bool hasPlayCarEngine			= false;
	private bool isTutorialRecoverOver		= false;

	/// <summary>
	/// ///小车运动的数值
	/// </summary>
	float steer = 0;
	
	public GameObject audioEngineObject;
	public static CarController instance;
	
	void Awake()
	{
		instance = this;
		carIndex = GameData.currentCar;
		
		// Car indexes start at 0 but prefab names start at car1, so index 0 loads car1 from the
		// current theme folder.
		GameObject carObject = Instantiate(Resources.Load("CarIngame/Theme" + X_Global.Instance.theme + "/car" + (carIndex + 1), typeof(GameObject))) as GameObject;
		carObject.transform.parent = transform;
		currentCar = carObject.GetComponent<Car>();
	}
	
	public void OnDayNightChanged(bool isDay)
	{
		if(currentCar != null)
		{
			if(isDay)
			{
				currentCar.CloseIncarLight();
			}
			else
			{
				currentCar.OpenIncarLight();
			}
		}
	}
	
	public void backToMenu()
	{
		
	}
	
	public void gameOver()
	{
		
	}
	
	private void hideOther(int index)
	{
	}
	
	public  void init()
	{
		
	}
	
	public  void onCrashEnter()
	{
		hasHide = false;
		gameCtrl.gameProp.reset();
	}
	
	public  void onCrashExit()
	{
		
	}
	
	public  void onOverEnter()
	{
		
	}
	
	public  void onOverExit()
	{
		
	}
	
	public  void onPauseEnter()
	{
		
	}
	
	public  void onPauseExit()
	{
		
	}
	
	public  void onPlayEnter()
	{
		isSpeedUp			= false;
		isBrake  			= false;
		isTimeToShift		= false;
		isSlowdown			= false;
		
	}
	
	public void onPlayExit()
	{
		
	}
	
	public  void onPrepareEnter()
	{
		hasPlayCarEngine		= false;
		
		if(GameData.isControlNovice)
		{
			// Car.sensitivity 20 becomes 16 with novice control and 24 otherwise.
			Car.sensitivityFactor	= 0.8F;
		}
		else 
		{
			Car.sensitivityFactor	= 1.2F;
		}
	}
	
	public  void onPrepareExit()
	{
		
	}
	
	public  void onRecoverEnter()
	{
		gameCtrl.gameProp.reset();
		hasHide = false;
		currentCar.godTime();
		
		AudioController.playSound(AudioName.Car_SpeedNormal);
	}
	
	public  void onRecoverExit()
	{
		
	}
	
	public  void onUIEnter()
	{
		
	}
	
	public  void onUIExit()
	{
		
	}
	
	public  void pause()
	{
		
	}
	
	public  void play()
	{
		reset();
	}
	
	public  void reset()
	{
		
		currentCar.reset();
		hasHide = false;
	}
	
	public  void resume()
	{
		
	}
	
	public  void retry()
	{
		reset();
	}
	
	public  void selectCar(int index)
	{
		
	}
	
	public void shiftUp()
	{
		gameCtrl.uiCtrl.shiftUp();
		isTimeToShift = true;
	}
	
	void Update()
	{
		if(GameState.state!=GameState.State.Pause)
		{
				// Latches true once recoverSpeed(2) reaches base. Because && binds tighter than ||
				// below, tutorial input starts only after that, while Play needs no wait.
				if(GameState.state == GameState.State.Tutorial && !isTutorialRecoverOver)
				{
					isTutorialRecoverOver = currentCar.recoverSpeed(2.0F);
				}
				
				if(GameState.state == GameState.State.Prepare)
				{
					if(!hasPlayCarEngine)
					{
						AudioController.playSound(AudioName.Car_SpeedNormal);
						hasPlayCarEngine = true;
					}
					
					currentCar.recoverSpeed(2.0F);
					
				}
				
				if(GameState.state == GameState.State.Play || GameState.state == GameState.State.Tutorial && isTutorialRecoverOver)
				{
					// hasHide makes hide and appear run once each, when the Hide prop starts and
					// when it ends.
					if(gameCtrl.gameProp.isPropUsing(GameProp.Type.Hide))
					{
						if(!hasHide)
						{
							hasHide = true;
							currentCar.hide();
						}
					}
					else
					{
						if(hasHide)
						{
							currentCar.appear();
							hasHide = false;
						}
					}
					
					if(Input.touchCount > 0)
					{
						// Only the first touch counts: the left half of the screen brakes and the
						// right half accelerates. With no touch the car coasts through
						// slowDown(false).
						if(Input.GetTouch(0).position.x < Screen.width * 0.5f)
						{
							isSpeedUp = false;
							isBrake   = true;
						}
						else
						{
							isSpeedUp = true;
							isBrake   = false;
						}
					}
					else
					{
						isSpeedUp	=	false;
						
						isBrake		=	false;
					}
					// Car.steering reads g.y, which here is −Input.acceleration.x.
					currentCar.steering(new Vector3(-Input.acceleration.y, -Input.acceleration.x, Input.acceleration.z));
					if(isTimeToShift)
					{
						// shiftUp returns false while ramping, so the flag stays set and the shift
						// continues next frame. The UI gets the completion flag on every frame of
						// it.
						isTimeToShift = !currentCar.shiftUp();
						gameCtrl.uiCtrl.uiPlaying.onShiftUp(!isTimeToShift);
					}
					if(isSpeedUp)
					{
						currentCar.speedUp();
					}
					else
					{
						currentCar.slowDown(isBrake);
					}
					currentCar.BrakeChangeLight (isBrake);
				}
				else
				{
					currentCar.RecoverState();
				}	
				if(GameState.state == GameState.State.Crash)
				{
					currentCar.crash();
				}
				// Speed reaches base in half a second; a first-start game then goes to Tutorial
				// instead of Play.
				if(GameState.state == GameState.State.Recover && currentCar.recoverSpeed(0.5F))
				{
					
					if(!GameData.isFirstStartGame)
					{
						gameCtrl.setState(GameState.State.Play);
					}
					
					else
					{
						gameCtrl.setState(GameState.State.Tutorial);
					}
				}
			}
		}
}
