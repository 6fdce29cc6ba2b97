/*
 * Plays races end to end through the Game harness and checks gameplay, HUD labels and saved data.
 * The tests cover the countdown, throttle, coasting, braking, steering and gears, road sections
 * and the tunnel, traffic and scoring, coins and the magnet, props, crashes, pause, the tutorial,
 * day and night, statistics, achievements, a restart and the transit scene. Each test builds its
 * own Game, usually seeded with save lines, and drives it with touch, tilt, click and key
 * commands. Time moves with Frames, Seconds (30 frames a second) or Until, and the assertions read
 * static state of the game classes. Several label checks wait one frame after the change they
 * show.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The race, its world, and what it leaves in the saved data.</summary>
public class RaceJobs
{
    /// <summary>
    /// This seed skips the first-start tutorial. Game saves it as an int line because the value has
    /// no dot, and TutorialOnTheFirstStart leaves it out to get the tutorial.
    /// </summary>
    const string Played = "first_in_game 0";
    static float Speed { get { return CarController.carSpeed; } }
    static GameState.State State { get { return GameState.state; } }

    [Fact]
    public void DrivesReadyGoThrottleCoastBrakeSteerGearsAndNeedle()
    {
        // The using var disposes the Game at the end of the test, which deletes its temp folder
        // and fails the test if the engine log holds an exception.
        using var g = new Game(Played);
        // A quiet race that stops at the countdown, so the Prepare state and its first label can
        // be checked.
        g.Race(true, false);
        Assert.Equal(GameState.State.Prepare, State);
        Assert.Equal("3", Game.Label("readyGoCount"));
        // 1.1 s is 33 frames, just past one countdown step.
        g.Seconds(1.1f);
        Assert.Equal("2", Game.Label("readyGoCount"));
        Assert.True(g.Until(() => State == GameState.State.Play, 60));
        Assert.Equal("GO", Game.Label("readyGoCount"));
        // At GO the car already moves at 45, before any throttle.
        Assert.Equal(45f, Speed, 0.5f);
        g.Seconds(0.6f);
        Assert.Null(Game.Find("UIReadyGo"));
        Car car = Game.Car;
        g.Run("touch right");
        // Throttle held for 75 frames brings the speed to exactly 70, with the blow effect shown.
        g.Seconds(2.5f);
        Assert.Equal(70f, Speed);
        Assert.True(car.blow.gameObject.activeSelf);
        g.Frames(1);
        // The expected needle angle at speed 70 works out as -160 + 140/300 × 228.6 ≈ -53.32.
        Assert.Equal(-160 + 140 / 300f * 228.6f, UnityEngine.Object.FindObjectOfType<SpeedPointerRotate>().rotAngle, 0.01f);
        g.Run("touch off");
        g.Seconds(1);
        // Coasting for 30 frames: the expected value takes 12.5 a second off over 29 of them, 70 -
        // 12.08 ≈ 57.92, within 0.1.
        Assert.Equal(70 - 12.5f * 29 / 30, Speed, 0.1f);
        g.Run("touch left");
        g.Seconds(2);
        // Two seconds of brake stop the car fully, and the brake light material turns red.
        Assert.Equal(0f, Speed);
        Assert.Equal(Color.red, car.brakelight[0].GetComponent<Renderer>().material.GetColor("_Color"));
        g.Run("touch off", "tilt 0.5 0");
        float x = car.transform.position.x;
        g.Frames(5);
        // After five frames of tilt 0.5 the steering part shows 30 degrees and the body 10, and
        // the car has moved toward greater x.
        Assert.Equal(30f, car.CarSteer.transform.localEulerAngles.y, 0.01f);
        Assert.Equal(10f, car.transform.localEulerAngles.y, 0.01f);
        Assert.True(car.transform.position.x > x);
        g.Run("tilt -0.5 0");
        g.Frames(5);
        // With the device level and throttle held, the shift-up hint appears only past 1000 of
        // distance; then gear index 1 brings base speed 50 and top speed 75.
        g.Run("tilt 0 0", "touch right");
        Assert.True(g.Until(() => Game.Find("shiftUpHint") != null, 900));
        Assert.True(RoadController.distance > 1000);
        Assert.True(g.Until(() => car.gearIndex == 1, 300));
        Assert.Equal(50f, car.currentBaseSpeed);
        Assert.Equal(75f, car.currentTopSpeed);
    }

    [Fact]
    public void RoadTunnelSectionsAndRoadBlock()
    {
        using var g = new Game(Played);
        g.Race(true);
        RoadController road = Game.Ctrl.roadCtrl;
        Road map = road.roadObjects[0].GetComponent<Road>();
        // The road parts, sorted by z, lie 60 apart with no gap, and the lowest z plus 30 still
        // reaches RoadController.bottom.
        Assert.NotEqual(0, map.firstPartIndex);
        float[] z = map.roadParts.Select(p => p.transform.position.z).OrderBy(v => v).ToArray();
        for (int i = 1; i < z.Length; i++) Assert.Equal(60f, z[i] - z[i - 1], 0.01f);
        Assert.True(z[0] + 30 >= RoadController.bottom);

        // Accelerate section in the car's lane: 10 above top speed while inside, HUD hint shown.
        g.Run("touch right");
        // Sections are placed by calling show directly with a spot 60 ahead. The accelerate
        // section limits traffic to lane 1, and the decelerate section's show at the same spot
        // returns false.
        Assert.True(road.roadexList[0].show(new Vector3(0, 0, 60)));
        Assert.Equal(1, AiCreator.limitLane);
        Assert.False(road.roadexList[1].show(new Vector3(0, 0, 60)));
        Assert.True(g.Until(() => Game.Find("accelerateRoadHint") != null, 60));
        g.Seconds(0.4f);
        // 80 is the speed while inside; leaving the section sets limitLane back to -1 and removes
        // the hint.
        Assert.Equal(80f, Speed);
        Assert.True(g.Until(() => RoadEx.currentRoadEx == null, 120));
        Assert.Equal(-1, AiCreator.limitLane);
        Assert.Null(Game.Find("accelerateRoadHint"));

        // Decelerate section in lane 0: down to base speed.
        road.roadexList[1].show(new Vector3(0, 0, 80));
        // Steering into lane 0, where this section lies, brings the speed to 45. Back in the
        // centre, the test waits until the section is left.
        g.SteerTo(AiCreator.getLaneX(0));
        Assert.True(g.Until(() => Speed == 45f, 90));
        g.SteerTo(0);
        Assert.True(g.Until(() => RoadEx.currentRoadEx == null, 150));

        // Road block in lane 2: traffic runs in two lanes until it is gone; driving into it crashes.
        road.roadexList[2].show(new Vector3(0, 0, 60));
        // limitLane names the block's lane, 2. After the crash the race returns to Play before the
        // two-lane traffic ends.
        Assert.True(AiCreator.isTwoLanes);
        Assert.Equal(2, AiCreator.limitLane);
        g.SteerTo(AiCreator.getLaneX(2));
        Assert.True(g.Until(() => State == GameState.State.Crash, 60));
        Assert.True(g.Until(() => State == GameState.State.Play, 150));
        Assert.True(g.Until(() => !AiCreator.isTwoLanes, 150));
        g.SteerTo(0);

        // The level ends at 1000: the tunnel for 300, then the next road and level 2.
        Assert.True(g.Until(() => RoadController.isInTunnel, 900));
        Assert.Equal(1000f, RoadController.distance, 5f);
        // In the tunnel the tunnel object is active and no traffic is left.
        Assert.True(road.tunnelObject.activeSelf);
        Assert.Empty(Game.Ctrl.aiCtrl.createdAis);
        Assert.True(g.Until(() => !RoadController.isInTunnel, 300));
        Assert.Equal(1300f, RoadController.distance, 5f);
        Assert.Equal(2, RoadController.countLevel);
    }

    [Fact]
    public void TrafficSpawnsChangesLanesSlowsAndScoresPassedCars()
    {
        using var g = new Game(Played);
        g.Race();
        // Unlike the quiet races, traffic stays on here; only the barrier is switched off.
        X_Global.Instance.IsShowBarrier = false;
        AiController ai = Game.Ctrl.aiCtrl;
        // btHide turns on the car's protect effect for 10 seconds (see PropsInARace) before
        // throttle starts.
        g.Run("click btHide", "touch right");
        Assert.True(g.Until(() => ai.createdAis.Count > 0, 10));
        Ai first = ai.createdAis[0];
        // A new car appears 90 beyond RoadController.top, centred on its lane, at 50 to 80 percent
        // of 45 (22.5 to 36), with the AI tag.
        Assert.Equal(RoadController.top + 90, first.transform.position.z);
        Assert.Equal(AiCreator.getLaneX(first.laneType), first.transform.position.x);
        Assert.InRange(first.aiSpeed, 45 * 0.5f, 45 * 0.8f);
        Assert.Equal("AI", first.tag);
        Assert.True(g.Until(() => UIPlaying.score > 0, 300));
        // The first passed car scores exactly 10, and the label shows it one frame later.
        Assert.Equal(10, UIPlaying.score);
        g.Frames(1);
        Assert.Equal("10", Game.Label("scoreLabel"));
        // Every passed car counts 10, once.
        Assert.True(g.Until(() => UIPlaying.score >= 30, 300));
        Assert.Equal(0, UIPlaying.score % 10);
        // Some cars change lanes on the way.
        Assert.True(g.Until(() => ai.createdAis.Any(a => a.steeringVariable != 0), 600));
        // A car pooled mid move (as a tunnel does) comes back able to change lanes.
        Ai moving = ai.createdAis.First(a => a.steeringVariable != 0);
        // onTunnelEnter is called directly, without a tunnel. The test waits up to 900 frames for
        // this same instance to come back and accept forceSteering Left, then for it to move
        // sideways again.
        ai.onTunnelEnter();
        Assert.True(g.Until(() => ai.createdAis.Contains(moving) && moving.forceSteering(Ai.SteeringType.Left), 900));
        Assert.True(g.Until(() => moving.steeringVariable != 0, 60));
    }

    [Fact]
    public void CoinsAndTheMagnet()
    {
        using var g = new Game(Played);
        g.Race(true);
        g.Run("touch right");
        // Gold is placed in lane 1, 40 ahead, and the car, not steered, collects it for 10 coins.
        GoldCreater.instance.createGold(1, new Vector3(0, 0, 40));
        Assert.True(g.Until(() => UIPlaying.countCoins == 10, 120));
        g.Frames(1);
        Assert.Equal("10", Game.Label("coinsLabel"));
        Magnet magnet = Game.Ctrl.roadCtrl.magnet;
        // The magnet is shown 60 ahead and driven into; picking it up hides it and starts 15
        // seconds of the Magnet prop.
        magnet.show(60);
        float mx = magnet.transform.position.x;
        g.SteerTo(mx);
        Assert.True(g.Until(() => !magnet.gameObject.activeSelf, 60));
        Assert.Equal(15f, Game.Props.remainTime(GameProp.Type.Magnet), 0.1f);
        // Coins in another lane are pulled in while the magnet lasts.
        int lane = (int)Math.Round(mx / 4.2f) + 1;
        GoldCreater.instance.createGold((lane + 1) % 3, new Vector3(0, 0, 25));
        Assert.True(g.Until(() => UIPlaying.countCoins == 20, 150));
    }

    [Fact]
    public void PropsInARace()
    {
        using var g = new Game(Played);
        g.Race(true);
        Car car = Game.Car;
        g.Run("click btHide");
        g.Frames(1);
        // One click shows count 1 and enables the protect renderer and CarFire; after 10.1 s the
        // renderer is off.
        Assert.Equal("1", Game.Label("hideCount"));
        Assert.True(car.protect.GetComponent<Renderer>().enabled);
        Assert.True(car.protect.GetComponent<CarFire>().enabled);
        g.Seconds(10.1f);
        Assert.False(car.protect.GetComponent<Renderer>().enabled);

        Fog fog = Game.Ctrl.roadCtrl.fog;
        // The fog is shown directly; btDriveFog hides it at once and counts statistics[3].
        fog.show();
        g.Run("click btDriveFog");
        Assert.False(fog.gameObject.activeSelf);
        Assert.Equal(1, GameData.statistics[3]);
        g.Frames(1);
        Assert.Equal("1", Game.Label("driveFogCount"));

        // After the crash, in Recover, the Life prop count is 1 and the car waits at (0, 0, -14)
        // until play resumes.
        g.CrashIntoSide();
        Assert.True(g.Until(() => State == GameState.State.Recover, 70));
        Assert.Equal(1, Game.Props.getPropAmounts(GameProp.Type.Life));
        Assert.Equal(new Vector3(0, 0, -14), car.transform.position);
        Assert.True(g.Until(() => State == GameState.State.Play, 30));
    }

    [Fact]
    public void CrashRecoverAndGameOver()
    {
        // The seeded gold 100 and stored scores 5 and 1 are checked at the end against this run's
        // results.
        using var g = new Game(Played, "achivments_0 1", "current_car 3", "car_lock_3 0", "gold_amounts 100", "item_1 1", "score_0 5", "score_1 1");
        g.Race();
        X_Global.Instance.IsShowBarrier = false;
        g.Run("click btHide", "touch right");
        // Traffic first scores at least one passed car; then Click_ai switches traffic off before
        // a coin is placed in lane 1.
        Assert.True(g.Until(() => UIPlaying.score >= 10, 290));
        g.Run("click Click_ai");
        GoldCreater.instance.createGold(1, new Vector3(0, 0, 40));
        Assert.True(g.Until(() => UIPlaying.countCoins == 10, 120));
        int score = UIPlaying.score;
        // The first crash stops the car at once and leaves blood 1 in Recover. After the second
        // crash, 2.1 s later the main menu is back and the HUD is gone.
        g.CrashIntoSide();
        g.Frames(1);
        Assert.Equal(0f, Speed);
        Assert.True(g.Until(() => State == GameState.State.Recover, 70));
        Assert.Equal(1, Game.Car.blood);
        Assert.True(g.Until(() => State == GameState.State.Play, 30));
        g.CrashIntoSide();
        g.Seconds(2.1f);
        Assert.Equal(GameState.State.UI, State);
        Assert.NotNull(Game.Find("btPlay"));
        Assert.Null(Game.Find("UIPlaying"));
        // The run's score is stored ahead of 5 and 1, and the 10 coins take gold from 100 to 110.
        Assert.Equal(new[] { score, 5, 1, 0 }, GameData.scores.Take(4));
        Assert.Equal(3, GameData.carsScore[0]);
        Assert.Equal(110, GameData.goldAmounts);
    }

    [Fact]
    public void PauseStopsTheRaceAndResumes()
    {
        using var g = new Game(Played);
        g.Race(true, false);
        // Pausing during the countdown freezes it: after 4 s the label still shows 3, and
        // unpausing lets it reach Play.
        g.Run("click btPause");
        Assert.Equal(GameState.State.Pause, State);
        g.Seconds(4);
        Assert.Equal("3", Game.Label("readyGoCount"));
        g.Run("click btPause");
        Assert.True(g.Until(() => State == GameState.State.Play, 100));
        g.Run("touch right");
        g.Seconds(1);
        // A mid-race pause sets timeScale to 0. For 2 s the distance, speed, race time and road
        // part position stay exactly equal, and after resuming the distance grows within 3 frames.
        g.Run("click btPause");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Game.Find("pausePanel"));
        float d = RoadController.distance, v = Speed, t = UIPlaying.CurrentMoment;
        Vector3 part = Game.Ctrl.roadCtrl.roadObjects[0].GetComponent<Road>().roadParts[0].transform.position;
        g.Seconds(2);
        Assert.Equal(d, RoadController.distance);
        Assert.Equal(v, Speed);
        Assert.Equal(t, UIPlaying.CurrentMoment);
        Assert.Equal(part, Game.Ctrl.roadCtrl.roadObjects[0].GetComponent<Road>().roadParts[0].transform.position);
        g.Run("click btPause");
        Assert.Equal(GameState.State.Play, State);
        Assert.Null(Game.Find("pausePanel"));
        g.Frames(3);
        Assert.True(RoadController.distance > d);
    }

    [Fact]
    public void TutorialOnTheFirstStart()
    {
        // No seed, so the tutorial runs with the pause button hidden. Key A and touches move it
        // through its states with the car still at distance 0, and finishing saves first_in_game 0
        // before the countdown.
        using var g = new Game();
        g.Race(true, false);
        Assert.Equal(GameState.State.Tutorial, State);
        Assert.Null(Game.Find("btPause"));
        Tutorial tutorial = Tutorial.instance;
        TweenAlpha steer = tutorial.tutorial_1_steer.GetComponent<TweenAlpha>();
        Assert.True(g.Until(() => !steer.enabled, 30));
        g.Run("key A");
        Assert.True(g.Until(() => tutorial.currentState == 5, 300));
        g.Run("touch left");
        Assert.True(g.Until(() => tutorial.currentState == 6, 150));
        Assert.Equal(0f, RoadController.distance);
        g.Run("touch right");
        Assert.True(g.Until(() => State == GameState.State.Prepare, 150));
        Assert.False(GameData.isFirstStartGame);
        Assert.Contains("first_in_game\tint\t0", g.Saved);
        g.Frames(1);
        Assert.NotNull(Game.Find("btPause"));
        Assert.Null(Game.Find("Tutorial"));
        Assert.True(g.Until(() => State == GameState.State.Play, 100));
    }

    [Fact]
    public void DayTurnsToNightWithRaceTime()
    {
        // The seed 1136 shows as 18:56, since 18 × 60 + 56 = 1136. Past 1140.05 the label reads
        // 19:00, the Night skybox is set, the car light is 0.5 and the ambient intensity 0.55.
        using var g = new Game(Played, "moment_time 1136.0");
        g.Race(true, false);
        SkyboxController sky = UnityEngine.Object.FindObjectOfType<SkyboxController>();
        Light carLight = Game.Car.light;
        Assert.Equal("18:56", Game.Label("timeLabel"));
        Assert.Same(sky.Day, RenderSettings.skybox);
        Assert.Equal(0f, carLight.intensity);
        Assert.True(g.Until(() => UIPlaying.CurrentMoment > 1140.05f, 200));
        g.Frames(1);
        Assert.Same(sky.Night, RenderSettings.skybox);
        Assert.Equal(0.5f, carLight.intensity);
        Assert.Equal(0.55f, RenderSettings.ambientIntensity, 0.01f);
        Assert.Equal("19:00", Game.Label("timeLabel"));
    }

    [Fact]
    public void StatisticsCountAndAchievementsPayOut()
    {
        // statistics_0 starts 10 short of 50000, with no gold. Crossing 50000 sets achivements[4]
        // and pays 1000 gold, both saved, and statistics[0] grows by exactly the distance driven.
        using var g = new Game(Played, "statistics_0 49990", "gold_amounts 0");
        g.Race(true);
        float d = RoadController.distance, s0 = GameData.statistics[0];
        Assert.True(g.Until(() => GameData.achivements[4], 60));
        Assert.Equal(50000f, GameData.statistics[0], 3f);
        Assert.Equal(s0 + RoadController.distance - d, GameData.statistics[0], 0.5f);
        Assert.Equal(1000, GameData.goldAmounts);
        Assert.Contains("achivments_4\tint\t1", g.Saved);
        Assert.Contains("gold_amounts\tint\t1000", g.Saved);
        // statistics[1] grows by one per second of race; the hide click counts statistics[2] and
        // leaves the gold at 1000.
        float t = GameData.statistics[1];
        g.Seconds(1);
        Assert.Equal(t + 1, GameData.statistics[1], 0.01f);
        g.Run("click btHide");
        Assert.Equal(1, GameData.statistics[2]);
        Assert.Equal(1000, GameData.goldAmounts);
    }

    [Fact]
    public void SaveDataSurvivesARestart()
    {
        using var g = new Game(Played, "achivments_0 1", "gold_amounts 600", "statistics_0 100");
        // Buying fog in the store takes gold from 600 to 100 and gives ownedItems {1, 0, 0, 0}.
        // After the restart these come back from the save file along with the distance as an int,
        // the race time, the version, the achievement and car 0.
        g.Run("click btStore", "click btItems", "click btBuyFog", "click btCars", "click btBack");
        g.Race(true);
        g.Run("touch right");
        g.Seconds(2);
        g.CrashIntoSide();
        g.Seconds(2.1f);
        Assert.Equal(GameState.State.UI, State);
        float dist = GameData.statistics[0], moment = UIPlaying.CurrentMoment;
        Assert.InRange(moment, 727f, 730f); // 12:00 plus the seconds of the race, a minute each
        g.Restart();
        Assert.Equal(100, GameData.goldAmounts);
        Assert.Equal(new[] { 1, 0, 0, 0 }, GameData.ownedItems);
        Assert.Equal((int)dist, GameData.statistics[0]);
        Assert.Equal(moment, GameData.Momenttime, 0.01f);
        Assert.Equal(GameData.CURRENT_VERSION, GameData.version);
        Assert.True(GameData.achivements[0]);
        Assert.False(GameData.isFirstStartGame);
        Assert.Equal(0, GameData.currentCar);
    }

    [Fact]
    public void TransitSceneAlternatesTheMainLevels()
    {
        using var g = new Game(Played, "achivments_0 1");
        X_Global global = X_Global.Instance;
        // The first race runs in level 1. A second Play goes through the transit scene, level 2,
        // which loads level 0 on the next frame, keeping a single X_Global instance.
        g.Race(true);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(1, GameController.currentLevel);
        g.CrashIntoSide();
        g.Seconds(2.1f);
        g.Run("click btPlay", "click btPlay_Select_Buy", "click btMapPlay");
        Assert.Equal(2, Application.loadedLevel);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<EmptyScene>());
        g.Frames(1);
        Assert.Equal(0, Application.loadedLevel);
        Assert.Single(g.Log.Split('\n'), l => l.StartsWith("++++ Do Load Level 0")); // loaded once, not again on the tick
        g.Frames(1);
        Assert.Equal(0, GameController.currentLevel);
        Assert.Same(global, X_Global.Instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<X_Global>());
        Assert.Equal(GameState.State.Prepare, State);
    }
}
