/*
 * Steps the first-play tutorial through numbered states, each fading in one panel with a
 * TweenAlpha. Update polls the current state: once the fade-in has finished (the tween is
 * disabled) and any required input is seen, delayPlayExitAnimation waits a second and plays the
 * fade-out. The fade-out's onFinished callback sets a has*Exit flag, and when that flag is set and
 * the tween is idle, setState moves on. State 7 raises isNeedOver, and the end of Update then
 * hands over to Prepare and destroys the tutorial.
 */
using UnityEngine;
using System;
using System.Collections;

public class Tutorial : MonoBehaviour
{
    public static Tutorial instance;

    public GameObject tutorial_1_steer;
    public GameObject tutorial_2_tap;
    public GameObject tutorial_3_score;
    public GameObject tutorial_4_item;
    public GameObject tutorial_5_brake;
    public GameObject tutorial_6_acc;
    private GameObject btPause;

    private bool hasPlayCarEngine;
    private bool hasPlayItemExit;
    private bool hasPlayOverItemEnter;
    private bool hasPlayOverScoreEnter;
    private bool hasPlayBrakeEnter;
    private bool hasPlayAccEnter;
    private bool hasPlayBrakeExit;
    private bool hasPlayAccExit;

    private bool hasPlayScoreExit;
    private bool hasPlaySteerExit;
    private bool hasPlayTapExit;

    private bool hasTap;
    private bool hasUserSteer;

    private bool hasShowTutorialTips;
    private bool hasPlayTutorialTipsExit;

    /// <summary>
    /// Set by tutorialOver and checked at the end of every Update.
    /// </summary>
    private bool isNeedOver;

    const int state_steering_1 = 1;
    const int state_taping_2 = 2;
    const int state_score_3 = 3;
    const int state_item_4 = 4;
    /// <summary>
    /// The tutorial ends at state 7.
    /// </summary>
    const int state_brake_5 = 5;

    public int currentState = state_steering_1;

    /// <summary>
    /// Steering counts as a fresh A or S key press, or a tilt with acceleration.y magnitude above
    /// 0.2.
    /// </summary>
    private bool isUserSteer()
    {
        return Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.A) || Mathf.Abs(Input.acceleration.y) > 0.2f;
    }

    /// <summary>
    /// Tap means W held or the first touch on the right half of the screen. isUserBrake is the same
    /// test using the left half and Q.
    /// </summary>
    private bool isUserTap()
    {
        return Input.GetKey(KeyCode.W) || (Input.touchCount > 0 && Input.GetTouch(0).position.x > Screen.width * 0.5f);
    }

    private bool isUserBrake()
    {
        return Input.GetKey(KeyCode.Q) || (Input.touchCount > 0 && Input.GetTouch(0).position.x < Screen.width * 0.5f);
    }

    /// <summary>
    /// Records the state and fades in its panel. State 7 has no panel and starts the ending
    /// coroutine instead; values outside 1 to 7 only change currentState.
    /// </summary>
    private void setState(int state)
    {
        this.currentState = state;
        switch (state)
        {
            case state_steering_1:
                tutorial_1_steer.GetComponent<TweenAlpha>().PlayForward();
                break;
            case state_taping_2:
                tutorial_2_tap.GetComponent<TweenAlpha>().PlayForward();
                break;
            case state_score_3:
                tutorial_3_score.GetComponent<TweenAlpha>().PlayForward();
                break;
            case state_item_4:
                tutorial_4_item.GetComponent<TweenAlpha>().PlayForward();
                break;
            case state_brake_5:
                tutorial_5_brake.GetComponent<TweenAlpha>().PlayForward();
                break;
            case 6:
                tutorial_6_acc.GetComponent<TweenAlpha>().PlayForward();
                break;
            case 7:
                this.StartCoroutine("tutorialOver");
                break;
        }
    }

    /// <summary>
    /// Sets the ending flag and yields once; the actual hand-over happens in Update.
    /// </summary>
    IEnumerator tutorialOver()
    {
        this.isNeedOver = true;
        yield return null;
    }

    /// <summary>
    /// After the delay, fades out each panel whose flag is set and registers the matching exit
    /// method on that tween's onFinished. That method sets the flag Update is waiting for.
    /// </summary>
    IEnumerator delayPlayExitAnimation(float time)
    {
        yield return new WaitForSeconds(time);
        if (hasUserSteer)
        {
            EventDelegate.Add(tutorial_1_steer.GetComponent<TweenAlpha>().onFinished, this.steerExit);
            tutorial_1_steer.GetComponent<TweenAlpha>().PlayReverse();
        }

        if (hasTap)
        {
            EventDelegate.Add(tutorial_2_tap.GetComponent<TweenAlpha>().onFinished, this.tapExit);
            tutorial_2_tap.GetComponent<TweenAlpha>().PlayReverse();
        }

        if (hasPlayOverScoreEnter)
        {
            EventDelegate.Add(tutorial_3_score.GetComponent<TweenAlpha>().onFinished, this.ScoreExit);
            tutorial_3_score.GetComponent<TweenAlpha>().PlayReverse();
        }

        if (hasPlayOverItemEnter)
        {
            EventDelegate.Add(tutorial_4_item.GetComponent<TweenAlpha>().onFinished, this.ItemExit);
            tutorial_4_item.GetComponent<TweenAlpha>().PlayReverse();
        }

        if (hasPlayBrakeEnter)
        {
            EventDelegate.Add(tutorial_5_brake.GetComponent<TweenAlpha>().onFinished, this.BrakeExit);
            tutorial_5_brake.GetComponent<TweenAlpha>().PlayReverse();
        }

        if (hasPlayAccEnter)
        {
            EventDelegate.Add(tutorial_6_acc.GetComponent<TweenAlpha>().onFinished, this.AccExit);
            tutorial_6_acc.GetComponent<TweenAlpha>().PlayReverse();
        }

    }

    /// <summary>
    /// GameController.instance.uiCtrl must already exist, since the pause button is fetched from it
    /// and hidden here before the first panel appears.
    /// </summary>
    void Start()
    {
        instance = this;
        this.btPause = GameController.instance.uiCtrl.uiPlaying.btPause;
        this.btPause.gameObject.SetActive(false);
        this.setState(state_steering_1);

    }

    /// <summary>
    /// Builds an override controller from this Animator's controller and adds an event at the end
    /// of each of four named exit clips. Each event calls, by name, the method below that sets the
    /// matching exit flag.
    /// </summary>
    void InitAnimationMotion()
    {
        Animator animator = this.GetComponent<Animator>();
        AnimatorOverrideController controller = new AnimatorOverrideController();
        controller.runtimeAnimatorController = animator.runtimeAnimatorController;

        AnimationClipPair[] clips = controller.clips;
        foreach (AnimationClipPair clip in clips)
        {

            if (clip.originalClip.name.Equals("Tutorial_1_steer_Exit"))
            {
                AnimationEvent ae = new AnimationEvent();
                ae.time = clip.originalClip.length;
                ae.functionName = "steerExit";
                clip.originalClip.AddEvent(ae);
            }

            if (clip.originalClip.name.Equals("Tutorial_2_Tap_Exit"))
            {
                AnimationEvent ae = new AnimationEvent();
                ae.time = clip.originalClip.length;
                ae.functionName = "tapExit";
                clip.originalClip.AddEvent(ae);
            }

            if (clip.originalClip.name.Equals("Tutorial_3_Score_Exit"))
            {
                AnimationEvent ae = new AnimationEvent();
                ae.time = clip.originalClip.length;
                ae.functionName = "ScoreExit";
                clip.originalClip.AddEvent(ae);
            }

            if (clip.originalClip.name.Equals("Tutorial_4_Item_Exit"))
            {
                AnimationEvent ae = new AnimationEvent();
                ae.time = clip.originalClip.length;
                ae.functionName = "ItemExit";
                clip.originalClip.AddEvent(ae);
            }
        }
    }

    /// <summary>
    /// Invoked by name from an animation event; disables the Animator.
    /// </summary>
    private void steerEnterOver()
    {
        this.GetComponent<Animator>().enabled = false;
    }

    private void tapEnterOver()
    {
        this.GetComponent<Animator>().enabled = false;
    }

    private void ShowTipsExit()
    {
        this.hasPlayTutorialTipsExit = true;
    }

    private void steerExit()
    {
        this.hasPlaySteerExit = true;
    }

    private void tapExit()
    {
        this.hasPlayTapExit = true;
    }

    private void ScoreExit()
    {
        this.hasPlayScoreExit = true;
    }

    private void ItemExit()
    {
        this.hasPlayItemExit = true;
    }

    private void BrakeExit()
    {
        this.hasPlayBrakeExit = true;
    }

    private void AccExit()
    {
        this.hasPlayAccExit = true;
    }

    private void Update()
    {
        // The engine sound starts on the first frame only.
        if (!this.hasPlayCarEngine)
        {
            AudioController.playSound(AudioName.Car_SpeedNormal);
            this.hasPlayCarEngine = true;
        }

        switch (this.currentState)
        {
            case state_steering_1:
                // Input is accepted only once the fade-in tween has finished; hasUserSteer stops a
                // second exit from being scheduled.
                if (this.tutorial_1_steer.GetComponent<TweenAlpha>().enabled != true && !this.hasUserSteer)
                {
                    if (this.isUserSteer())
                    {
                        this.hasUserSteer = true;
                        this.StartCoroutine("delayPlayExitAnimation", 1);
                    }
                }
                if (this.hasPlaySteerExit == true && this.tutorial_1_steer.GetComponent<TweenAlpha>().enabled == false)
                {
                    // From steering, the tutorial moves straight to the score panel.
                    this.setState(state_score_3);
                }
                break;
            case state_taping_2:
                // No input is checked here: the exit is scheduled as soon as the fade-in ends.
                if (this.tutorial_2_tap.GetComponent<TweenAlpha>().enabled != true && !this.hasTap)
                {
                    this.hasTap = true;
                    this.StartCoroutine("delayPlayExitAnimation", 1);
                }
                if (this.hasPlayTapExit == true && this.tutorial_2_tap.GetComponent<TweenAlpha>().enabled == false)
                {
                    this.setState(state_score_3);
                }
                break;
            case state_score_3:
                if (this.hasPlayOverScoreEnter == false && this.tutorial_3_score.GetComponent<TweenAlpha>().enabled == false)
                {
                    this.hasPlayOverScoreEnter = true;
                    this.StartCoroutine("delayPlayExitAnimation", 1);
                }
                if (this.hasPlayScoreExit == true && this.tutorial_3_score.GetComponent<TweenAlpha>().enabled == false)
                {

                    this.setState(state_item_4);
                }
                break;
            case state_item_4:
                if (this.hasPlayOverItemEnter == false && this.tutorial_4_item.GetComponent<TweenAlpha>().enabled == false)
                {
                    this.hasPlayOverItemEnter = true;
                    this.StartCoroutine("delayPlayExitAnimation", 1);
                }
                if (this.hasPlayItemExit == true && this.tutorial_4_item.GetComponent<TweenAlpha>().enabled == false)
                {
                    this.setState(state_brake_5);
                }
                break;
            case state_brake_5:
                // The brake step, and the accelerate step after it, need the player's input before
                // fading out.
                if (this.hasPlayBrakeEnter == false && this.tutorial_5_brake.GetComponent<TweenAlpha>().enabled == false && this.isUserBrake())
                {
                    this.hasPlayBrakeEnter = true;
                    this.StartCoroutine("delayPlayExitAnimation", 1);
                }
                if (this.hasPlayBrakeExit == true && this.tutorial_5_brake.GetComponent<TweenAlpha>().enabled == false)
                {
                    this.setState(6);
                }

                break;
            case 6:
                if (this.hasPlayAccEnter == false && this.tutorial_6_acc.GetComponent<TweenAlpha>().enabled == false && this.isUserTap())
                {
                    this.hasPlayAccEnter = true;
                    this.StartCoroutine("delayPlayExitAnimation", 1);
                }
                if (this.hasPlayAccExit == true && this.tutorial_6_acc.GetComponent<TweenAlpha>().enabled == false)
                {
                    this.setState(7);
                }
                break;
        }

        // Runs only while the game is still in the Tutorial state. Destroy takes effect at the end
        // of the frame, so the lines after it still execute.
        if (this.isNeedOver && GameState.state == GameState.State.Tutorial)
        {
            GameData.setFirstInGameToFalse();
            GameController.instance.setState(GameState.State.Prepare);
            GameController.instance.uiCtrl.uiReadyGo.show();
            EventManager.onGameStart();
            UnityEngine.Object.Destroy(this.gameObject);
            this.btPause.gameObject.SetActive(true);
            CarController.instance.currentCar.resetState();
        }
    }
}
