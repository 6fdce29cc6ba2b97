/*
 * Tracks progress towards each achievement and awards it the first time its goal is reached.
 * Counting hooks add to the static progress array, while hooks whose value already lives in
 * GameData only trigger a re-check. getProgress decides which source each type reads: a GameData
 * statistic, the gold amount, or progress. check compares that value with the goal. On success it
 * marks the achievement obtained, adds its bonus to the gold, saves, and refreshes the open
 * store's coin label. getAchievementProgress formats the same value, capped at the goal, for
 * display.
 */
using UnityEngine;

/// <summary>
/// Order of AchievementsSystem.achievementsContents: index i is GameData.achivements[i].
/// </summary>
public enum ACHIVMENT_TYPE
{
    FirstRace,
    BuyCar,
    CollideRoadBlock,
    CollideSide,
    Distance,
    AccelerateRoad,
    DecelerateRoad,
    ExitTunnel,
    GameStart,
    GetGold,
    GoldMagnet,
    HideEnter,
    PassCar,
    PlayTime,
    RecoverEnter,
    RecoverLife,
    SaveGold,
    Score,
    SpeedUp,
    SwitchCar,
    UseGold,
    UseItem
}

/// <summary>
/// Counts the EventManager hooks towards one achievement each. Distance, play time, gold spent and
/// items used come from GameData.statistics and so persist; the other counts last for the run.
/// Reaching a goal obtains the achievement once and adds its bonus to the gold.
/// </summary>
public class AchievementsSystem
{
    public class AchievementContent
    {
        public string name;
        public string describe;
        public int bonus;
        public float goal;

        public AchievementContent(string name, string describe, int bonus, float goal)
        {
            this.name = name;
            this.describe = describe;
            this.bonus = bonus;
            this.goal = goal;
        }
    }

    /// <summary>
    /// Entries must stay in enum order, since every lookup indexes this array by (int)type. Goals
    /// use the units getProgress returns: Distance in thousands of statistics[0], PlayTime in
    /// sixtieths of statistics[1], SpeedUp in minutes.
    /// </summary>
    public static AchievementContent[] achievementsContents =
    {
        new AchievementContent("Finish a race", "Finish your first race.", 200, 1),
        new AchievementContent("Buy a car", "Buy a new car in the store.", 500, 1),
        new AchievementContent("Hit 10 road blocks", "Crash into road blocks 10 times.", 200, 10),
        new AchievementContent("Scrape 20 walls", "Scrape the roadside 20 times.", 200, 20),
        new AchievementContent("Drive 50 km", "Drive 50 km over all races.", 1000, 50),
        new AchievementContent("Take 20 boost lanes", "Drive onto a boost lane 20 times.", 300, 20),
        new AchievementContent("Take 20 slow lanes", "Drive onto a slow lane 20 times.", 300, 20),
        new AchievementContent("Drive through 10 tunnels", "Drive through 10 tunnels.", 500, 10),
        new AchievementContent("Start 20 races", "Start 20 races.", 300, 20),
        new AchievementContent("Collect 1000 coins", "Pick up 1000 coins on the road.", 1000, 1000),
        new AchievementContent("Magnet 100 coins", "Pull 100 coins in with the magnet.", 500, 100),
        new AchievementContent("Hide 10 times", "Turn invisible 10 times.", 300, 10),
        new AchievementContent("Pass 200 cars", "Overtake 200 cars.", 1000, 200),
        new AchievementContent("Race 60 minutes", "Race for 60 minutes over all races.", 1000, 60),
        new AchievementContent("Recover 20 times", "Get back on the road after 20 crashes.", 300, 20),
        new AchievementContent("Use 5 lives", "Repair your car with a life 5 times.", 300, 5),
        new AchievementContent("Save 10000 coins", "Have 10000 coins after a race.", 2000, 10000),
        new AchievementContent("Score 500", "Score 500 in one race.", 500, 500),
        new AchievementContent("Full throttle 10 minutes", "Hold the throttle for 10 minutes.", 500, 10),
        new AchievementContent("Switch car", "Select another car in the store.", 100, 1),
        new AchievementContent("Spend 20000 coins", "Spend 20000 coins in the store.", 2000, 20000),
        new AchievementContent("Use 20 items", "Use Hide or DriveFog 20 times.", 500, 20)
    };

    /// <summary>
    /// Indexed by ACHIVMENT_TYPE and sized to match achievementsContents. Only types that reach
    /// getProgress's default case read their slot here, so the Distance, PlayTime, UseGold, UseItem
    /// and SaveGold slots stay unused.
    /// </summary>
    private static float[] progress = new float[achievementsContents.Length];

    private static float getProgress(ACHIVMENT_TYPE type)
    {
        switch (type)
        {
            // For example, statistics[0] = 52000 gives 52, which meets the goal of 50.
            case ACHIVMENT_TYPE.Distance: return GameData.statistics[0] / 1000;
            // For example, statistics[1] = 3600 gives 60, which meets the goal of 60.
            case ACHIVMENT_TYPE.PlayTime: return GameData.statistics[1] / 60;
            case ACHIVMENT_TYPE.UseGold: return GameData.statistics[4];
            // Two statistics are summed: 12 and 8 give 20, the goal.
            case ACHIVMENT_TYPE.UseItem: return GameData.statistics[2] + GameData.statistics[3];
            // This is the current gold balance, not a running total, so spending can lower it
            // again.
            case ACHIVMENT_TYPE.SaveGold: return GameData.goldAmounts;
            default: return progress[(int)type];
        }
    }

    /// <summary>
    /// Text appended to an unfinished achievement's name, e.g. " (35/200)".
    /// </summary>
    public static string getAchievementProgress(ACHIVMENT_TYPE type)
    {
        float goal = achievementsContents[(int)type].goal;
        // Progress 35 with goal 200 gives " (35/200)", and 250 is capped to " (200/200)". The int
        // cast truncates, so 9.7 SpeedUp minutes shows as 9.
        return " (" + (int)Mathf.Min(getProgress(type), goal) + "/" + goal + ")";
    }

    private static void add(ACHIVMENT_TYPE type, float value)
    {
        // Check runs after every increment, so the award happens on the very update that reaches
        // the goal.
        progress[(int)type] += value;
        check(type);
    }

    private static void check(ACHIVMENT_TYPE type)
    {
        int i = (int)type;
        // The achievements flag stops a second award once a goal is passed, so the bonus is paid
        // only once.
        if (!GameData.achivements[i] && getProgress(type) >= achievementsContents[i].goal)
        {
            GameData.obtainAchievement(i);
            // The bonus is added to the saved gold before saveData runs, so both the flag and the
            // new balance are written together.
            GameData.saveGoldAmounts(GameData.goldAmounts + achievementsContents[i].bonus);
            GameData.saveData();
            // The store's coin label, when the store is open.
            UIStore store = Object.FindObjectOfType<UIStore>();
            if (store != null)
                store.updateCoins();
        }
    }

    public static void onBuyCar(int carType) { add(ACHIVMENT_TYPE.BuyCar, 1); }
    public static void onCollideRoadBlock() { add(ACHIVMENT_TYPE.CollideRoadBlock, 1); }
    public static void onCollideSide() { add(ACHIVMENT_TYPE.CollideSide, 1); }
    /// <summary>
    /// The distance itself is read from GameData.statistics in getProgress, so deltaDistance is not
    /// used here.
    /// </summary>
    public static void onDistanceUpdate(float deltaDistance) { check(ACHIVMENT_TYPE.Distance); }
    public static void onEnterAccelerateRoad() { add(ACHIVMENT_TYPE.AccelerateRoad, 1); }
    public static void onEnterDecelerateRoad() { add(ACHIVMENT_TYPE.DecelerateRoad, 1); }
    public static void onExitTunnel() { add(ACHIVMENT_TYPE.ExitTunnel, 1); }
    /// <summary>
    /// Game over counts towards FirstRace, whose goal is 1, so the first finished race earns it.
    /// </summary>
    public static void onGameOver() { add(ACHIVMENT_TYPE.FirstRace, 1); }
    public static void onGameStart() { add(ACHIVMENT_TYPE.GameStart, 1); }
    public static void onGetGoldUpdate() { add(ACHIVMENT_TYPE.GetGold, 1); }
    public static void onGoldMagnet() { add(ACHIVMENT_TYPE.GoldMagnet, 1); }
    public static void onHideEnter() { add(ACHIVMENT_TYPE.HideEnter, 1); }
    public static void onHideExit() { }
    public static void onPassCar() { add(ACHIVMENT_TYPE.PassCar, 1); }
    /// <summary>
    /// Play time is read from GameData.statistics, so deltaTime is not used here.
    /// </summary>
    public static void onPlayTimeUpdate(float deltaTime) { check(ACHIVMENT_TYPE.PlayTime); }
    public static void onRecoverEnter() { add(ACHIVMENT_TYPE.RecoverEnter, 1); }
    public static void onRecoverLife() { add(ACHIVMENT_TYPE.RecoverLife, 1); }
    public static void onSaveGoldUpdate() { check(ACHIVMENT_TYPE.SaveGold); }

    // The best score of the run.
    public static void onScoreUpdate(float currentScore)
    {
        // Keeps the maximum, so a score of 480 followed by 300 keeps 480.
        progress[(int)ACHIVMENT_TYPE.Score] = Mathf.Max(progress[(int)ACHIVMENT_TYPE.Score], currentScore);
        check(ACHIVMENT_TYPE.Score);
    }

    public static void onSlowDownUpdate() { }
    // Counted in minutes.
    public static void onSpeedUpUpdate(float deltaTime) { add(ACHIVMENT_TYPE.SpeedUp, deltaTime / 60); }
    public static void onSwitchCar() { add(ACHIVMENT_TYPE.SwitchCar, 1); }
    /// <summary>
    /// The spent gold is read from statistics[4], so count is not used here.
    /// </summary>
    public static void onUseGold(int count) { check(ACHIVMENT_TYPE.UseGold); }
    /// <summary>
    /// Item use is read from statistics[2] and statistics[3], so itemType is not used here.
    /// </summary>
    public static void onUseItem(GameProp.Type itemType) { check(ACHIVMENT_TYPE.UseItem); }
}
