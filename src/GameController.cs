using UnityEngine;
using System;

/// <summary>
/// The main scene's hub: starts up the saved data, switches GameState and tells the controllers,
/// starts a race from the menu or the transit scene, and ends it at game over.
/// </summary>
public class GameController : MonoBehaviour {
	public enum EnterMode { Menu, Scene }

	public static GameController instance;
	public static bool isUseFixedUpdate		= false;
	// 0 and 1 are the main scene, 2 is the transit scene.
	public static int currentLevel			= 0;
	// Set to Scene by the store before the transit: the next main scene starts a race.
	public static EnterMode enterMode		= EnterMode.Menu;
	private static bool hasInitData			= false;

	public UIController uiCtrl;
	public GameProp gameProp;
	public CarController carCtrl;
	public AiController aiCtrl;
	public RoadController roadCtrl;
	public GameObject tutorial;

	private GameState.State stateBeforePause;
	private float lastDistance;

	public static void hideFeatureView()
	{
		PlatfomFacade.HideFeatureView();
	}

	void Awake()
	{
		instance = this;
		currentLevel = Application.loadedLevel;
		// Saved data is read once per process; the transit scene keeps what is in memory.
		if(!hasInitData)
		{
			GameData.init();
			hasInitData = true;
		}
		GlobalDefine.init();
		gameProp.init();
	}

	void Start()
	{
		if(enterMode == EnterMode.Scene)
		{
			startGame();
		}
		else
		{
			uiCtrl.uiPlaying.hide();
			uiCtrl.uiMainMenu.show();
			setState(GameState.State.UI);
		}
	}

	public void startGame()
	{
		carCtrl.play();
		roadCtrl.play();
		aiCtrl.play();
		lastDistance = RoadController.distance;
		UIPlaying.score			= 0;
		UIPlaying.countCoins	= 0;
		uiCtrl.uiMainMenu.hide();
		uiCtrl.uiPlaying.show();
		if(GameData.isFirstStartGame)
		{
			setState(GameState.State.Tutorial);
			tutorial.SetActive(true);
		}
		else
		{
			setState(GameState.State.Prepare);
			uiCtrl.uiReadyGo.show();
			EventManager.onGameStart();
		}
	}

	public void setState(GameState.State s)
	{
		GameState.preState = GameState.state;
		GameState.state = s;
		switch(GameState.preState)
		{
			case GameState.State.Prepare:	carCtrl.onPrepareExit();	roadCtrl.onPrepareExit();	break;
			case GameState.State.Play:		carCtrl.onPlayExit();		roadCtrl.onPlayExit();		break;
			case GameState.State.Crash:		carCtrl.onCrashExit();		roadCtrl.onCrashExit();		break;
			case GameState.State.Recover:	carCtrl.onRecoverExit();	roadCtrl.onRecoverExit();	break;
			case GameState.State.Over:		carCtrl.onOverExit();		roadCtrl.onOverExit();		break;
			case GameState.State.Pause:		carCtrl.onPauseExit();		roadCtrl.onPauseExit();		break;
			case GameState.State.UI:		carCtrl.onUIExit();			roadCtrl.onUIExit();		break;
		}
		switch(s)
		{
			case GameState.State.Prepare:	carCtrl.onPrepareEnter();	roadCtrl.onPrepareEnter();	break;
			case GameState.State.Play:		carCtrl.onPlayEnter();		roadCtrl.onPlayEnter();		break;
			case GameState.State.Crash:		carCtrl.onCrashEnter();		roadCtrl.onCrashEnter();	break;
			case GameState.State.Recover:	carCtrl.onRecoverEnter();	roadCtrl.onRecoverEnter();	break;
			case GameState.State.Over:		carCtrl.onOverEnter();		roadCtrl.onOverEnter();		break;
			case GameState.State.Pause:		carCtrl.onPauseEnter();		roadCtrl.onPauseEnter();	break;
			case GameState.State.UI:		carCtrl.onUIEnter();		roadCtrl.onUIEnter();		break;
		}
	}

	public void gameOver()
	{
		// A Life in the pack brings the car back instead.
		if(gameProp.useProp(GameProp.Type.Life))
		{
			carCtrl.currentCar.rebirth();
			return;
		}
		setState(GameState.State.Over);
		GameData.insertScore((int)UIPlaying.score);
		GameData.goldAmounts += (int)UIPlaying.countCoins;
		GameData.saveMomenttime(UIPlaying.CurrentMoment);
		GameData.saveOwnedItems(gameProp.getPropsInPack());
		GameData.saveAllData();
		EventManager.onSaveGoldUpdate();
		EventManager.onGameOver();
		uiCtrl.uiPlaying.hide();
		uiCtrl.uiMainMenu.show();
		setState(GameState.State.UI);
	}

	public void pause()
	{
		stateBeforePause = GameState.state;
		setState(GameState.State.Pause);
		// Stops the clocks that do not look at the state: road distance, prop times, coroutines.
		Time.timeScale = 0;
		carCtrl.pause();
		roadCtrl.pause();
	}

	public void resume()
	{
		Time.timeScale = 1;
		carCtrl.resume();
		roadCtrl.resume();
		setState(stateBeforePause);
	}

	void Update()
	{
		if(GameState.state == GameState.State.Play)
		{
			EventManager.onPlayTimeUpdate(Time.deltaTime);
			EventManager.onDistanceUpdate(RoadController.distance - lastDistance);
		}
		lastDistance = RoadController.distance;
	}
}
