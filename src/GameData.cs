/*
 * Keeps every saved value of the game in static fields and mirrors each one to a PlayerPrefs key,
 * with booleans stored as 1 or 0. init fills the fields from storage, falling back to per-key
 * defaults, and then forces car 0 and map 0 unlocked. clearData wipes storage, keeps the four
 * option settings, and re-runs init. Gameplay code changes the static arrays directly, for example
 * through insertScore or setStatistics, and writes them later with the save methods; saveAllData
 * writes the progress data in one pass. The high-score table is a descending list of ten slots,
 * with a parallel array recording which car set each score.
 */
using UnityEngine;
using PreviewLabs;

/// <summary>
/// Static store of the player's save data. Each value has a PlayerPrefs key and a default. The
/// read methods overwrite the static fields. The set methods write keys but do not flush; flushing
/// happens only in saveData, saveAllData, clearData, resetOptions and the two setFirst... methods.
/// </summary>
public class GameData
{
	#region 游戏存档数据
	
	public static float Momenttime;

	public static int CameraMode;

	// 是否为第一次进入游戏
	public static bool isFirstStartGame = false;
	/// <summary>
	/// Read with default 1, so storage without this key counts as a first start.
	/// </summary>
	public const string FIRST_START_GAME = "first_in_game";
	public const int FIRST_START_GAME_DEFAULT_VALUE = 1;


	// 分数 - 10
	public static int[] scores = new int[SCENE_SCORE_COUNT];
	/// <summary>
	/// Slot i of scores is stored under score_i and the car that set it under score_car_i; slot 0
	/// holds the best score.
	/// </summary>
	public const string SCENE_SCORE_NAME = "score_";
	public const int SCENE_SCORE_DEFUALT_VALUE = 0;
	// 分数车记录
	public static int[] carsScore = new int[SCENE_SCORE_COUNT];
	public const string SCENE_SCORE_CAR_NAME = "score_car_";
	public const int SCENE_SCORE_CAR_DEFUALT_VALUE = 0;
	public const int SCENE_SCORE_COUNT = 10;

	// 金币数量
	public static int goldAmounts = 0;
	/// <summary>
	/// readGoldAmounts falls back to 500 rather than this value when the key is missing.
	/// </summary>
	public const string GOLD_AMOUNTS_NAME = "gold_amounts";
	public const int GOLD_AMOUNTS_DEFAULT_VALUE = 0;

	// 是否有声音
	public static bool isSounding = true; // 默认背景有声音
	/// <summary>
	/// Each boolean setting is read back as value == 1, so any stored number other than 1 reads as
	/// false.
	/// </summary>
	public const string SOUND_NAME = "game_sound";
	public const int SOUND_DEFAULT_VALUE = 1;
	// 是否有音乐
	public static bool isMusicing = true; // 默认背景有音乐
	public const string MUSIC_NAME = "game_music";
	public const int MUSIC_DEFAULT_VALUE = 1;
	// 游戏操作 - （true: 新手默认模式）（false: 高手模式）
	public static bool isControlNovice = true;
	public const string CONTROL_NAME = "game_control";
	public const int CONTROL_DEFAULT_VALUE = 1;
	// 游戏左右手模式 - （true: 右手模式）（false: 左手模式）
	public static bool isRightHand = true;
	public const string HAND_NAME = "game_hand";
	public const int HAND_DEFAULT_VALUE = 1;
	// 道具 - 金雷达，磁力铁，绿色增命菌
	public static int[] ownedItems = new int[ITEM_TYPE_COUNT];
	public const string ITEM_NAME = "item_";
	public const int ITEM_DEFAULT_VALUE = 0;
	/// <summary>
	/// Four slots, matching GameProp's four prop types, which GameProp.init copies index for index.
	/// </summary>
	public const int ITEM_TYPE_COUNT = 4;   // 道具数量
	// 当前使用的汽车模型
	public static int currentCar = 0;
	public const string CURRENT_CAR_NAME = "current_car";
	public const int CURRENT_CAR_DEFAULT_VALUE = 0;
	// 当前使用的地图
	public static int currentMap = 0;
	// 汽车锁定 - （false: 代表未锁定,可用）（true: 锁定不可用）
	public static bool[] carLocks = new bool[CAR_COUNT];
	public const string CAR_LOCK_NAME = "car_lock_";
	/// <summary>
	/// True in carLocks means locked, so with default 1 every car except car 0, which init unlocks,
	/// starts locked.
	/// </summary>
	public const int CAR_LOCK_DEFAULT_VALUE = 1;
	/// <summary>
	/// The length is taken from X_Global.Instance.MapNum once, when GameData's statics initialize.
	/// readMapLocks and saveMapLocks read MapNum again for their loop bound, so both rely on it
	/// matching this length.
	/// </summary>
	public static bool[] mapLocks = new bool[X_Global.Instance.MapNum];
	public const int CAR_COUNT = 7;    // 汽车数量
	// 游戏总统计数据 - 
	public static float[] statistics = new float[STATISTICS_TYPE_COUNT]; // STATISTICS_TYPE_COUNT种统计数据
	/// <summary>
	/// Statistics live in floats but are stored as ints, so fractions are dropped on save, e.g.
	/// 12.7 is written as 12.
	/// </summary>
	public const string STATISTICS_NAME = "statistics_";
	public const int STATISTICS_DEFAULT_VALUE = 0;
	/// <summary>
	/// Returned by readStatistics(index) when index is at or above STATISTICS_TYPE_COUNT.
	/// </summary>
	public const int STATISTICS_NULL_VALUE = -1;
	// 游戏成就数据
	public static bool[] achivements = new bool[ACHIVEMENT_TYPE_COUNT]; // ACHIVEMENT_TYPE_COUNT种成就
	public const string ACHIVEMENT_NAME = "achivments_";
	public const int ACHIVEMENT_DEFAULT_VALUE = 0;
	public const bool ACHIVEMENT_NULL_VALUE = false;
	// 统计类型 - 5
	public const int STATISTICS_TYPE_COUNT = 5;
	// 成就类型 - 40
	public const int ACHIVEMENT_TYPE_COUNT = 40;
	// 版本号
	public static int version;
	public const string VERSION_NAME = "version";
	public static bool isFirstShowFog = true;
	public const string FIRST_SHOW_FOG = "first_show_fog";
	public const int FIRST_SHOW_FOG_DEFAULT_VALUE = 1;

	/// <summary>
	/// saveAllData writes this number and readVersion uses it as the default, so storage with no
	/// version key reads as the current version.
	/// </summary>
	public const int CURRENT_VERSION = 4;

	// 清空本地保存的所有数据
	public static void clearData()
	{
		// Everything goes first, including options; the next four calls rewrite sound, music,
		// control and hand from the current fields so those settings survive the wipe.
		PlayerPrefs.DeleteAll();

		// 不能每次清空
		saveMusic(isMusicing);
		saveSound(isSounding);
		saveControl(isControlNovice);
		saveHand(isRightHand);

		isFirstStartGame = true;
		PlayerPrefs.SetInt(FIRST_START_GAME, 1);  // 将是否为第一次进入游戏设置为真
		// Flushed before the init call below so the reload reads the wiped state; init then sets
		// every other field back to its default, e.g. gold to 500.
		PlayerPrefs.Flush();
		// 重新加载数据
		init();
	}

	public static int getTopScore()
	{
		// Slot 0 is the highest because insertScore and replaceScore keep the table in descending
		// order.
		return scores[0];
	}

	// 初始化数据
	public static void init()
	{
		readMomenttime();
		readCameraMode();
		readVersion();

		readStatistics();
		readAchivement();
		readScores();
		readMusic();
		readSound();
		readControl();
		readHand();
		readFirstInGame();
		readGoldAmounts();
		readOwnedItems();
		readCurrentCar();
		readCurrentMap();
		readCarLocks();
		readMapLocks();
		readFirsShowFog();

		// Car 0 and map 0 are unlocked on every init because their lock keys default to locked.
		unlockCar(0);
		unlockmap(0);
	}
	/// <summary>
	/// Scans upward from the bottom slot, shifting each smaller score and its car down one place
	/// until it finds a score at least as large, then puts the new score below that one with
	/// currentCar. E.g. [50, 40, 30, 0, …] with 35: the zeros and the 30 move down, 40 stops the
	/// scan at i = 1, and 35 lands in slot 2. Ties rank below the existing entry, and nothing is
	/// saved here.
	/// </summary>
	public static bool insertScore(int score)
	{
		int i = SCENE_SCORE_COUNT - 1;
		for (; i >= 0; i--)
		{
			if (scores[i] >= score)
				break;
			// The bottom slot is not copied anywhere; it is overwritten and falls off the table.
			if (i != SCENE_SCORE_COUNT - 1)
			{
				scores[i + 1] = scores[i];
				carsScore[i + 1] = carsScore[i];
			}
		}
		// i stays at 9 only when the bottom score already equals or beats the new one, so no slot
		// was freed and false is returned.
		if (i < SCENE_SCORE_COUNT - 1)
		{
			scores[i + 1] = score;
			carsScore[i + 1] = currentCar;

			return true;
		}
		return false;
	}
	public static void obtainAchievement(int index)
	{
		achivements[index] = true;
		saveAchivement(index);
	}
	// 读取 成就
	public static bool[] readAchivement()
	{
		for (int i = 0; i < ACHIVEMENT_TYPE_COUNT; i++)
		{
			achivements[i] = PlayerPrefs.GetInt(ACHIVEMENT_NAME + i, ACHIVEMENT_DEFAULT_VALUE) == 1;
		}
		return achivements;
	}
	/// <summary>
	/// Indexes at or above ACHIVEMENT_TYPE_COUNT return false without reading storage.
	/// </summary>
	public static bool readAchivement(int index)
	{
		if (index < ACHIVEMENT_TYPE_COUNT)
		{
			return achivements[index] = PlayerPrefs.GetInt(ACHIVEMENT_NAME + index, ACHIVEMENT_DEFAULT_VALUE) == 1;
		}
		return false;
	}
	// 读取 汽车锁定与否
	public static bool[] readCarLocks()
	{
		for (int i = 0; i < CAR_COUNT; i++)
		{
			carLocks[i] = PlayerPrefs.GetInt(CAR_LOCK_NAME + i, CAR_LOCK_DEFAULT_VALUE) == 1;
		}
		return carLocks;
	}
	public static bool[] readMapLocks()
	{
		for (int i = 0; i < X_Global.Instance.MapNum; i++)
		{
			// Map lock keys are map_lock plus the index, with no underscore, and default to 1,
			// i.e. locked.
			mapLocks[i] = PlayerPrefs.GetInt("map_lock" + i, 1) == 1;
		}
		return mapLocks;
	}
	// 读取 游戏操作模式
	public static bool readControl()
	{
		return isControlNovice = PlayerPrefs.GetInt(CONTROL_NAME, CONTROL_DEFAULT_VALUE) == 1;
	}
	// 读取  当前游戏使用中的汽车
	public static int readCurrentCar()
	{
		return currentCar = PlayerPrefs.GetInt(CURRENT_CAR_NAME, CURRENT_CAR_DEFAULT_VALUE);
	}
	// 读取  当前游戏使用中的地图
	public static int readCurrentMap()
	{
		return currentMap = PlayerPrefs.GetInt("current_map", 0);
	}

	// 读取 是否第一次显示雾
	public static bool readFirsShowFog()
	{
		return isFirstShowFog = PlayerPrefs.GetInt(FIRST_SHOW_FOG, FIRST_SHOW_FOG_DEFAULT_VALUE) == 1;
	}
	public static bool readFirstInGame()
	{
		return isFirstStartGame = PlayerPrefs.GetInt(FIRST_START_GAME, FIRST_START_GAME_DEFAULT_VALUE) == 1;
	}
	public static int readGoldAmounts()
	{
		return goldAmounts = PlayerPrefs.GetInt(GOLD_AMOUNTS_NAME, 500);
	}
	public static float readMomenttime()
	{
		// Defaults to 720 when moment_time is missing; this value and camera_mode are written only
		// by saveMomenttime and saveCameramode, not by saveAllData.
		return Momenttime = PlayerPrefs.GetFloat("moment_time", 720f);
	}
	public static int readCameraMode()
	{
		return CameraMode = PlayerPrefs.GetInt("camera_mode", 1);
	}
	public static bool readHand()
	{
		return isRightHand = PlayerPrefs.GetInt(HAND_NAME, HAND_DEFAULT_VALUE) == 1;
	}

    public static bool readMusic()
    {
        return isMusicing = PlayerPrefs.GetInt(MUSIC_NAME, MUSIC_DEFAULT_VALUE) == 1;
    }
    // 读取 持有的道具数量
    public static int[] readOwnedItems()
	{
		for (int i = 0; i < ITEM_TYPE_COUNT; i++)
		{
			ownedItems[i] = PlayerPrefs.GetInt(ITEM_NAME + i, ITEM_DEFAULT_VALUE);
		}
		return ownedItems;
	}
	// 读取 成绩
	public static int[] readScores()
	{
		for (int i = 0; i < SCENE_SCORE_COUNT; i++)
		{
			scores[i] = PlayerPrefs.GetInt(SCENE_SCORE_NAME + i, SCENE_SCORE_DEFUALT_VALUE);
		}
		for (int i = 0; i < SCENE_SCORE_COUNT; i++)
		{
			carsScore[i] = PlayerPrefs.GetInt(SCENE_SCORE_CAR_NAME + i, SCENE_SCORE_CAR_DEFUALT_VALUE);
		}
		return scores;
	}
	public static bool readSound()
	{
		return isSounding = PlayerPrefs.GetInt(SOUND_NAME, SOUND_DEFAULT_VALUE) == 1;
	}
	// 读取 统计数据
	public static float[] readStatistics()
	{
		for (int i = 0; i < STATISTICS_TYPE_COUNT; i++)
		{
			// Read with GetInt to match saveStatistics, which writes the truncated int.
			statistics[i] = PlayerPrefs.GetInt(STATISTICS_NAME + i, STATISTICS_DEFAULT_VALUE);
		}
		return statistics;
	}

	public static float readStatistics(int index)
	{
		if (index < STATISTICS_TYPE_COUNT)
		{
			return statistics[index] = PlayerPrefs.GetInt(STATISTICS_NAME + index, STATISTICS_DEFAULT_VALUE);
		}
		return STATISTICS_NULL_VALUE;
	}

	// 读取 游戏版本号
	public static int readVersion()
	{
		return version = PlayerPrefs.GetInt(VERSION_NAME, CURRENT_VERSION);
	}

	/// <summary>
	/// Moves the entry equal to oldScore and set by currentCar up to newScore's place. The search
	/// runs up from slot 9; once it finds the entry, later steps shift smaller scores down into the
	/// freed slot until a score at least newScore stops them. E.g. [50, 40, 30, 20, …], oldScore 30
	/// at slot 2, newScore 45: 40 shifts into slot 2, 50 stops the scan, and 45 lands in slot 1.
	/// </summary>
	public static bool replaceScore(int newScore, int oldScore)
	{
		int i = 0;
		bool hasNewRecord = false;
		for (i = SCENE_SCORE_COUNT - 1; i >= 0; i--)
		{
			if (!hasNewRecord)
			{
				if (scores[9] > oldScore)
				{
					hasNewRecord = true;
					// When even the lowest stored score beats oldScore, no slot can hold oldScore,
					// so the search is skipped. Adding 1 cancels the loop's decrement, and the
					// insertion pass restarts at slot 9 as in insertScore.
					i += 1;
					continue;
				}
				if (scores[i] == oldScore && carsScore[i] == currentCar)
				{
					hasNewRecord = true;
				}
			}
			else
			{

				// From here on it behaves like insertScore, shifting entries down one slot.
				if (scores[i] >= newScore)
					break;
				if (i != SCENE_SCORE_COUNT - 1)
				{
					scores[i + 1] = scores[i];
					carsScore[i + 1] = carsScore[i];
				}
			}
		}
		if (i < SCENE_SCORE_COUNT - 1)
		{
			scores[i + 1] = newScore;
			carsScore[i + 1] = currentCar;

			return true;
		}
		return false;
	}

	public static void resetOptions()
	{
        // Writes the four option defaults and flushes, then reads them back so the static fields
        // match storage.
        PlayerPrefs.SetInt(SOUND_NAME, SOUND_DEFAULT_VALUE);    // 背景有声音
        PlayerPrefs.SetInt(MUSIC_NAME, MUSIC_DEFAULT_VALUE);    // 背景有有音乐
        PlayerPrefs.SetInt(CONTROL_NAME, CONTROL_DEFAULT_VALUE);   // 普通用户
        PlayerPrefs.SetInt(HAND_NAME, HAND_DEFAULT_VALUE);    // 右手模式
        PlayerPrefs.Flush();
        readMusic();
		readSound();
		readControl();
		readHand();

	}
	// 保存 游戏某项成就
	public static bool saveAchivement(int index)
	{
		if (index < ACHIVEMENT_TYPE_COUNT)
		{
			PlayerPrefs.SetInt(ACHIVEMENT_NAME + index, achivements[index] == false ? 0 : 1);
			return true;
		}
		return false;
	}
	public static bool saveAchivements()
	{
		for (int i = 0; i < ACHIVEMENT_TYPE_COUNT; i++)
		{
			PlayerPrefs.SetInt(ACHIVEMENT_NAME + i, achivements[i] == false ? 0 : 1);
		}
		return true;
	}
	// 保存 游戏所有数据
	public static void saveAllData()
	{
        
        // Writes progress data only; the option flags, moment time, camera mode and the
        // first-start and fog flags are written by their own setters.
        saveVersion(CURRENT_VERSION);
		saveStatistics();
		saveAchivements();
		saveScores();
		saveGoldAmounts(goldAmounts);

        saveOwnedItems(ownedItems);

		saveCurrentCar(currentCar);

		saveCurrentMap(currentMap);

		saveCarLocks();

		saveMapLocks();

        PlayerPrefs.Flush();
    }
	// 保存 汽车锁定情况
	public static void saveCarLocks()
	{
		for (int i = 0; i < CAR_COUNT; i++)
		{
			PlayerPrefs.SetInt(CAR_LOCK_NAME + i, carLocks[i] == false ? 0 : 1);
		}
	}
	public static void saveMapLocks()
	{
		for (int i = 0; i < X_Global.Instance.MapNum; i++)
		{
			PlayerPrefs.SetInt("map_lock" + i, mapLocks[i] == false ? 0 : 1);
		}
	}
	// 保存 游戏操作
	public static bool saveControl(bool newControl)
	{
		isControlNovice = newControl;
		PlayerPrefs.SetInt(CONTROL_NAME, isControlNovice == false ? 0 : 1);
		return isControlNovice;
	}
	// 保存 当前使用车型
	public static int saveCurrentCar(int newCar)
	{
		
		currentCar = newCar;
		PlayerPrefs.SetInt(CURRENT_CAR_NAME, currentCar);
		return currentCar;
	}
	// 保存 当前使用地图
	public static int saveCurrentMap(int newMap)
	{
		currentMap = newMap;
		PlayerPrefs.SetInt("current_map", currentMap);
		return currentMap;
	}
	public static void saveData()
	{
		PlayerPrefs.Flush();
	}
	// 保存 金币数量
	public static int saveGoldAmounts(int newAmounts)
	{
		goldAmounts = newAmounts;
		PlayerPrefs.SetInt(GOLD_AMOUNTS_NAME, goldAmounts);
		return goldAmounts;
	}
	public static float saveMomenttime(float time)
	{
		Momenttime = time;
		PlayerPrefs.SetFloat("moment_time", time);
		return Momenttime;
	}
	public static int saveCameramode(int mode)
	{
		CameraMode = mode;
		PlayerPrefs.SetInt("camera_mode", mode);
		return CameraMode;
	}
	// 保存 游戏模式手
	public static bool saveHand(bool newHand)
	{
		isRightHand = newHand;
		PlayerPrefs.SetInt(HAND_NAME, isRightHand == false ? 0 : 1);
		return isRightHand;
	}
    // 保存 背景音乐开启
    public static bool saveMusic(bool newMusic)
    {
        isMusicing = newMusic;
        PlayerPrefs.SetInt(MUSIC_NAME, isMusicing == false ? 0 : 1);
        return isMusicing;
    }
    // 保存 持有的道具数量
    public static int[] saveOwnedItems(int[] newItems)
	{
		// Keeps the caller's array itself, so later edits to it change ownedItems; it needs at
		// least ITEM_TYPE_COUNT elements.
		ownedItems = newItems;
		for (int i = 0; i < ITEM_TYPE_COUNT; i++)
		{
			PlayerPrefs.SetInt(ITEM_NAME + i, ownedItems[i]);
		}
		return ownedItems;
	}
	public static void saveScores()
	{
		for (int i = 0; i < SCENE_SCORE_COUNT; i++)
		{
			PlayerPrefs.SetInt(SCENE_SCORE_NAME + i, scores[i]);
		}
		for (int i = 0; i < SCENE_SCORE_COUNT; i++)
		{
			PlayerPrefs.SetInt(SCENE_SCORE_CAR_NAME + i, carsScore[i]);
		}
	}
	// 保存 声音开启
	public static bool saveSound(bool newSound)
	{
		isSounding = newSound;
		PlayerPrefs.SetInt(SOUND_NAME, isSounding == false ? 0 : 1);
		return isSounding;
	}
	// 保存 统计数据矩阵
	public static bool saveStatistics()
	{
		for (int i = 0; i < STATISTICS_TYPE_COUNT; i++)
		{
			PlayerPrefs.SetInt(STATISTICS_NAME + i, (int)statistics[i]);
		}
		return true;
	}
	public static bool saveStatistics(int index)
	{
		PlayerPrefs.SetInt(STATISTICS_NAME + index, (int)statistics[index]);
		return true;
	}
	// 保存 当前游戏的版本号
	public static void saveVersion(int newVersion)
	{
		version = newVersion;
		PlayerPrefs.SetInt(VERSION_NAME, version);
	}

	// 设置 不再是第一次显示雾
	public static void setFirsShowFogToFalse()
	{
		isFirstShowFog = false;
		PlayerPrefs.SetInt(FIRST_SHOW_FOG, 0);
		PlayerPrefs.Flush();
	}

	public static void setFirstInGameToFalse()
	{
		isFirstStartGame = false;
		PlayerPrefs.SetInt(FIRST_START_GAME, 0); // 将是否为第一次进入游戏设置为假
		PlayerPrefs.Flush();
	}

	public static void setStatistics(int index, float newStatistics)
	{
		// Keeps the float in memory but writes it truncated to int, e.g. 3.9 is saved as 3.
		statistics[index] = newStatistics;
		saveStatistics(index);
	}
	public static void unlockCar(int index)
	{
		// Sets the lock to false and writes 0; init calls it for car 0 on every start.
		carLocks[index] = false;
		PlayerPrefs.SetInt(CAR_LOCK_NAME + index, carLocks[index] == false ? 0 : 1);
	}
	public static void unlockmap(int index)
	{
		mapLocks[index] = false;
		PlayerPrefs.SetInt("map_lock" + index, mapLocks[index] == false ? 0 : 1);
	}
	#endregion
}
