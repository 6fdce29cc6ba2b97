/*
 * Checks the game's core rules by driving a Game harness and reading its static state: the score
 * table, saving and reloading, car speed and gears, prop timers, traffic lanes, road levels, the
 * day and night sky, store prices and achievement bonuses. Each test builds a Game from "key
 * value" save entries, feeds it input lines through Run, advances it with Frames, Seconds or
 * Until, and asserts on GameData and the controllers. Many checks count frames at 30 a second, so
 * 121 frames is four seconds plus the click frame. Each Game sits in a using declaration, so it is
 * disposed when its test method ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, one group each.</summary>
public class Rules
{
    /// <summary>
    /// A Game built without this entry starts with isFirstStartGame true, as
    /// GameDataSavesAndReadsBack shows.
    /// </summary>
    const string Played = "first_in_game 0";
    /// <summary>
    /// Reads the static CarController.carSpeed, so the lambdas passed to Until can poll it every
    /// frame.
    /// </summary>
    static float Speed { get { return CarController.carSpeed; } }

    /// <summary>
    /// Fills the first top.Length slots with the given scores and the rest with 0, and tags every
    /// slot with car 5, so entries later inserted for the current car stand out. Table(50, 40, 30)
    /// gives 50, 40, 30 and seven zeros. Values past SCENE_SCORE_COUNT are ignored.
    /// </summary>
    static void Table(params int[] top)
    {
        for (int i = 0; i < GameData.SCENE_SCORE_COUNT; i++)
        {
            GameData.scores[i] = i < top.Length ? top[i] : 0;
            GameData.carsScore[i] = 5;
        }
    }

    [Fact]
    public void GameDataScoreTableKeepsTheTenBestInOrder()
    {
        // Car 2 is owned and current, so each inserted score is tagged 2 in carsScore.
        using var g = new Game(Played, "current_car 2", "car_lock_2 0");
        Table(50, 40, 30);
        // 35 lands between 40 and 30, the entries below it move down one, and the last 0 drops
        // off.
        Assert.True(GameData.insertScore(35));
        Assert.Equal(new[] { 50, 40, 35, 30, 0, 0, 0, 0, 0, 0 }, GameData.scores);
        // carsScore moves in step with scores: slot 2 takes the current car 2, and the old 5 in
        // that slot moves to slot 3.
        Assert.Equal(new[] { 5, 5, 2, 5, 5 }, GameData.carsScore.Take(5));
        Assert.True(GameData.insertScore(40)); // a tie goes below the score already there
        Assert.Equal(new[] { 50, 40, 40, 35, 30 }, GameData.scores.Take(5));
        Assert.Equal(new[] { 5, 5, 2, 2, 5 }, GameData.carsScore.Take(5));
        // A 0 does not go in: it would tie the zero entries and so fall below all of them.
        Assert.False(GameData.insertScore(0));
        Table(100, 90, 80, 70, 60, 50, 40, 30, 20, 10);
        // With the table full, 10 ties the last entry, goes below it and falls off, so the call
        // returns false.
        Assert.False(GameData.insertScore(10));
        Assert.True(GameData.insertScore(11));
        Assert.Equal(new[] { 100, 90, 80, 70, 60, 50, 40, 30, 20, 11 }, GameData.scores);
        // 120 goes to the top and pushes 11 out, so the last slot becomes 20.
        Assert.True(GameData.insertScore(120));
        Assert.Equal(120, GameData.getTopScore());
        Assert.Equal(20, GameData.scores[9]);
        // replaceScore: the current car's old entry goes, the new one goes in its place.
        Table(50, 40, 30);
        // Tags the 30 entry as car 2's, so replaceScore has an entry of the current car to take
        // out.
        GameData.carsScore[2] = 2;
        Assert.True(GameData.replaceScore(45, 30));
        Assert.Equal(new[] { 50, 45, 40, 0 }, GameData.scores.Take(4));
        Table(100, 90, 80, 70, 60, 50, 40, 30, 20, 10);
        // Neither the score 5 nor car 2 is in this table, so 55 goes in as a plain insert and the
        // last entry, 10, falls off.
        Assert.True(GameData.replaceScore(55, 5));
        Assert.Equal(new[] { 100, 90, 80, 70, 60, 55, 50, 40, 30, 20 }, GameData.scores);
    }

    [Fact]
    public void GameDataSavesAndReadsBack()
    {
        // With no entries given, the defaults show: 500 coins, moment time 720, and only car 0 and
        // map 0 unlocked.
        using var g = new Game();
        Assert.Equal(500, GameData.goldAmounts);
        Assert.Equal(720f, GameData.Momenttime);
        Assert.Equal(GameData.CURRENT_VERSION, GameData.version);
        Assert.True(GameData.isFirstStartGame);
        Assert.True(GameData.isSounding);
        Assert.Equal(new[] { false, true, true, true, true, true, true }, GameData.carLocks);
        Assert.Equal(new[] { false, true, true, true, true, true }, GameData.mapLocks);
        // 3.7 reads back as 3 after the restart, so statistics keep only their whole part.
        GameData.statistics[0] = 3.7f;
        GameData.scores[0] = 99;
        GameData.goldAmounts = 42;
        GameData.achivements[5] = true;
        GameData.saveOwnedItems(new[] { 1, 2, 3, 4 });
        GameData.unlockCar(4);
        GameData.unlockmap(2);
        GameData.saveCurrentMap(2);
        GameData.saveMomenttime(615.7f);
        GameData.saveSound(false);
        GameData.setFirstInGameToFalse();
        GameData.saveAllData();
        GameData.saveCurrentCar(4); // written, never flushed: lost with the process
        // Restart reloads from what was written; currentCar reads 0 because saveCurrentCar(4) came
        // after the flush.
        g.Restart();
        Assert.Equal(3f, GameData.statistics[0]);
        Assert.Equal(99, GameData.scores[0]);
        Assert.Equal(42, GameData.goldAmounts);
        Assert.True(GameData.achivements[5]);
        Assert.Equal(new[] { 1, 2, 3, 4 }, GameData.ownedItems);
        Assert.False(GameData.carLocks[4]);
        Assert.False(GameData.mapLocks[2]);
        Assert.Equal(2, GameData.currentMap);
        Assert.Equal(615.7f, GameData.Momenttime);
        Assert.False(GameData.isSounding);
        Assert.False(GameData.isFirstStartGame);
        Assert.Equal(0, GameData.currentCar);
        // 615.7 minutes are 10 hours and 15 minutes; the fraction is dropped.
        Assert.Equal("10:15", X_Global.TimeTranslate(GameData.Momenttime));
    }

    [Fact]
    public void CarSpeedStatesAndGearShifts()
    {
        using var g = new Game(Played);
        g.Race(true);
        Car car = Game.Car;
        g.Run("touch right");
        // Holds the throttle for 2.5 seconds so the car is moving before the road section shows.
        g.Seconds(2.5f);
        // A road section's request (priority 2) beats the throttle; the brake (3) beats the section.
        Game.Ctrl.roadCtrl.roadexList[0].show(new Vector3(0, 0, 30));
        Assert.True(g.Until(() => Speed == 80f, 20));
        g.Run("touch left");
        g.Frames(5);
        // Braking takes 37.5 a second, or 1.25 a frame; the formula counts four of the five
        // frames, so the speed reads 75.
        Assert.Equal(80 - 4 * 37.5f / 30, Speed, 0.05f);
        // Each level end shifts one step along the table, then up to nine steps of 2.
        Assert.True(g.Until(() => Speed == 0, 90));
        // Base speed after each of the first five shifts, indexed by step: step 3 gives 55.
        int[] bases = { 45, 50, 55, 60, 65, 70 };
        for (int step = 1; step <= 14; step++)
        {
            Game.Ctrl.carCtrl.shiftUp();
            g.Frames(1);
            // The hint shows the frame after shiftUp is called and is gone one frame after the
            // shift completes.
            Assert.NotNull(Game.Find("shiftUpHint"));
            Assert.True(g.Until(() => car.gearIndex + car.shiftUpExIndex == step, 40));
            // Past step 5 each shift adds 2: step 9 gives 70 + 2 × 4 = 78, and step 14 gives 88.
            // The top speed is always base + 25.
            int b = step <= 5 ? bases[step] : 70 + 2 * (step - 5);
            Assert.Equal(b, car.currentBaseSpeed);
            Assert.Equal(b + 25, car.currentTopSpeed);
            g.Frames(1);
            Assert.Null(Game.Find("shiftUpHint"));
        }
        // A fifteenth shift leaves 88 and 113, so step 14 is the last.
        Game.Ctrl.carCtrl.shiftUp();
        g.Frames(3);
        Assert.Equal(88f, car.currentBaseSpeed);
        Assert.Equal(113f, car.currentTopSpeed);
    }

    [Fact]
    public void GamePropTimersRunInRaceTimeAndRestart()
    {
        using var g = new Game(Played);
        Assert.Equal(new[] { 2, 2, 2, 0 }, Game.Props.getPropsInPack());
        g.Race(true);
        GameProp p = Game.Props;
        g.Run("click btHide");
        g.Seconds(4);
        // Hide runs 10 seconds; four seconds plus the click frame are 121 frames, which leaves
        // about 5.97.
        Assert.Equal(10 - 121 / 30f, p.remainTime(GameProp.Type.Hide), 0.01f);
        // The second click restarts the timer at 10 and the pause follows one frame later, so one
        // frame is gone.
        g.Run("click btHide", "click btPause");
        Assert.Equal(10 - 1 / 30f, p.remainTime(GameProp.Type.Hide), 0.001f);
        // Three paused seconds leave the timer unchanged: prop timers count race time only.
        g.Seconds(3);
        Assert.Equal(10 - 1 / 30f, p.remainTime(GameProp.Type.Hide), 0.001f);
        g.Run("click btPause", "click btHide");
        Assert.Equal(0, p.getPropAmounts(GameProp.Type.Hide));
        // The Hide count is 0 and the timer has only run on by the two frames of this input, so
        // the third click did not restart it.
        Assert.Equal(10 - 3 / 30f, p.remainTime(GameProp.Type.Hide), 0.001f);
        g.Seconds(10);
        Assert.False(p.isPropUsing(GameProp.Type.Hide));
        // Ten more seconds let Hide run out, and its remaining time then reads 0 rather than a
        // negative value.
        Assert.Equal(0f, p.remainTime(GameProp.Type.Hide));
        g.Run("click btDriveFog");
        // DriveFog's click leaves no running timer and one item still in the pack.
        Assert.False(p.isPropUsing(GameProp.Type.DriveFog));
        Assert.Equal(1, p.getPropAmounts(GameProp.Type.DriveFog));
        p.buyProp(GameProp.Type.Magnet, 1);
        Assert.True(p.useProp(GameProp.Type.Magnet));
        Assert.False(p.useProp(GameProp.Type.Magnet));
        // Magnet runs 15 seconds.
        Assert.Equal(15f, p.remainTime(GameProp.Type.Magnet));
        g.CrashIntoSide();
        // A side crash clears the running Magnet timer.
        Assert.Equal(0f, p.remainTime(GameProp.Type.Magnet));
    }

    [Fact]
    public void TrafficKeepsItsLaneRules()
    {
        using var g = new Game(Played, "achivments_0 1", "item_1 3");
        g.Race();
        // Barriers are turned off, so only traffic cars are on the road.
        X_Global.Instance.IsShowBarrier = false;
        AiController ai = Game.Ctrl.aiCtrl;
        AiCreator.limitLane = 1; // the middle lane closed, as a road section closes it
        g.Run("click btHide");
        HashSet<Ai> seen = new HashSet<Ai>();
        int slowings = 0;
        for (int f = 0; f < 880; f++)
        {
            // Hide lasts 300 frames, so clicking again at 290 and 580 keeps it running through all
            // 880 frames.
            if (f == 290 || f == 580) g.Run("click btHide");
            if (f == 300) AiCreator.limitLane = -1;
            // Speeds are recorded before the frame so each closing car can be checked for slowing
            // afterwards.
            Dictionary<Ai, float> speeds = ai.createdAis.ToDictionary(a => a, a => a.aiSpeed);
            // A car is closing when another car ahead in its lane is slower, neither is changing
            // lanes, and the gap between their bumpers, that is the centre distance less half of
            // each length, is under safeDistance - 2. Two cars 4 long with centres 8 apart have a
            // gap of 4.
            List<Ai> closing = ai.createdAis.Where(a => ai.createdAis.Any(b => a.laneType == b.laneType && a.aiSteeringHelper == null && b.aiSteeringHelper == null
                && b.transform.position.z > a.transform.position.z && b.transform.position.z - a.transform.position.z - (a.aiLength + b.aiLength) / 2 < Ai.safeDistance - 2
                && b.aiSpeed < a.aiSpeed)).ToList();
            g.Frames(1);
            // Only cars that still exist and are alive after the frame are held to the rule.
            foreach (Ai a in closing.Where(a => ai.createdAis.Contains(a) && a.isAlive))
            {
                slowings++;
                Assert.True(a.aiSpeed < speeds[a]);
            }
            foreach (Ai a in ai.createdAis)
            {
                float x = a.transform.position.x;
                // The first time a car is seen it sits exactly on its lane's x, and before frame
                // 300 it is never in the closed lane 1.
                if (seen.Add(a))
                {
                    Assert.Equal(AiCreator.getLaneX(a.laneType), x);
                    if (f < 300) Assert.NotEqual(1, a.laneType);
                }
                // A finished lane change leaves the car's lane at the lane it now drives in.
                if (a.steeringType == Ai.SteeringType.Null && a.steeringVariable == 0) Assert.True(Lane.isInLane(a.laneType, x));
                Assert.InRange(x, -4.21f, 4.21f);
                // Before the middle lane reopens every car stays beyond 4.1 from the centre, in
                // the two outer lanes.
                if (f < 300) Assert.True(Math.Abs(x) > 4.1f);
            }
        }
        // Makes sure the slowing rule was exercised at least once.
        Assert.True(slowings > 0);
    }

    [Fact]
    public void RoadBlockGivesTrafficItsTwoLanes()
    {
        using var g = new Game(Played, "achivments_0 1", "item_1 1");
        g.Race();
        X_Global.Instance.IsShowBarrier = false;
        AiController ai = Game.Ctrl.aiCtrl;
        g.Run("click btHide", "touch right");
        // Waits until traffic fills at least two lanes, so the helper mapping is checked on more
        // than one lane.
        Assert.True(g.Until(() => ai.createdAis.Select(a => a.laneType).Distinct().Count() >= 2, 300));
        Assert.True(Game.Ctrl.roadCtrl.roadexList[2].show(new Vector3(0, 0, 150)));
        int[] helper = { 1, 0, 0 }; // lane 0 shares 1, lane 1 shares 0, the closed lane 2 moves to 0
        // Every car, including those in the closed lane, now has a steering helper.
        foreach (Ai a in ai.createdAis) Assert.Equal(helper[a.laneType], a.aiSteeringHelper.laneType);
        // When two-lane mode ends, the lane limit returns to -1 and every car that is not steering
        // drops its helper.
        Assert.True(g.Until(() => !AiCreator.isTwoLanes, 200));
        Assert.Equal(-1, AiCreator.limitLane);
        Assert.All(ai.createdAis.Where(a => a.steeringType == Ai.SteeringType.Null), a => Assert.Null(a.aiSteeringHelper));
    }

    [Fact]
    public void RoadLevelsEndAtTheirDistancesAndShiftUp()
    {
        using var g = new Game(Played);
        g.Race(true);
        g.Run("touch right");
        // Distances at which each level's tunnel is entered: 1000, 3300 and 5100. The tunnel
        // itself runs 300 further.
        float[] ends = { 1000, 2 * 1500 + 300, 3 * 1500 + 2 * 300 };
        for (int level = 1; level <= 3; level++)
        {
            Assert.True(g.Until(() => RoadController.isInTunnel, 3000));
            // Six units of slack allow for the distance covered in the frame the check runs.
            Assert.InRange(RoadController.distance, ends[level - 1], ends[level - 1] + 6);
            Assert.True(g.Until(() => !RoadController.isInTunnel, 300));
            Assert.InRange(RoadController.distance, ends[level - 1] + 300, ends[level - 1] + 306);
            // countLevel has gone up by the time the tunnel is left.
            Assert.Equal(level + 1, RoadController.countLevel);
            Assert.True(g.Until(() => Game.Car.gearIndex == level, 60)); // one gear a level, none on the way through the tunnel
        }

        // Without tunnels the level ends at the same distance, once.
        using var off = new Game(Played);
        off.Race(true);
        // With tunnels turned off the level end does not wait for a tunnel exit.
        X_Global.Instance.IsInTunnel = false;
        off.Run("touch right");
        Assert.True(off.Until(() => RoadController.countLevel == 2, 900));
        Assert.InRange(RoadController.distance, 1000, 1006);
        off.Seconds(5);
        // Five more seconds bring no second level end and no second shift.
        Assert.Equal(2, RoadController.countLevel);
        Assert.Equal(1, Game.Car.gearIndex);
    }

    [Fact]
    public void SkyboxBlendsOnlyInsideDawnAndDusk()
    {
        // moment, night sky, ambient, point light
        foreach (float[] c in new[] { new[] { 359f, 1, 0.1f, 2 }, new[] { 360f, 0, 1, 0 }, new[] { 419f, 1, 0.1f + 0.9f * 59 / 120, 2 - 2 * 59f / 120 },
            new[] { 420f, 0, 0.55f, 1 }, new[] { 1140f, 1, 0.55f, 1 }, new[] { 1200f, 0, 1, 0 }, new[] { 1201f, 1, 0.1f, 2 } })
        {
            // Each row starts the game at its moment, such as "359.0", and checks the sky on the
            // first frames.
            using var g = new Game(Played, "moment_time " + c[0] + ".0");
            SkyboxController sky = UnityEngine.Object.FindObjectOfType<SkyboxController>();
            // A 1 in the second column means the night material is the active skybox.
            Assert.Same(c[1] == 1 ? sky.Night : sky.Day, RenderSettings.skybox);
            // At 419 the ambient has moved 59 of 120 steps from 0.1 toward 1, about 0.54, and the
            // point light about halfway from 2 toward 0; 59 is 419 - 360.
            Assert.Equal(c[2], RenderSettings.ambientIntensity, 0.001f);
            Assert.Equal(c[3], sky.pointLight.GetComponent<Light>().intensity, 0.001f);
            Assert.Equal(c[1] == 1 ? 0.5f : 0f, Game.Car.light.intensity); // the in-car light is on at night, also from the start
            // At the ends of the blends the tints sit at their end colours.
            if (c[0] == 420) Assert.Equal(sky.daycolorEnd, sky.Day.GetColor("_Tint"));
            if (c[0] == 1140) Assert.Equal(sky.nighcolorEnd, sky.Night.GetColor("_Tint"));
        }
    }

    [Fact]
    public void StorePurchasesNeedEnoughCoins()
    {
        // One coin short of the 3000 that the next car costs, with car 2 already owned.
        using var g = new Game(Played, "gold_amounts 2999", "car_lock_2 0");
        g.Run("click btPlay", "click btNextCar", "click btPlay_Select_Buy");
        Assert.NotNull(Game.Find("dialogHintBuy"));
        Assert.Equal(2999, GameData.goldAmounts);
        Assert.True(GameData.carLocks[1]);
        // Escape closes the dialog without buying anything.
        g.Run("key Escape");
        Assert.Null(Game.Find("dialogHintBuy"));
        Assert.Equal("BUY", Game.Label("btPlay_Select_BuyLabel"));
        // An owned car in play mode is selected first, then PLAY opens the maps.
        g.Run("click btNextCar");
        Assert.Equal("SELECT", Game.Label("btPlay_Select_BuyLabel"));
        g.Run("click btPlay_Select_Buy");
        Assert.Equal(2, GameData.currentCar);
        Assert.Equal("PLAY", Game.Label("btPlay_Select_BuyLabel"));
        // 2999 plus the 100 bonus.
        Assert.Equal(3099, GameData.goldAmounts); // "Switch car" bonus
        g.Run("click btPlay_Select_Buy", "click btMapRight", "click btMapPlay");
        Assert.NotNull(Game.Find("dialogHintBuy"));
        // Map 1 is still locked, so PLAY on it opens the buy hint.
        Assert.True(GameData.mapLocks[1]);
        g.Run("click btNo", "click btBack", "click btItems");
        Assert.NotNull(Game.Find("windowItems_Play"));
        g.Run("click btBuyLife");
        // The life costs 2500, since 3099 - 2500 = 599.
        Assert.Equal(599, GameData.goldAmounts);
        Assert.Equal("3", Game.Label("itemsCount2"));
        g.Run("click btBuyHide");
        // Hide costs more than the 599 left, so the hint opens and the coins and the count stay
        // unchanged.
        Assert.NotNull(Game.Find("dialogHintBuy"));
        Assert.Equal(2, Game.Props.getPropAmounts(GameProp.Type.Hide));
        Assert.Equal(599, GameData.goldAmounts);
        g.Run("click btNo", "click btItemsPlay");
        Assert.NotNull(Game.Find("windowMapselect"));
    }

    [Fact]
    public void AchievementsPayTheirBonusOnceAtTheGoal()
    {
        // Starts with 9000 coins, so each bonus shows in the total.
        using var g = new Game(Played, "gold_amounts 9000", "statistics_2 19");
        for (int i = 0; i < 199; i++) EventManager.onPassCar();
        Assert.False(GameData.achivements[(int)ACHIVMENT_TYPE.PassCar]);
        // 199 of 200 passes do not complete the goal.
        Assert.Equal(" (199/200)", AchievementsSystem.getAchievementProgress(ACHIVMENT_TYPE.PassCar));
        EventManager.onPassCar();
        Assert.True(GameData.achivements[(int)ACHIVMENT_TYPE.PassCar]);
        Assert.Equal(10000, GameData.goldAmounts);
        // Passes beyond the goal pay nothing more, and the progress text stays at 200/200.
        EventManager.onPassCar();
        Assert.Equal(10000, GameData.goldAmounts);
        Assert.Equal(" (200/200)", AchievementsSystem.getAchievementProgress(ACHIVMENT_TYPE.PassCar));
        EventManager.onSaveGoldUpdate();
        Assert.Equal(12000, GameData.goldAmounts);
        // Neither 499 nor 100 reaches the 500 goal, and the two are not added together.
        EventManager.onScoreUpdate(499);
        EventManager.onScoreUpdate(100);
        Assert.Equal(12000, GameData.goldAmounts);
        EventManager.onScoreUpdate(500);
        Assert.Equal(12500, GameData.goldAmounts);
        EventManager.onUseItem(GameProp.Type.DriveFog);
        Assert.Equal(13000, GameData.goldAmounts);
        EventManager.onGameOver();
        // Two game overs pay the 200 only once.
        EventManager.onGameOver();
        Assert.Equal(13200, GameData.goldAmounts);
        // g.Saved holds one line per entry: name, type and value separated by tabs.
        Assert.Contains("gold_amounts\tint\t13200", g.Saved);
        Assert.Contains("achivments_12\tint\t1", g.Saved);
    }
}
