using UnityEngine;

/// <summary>
/// The race HUD: score, coins and time of day, the speed for the needle, the pause button and the
/// Hide and DriveFog buttons.
/// </summary>
public class UIPlaying : UIBase
{
    public static int score;
    public static int countCoins;
    // Speed the needle shows: the car's speed times speedShowFactor (top speed 145 reads 290 of 300).
    public static float showSpeedf;
    // Minutes of the day, 0 to WholeDaytime.
    public static float CurrentMoment;

    public float speedShowFactor = 2;
    // Minutes of the day that pass in one second of race.
    public float minutesPerSecond = 1;

    public UILabel scoreLabel;
    public UILabel coinsLabel;
    public UILabel timeLabel;
    public UILabel hideCount;
    public UILabel driveFogCount;
    public GameObject btPause;
    public GameObject btHide;
    public GameObject btDriveFog;
    public GameObject pausePanel;
    public GameObject shiftUpHint;
    public GameObject accelerateRoadHint;
    public UIController uiCtrl;

    private int lastScore;

    private void Awake()
    {
        AddBtnDelegateEvent(btPause, Event_Click);
        AddBtnDelegateEvent(btHide, Event_Click);
        AddBtnDelegateEvent(btDriveFog, Event_Click);
    }

    public void show()
    {
        gameObject.SetActive(true);
        CurrentMoment = GameData.Momenttime;
        lastScore = score;
        pausePanel.SetActive(false);
        shiftUpHint.SetActive(false);
        accelerateRoadHint.SetActive(false);
    }

    public void hide()
    {
        gameObject.SetActive(false);
        // Outside a race the world shows the saved time of day.
        CurrentMoment = GameData.Momenttime;
    }

    // done is false while a gear change is pending, true once the car has shifted.
    public void onShiftUp(bool done)
    {
        shiftUpHint.SetActive(!done);
    }

    public void onAccelerateRoadEnter()
    {
        accelerateRoadHint.SetActive(true);
    }

    public void onAccelerateRoadExit()
    {
        accelerateRoadHint.SetActive(false);
    }

    private void Event_Click(GameObject btn)
    {
        AudioController.playSound(AudioName.ButtonPress);
        GameProp gameProp = uiCtrl.gameCtrl.gameProp;
        if (btn == btPause)
        {
            if (GameState.state == GameState.State.Pause)
            {
                uiCtrl.gameCtrl.resume();
                pausePanel.SetActive(false);
            }
            else
            {
                uiCtrl.gameCtrl.pause();
                pausePanel.SetActive(true);
            }
        }
        // Props are used only while driving.
        if (GameState.state != GameState.State.Play && GameState.state != GameState.State.Tutorial)
            return;
        if (btn == btHide)
        {
            gameProp.useProp(GameProp.Type.Hide);
        }
        if (btn == btDriveFog)
        {
            if (gameProp.useProp(GameProp.Type.DriveFog))
            {
                RoadController.instance.fog.forceHide();
            }
        }
    }

    private void Update()
    {
        showSpeedf = CarController.carSpeed * speedShowFactor;
        if (GameState.state != GameState.State.Pause && GameState.state != GameState.State.UI && GameState.state != GameState.State.Over)
        {
            CurrentMoment += Time.deltaTime * minutesPerSecond;
            if (CurrentMoment >= X_Global.WholeDaytime)
                CurrentMoment -= X_Global.WholeDaytime;
        }
        if (score != lastScore)
        {
            lastScore = score;
            EventManager.onScoreUpdate(score);
        }
        GameProp gameProp = uiCtrl.gameCtrl.gameProp;
        scoreLabel.text = score.ToString();
        coinsLabel.text = countCoins.ToString();
        timeLabel.text = X_Global.TimeTranslate(CurrentMoment);
        hideCount.text = gameProp.getPropAmounts(GameProp.Type.Hide).ToString();
        driveFogCount.text = gameProp.getPropAmounts(GameProp.Type.DriveFog).ToString();
    }
}
