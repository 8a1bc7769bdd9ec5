/*
 * Holds the game's saved state in static fields and copies it to and from the PlayerPrefs
 * key-value store. Each field has a key constant. Every read passes the field's current value as
 * the default, so a missing key leaves the initializer value in place. Arrays take one key per
 * element. init runs readAllData at most once, saveAllData writes every key and then flushes, and
 * resetData clears mission progress and endless records before saving. All three bulk methods do
 * nothing while GameController.isSaveData is false, so the fields keep their initializers or
 * in-memory values.
 */
using PreviewLabs;

public class GameData
{
	private const string CURRENT_MISSION = "current_mission";
	public static int currentMission;
	
	private const string UNLOCKED_MISSION_NAME = "unlocked_mission";
	public static int unlockedMission;
	
	private const string MISSION_STAR_NAME = "mission_star_";
	/// <summary>
	/// One int per mission, stored under "mission_star_0" to "mission_star_79". Changing the array
	/// length changes how many keys are read and written.
	/// </summary>
	public static int[] missionStarList = new int[80];
	
	private const string HAS_FIRST_ENTER_GAME_NAME = "has_first_enter_game";
	public static bool hasFirstEnterGame;
	
	private const string MONEY_NAME = "money";
	/// <summary>
	/// Starts at 0 unless Platform.readCoins or PlayerPrefs supplies a value; see readMoney for
	/// which one wins.
	/// </summary>
	public static int money = 0;
	
	private const string HEALTH_BAGS_NAME = "health_bags";
	/// <summary>
	/// This initializer is what a first run gets, because readHealthBags passes it as the
	/// PlayerPrefs default. The grenade and landmine counts below work the same way.
	/// </summary>
	public static int healthBags = 1;
	
	private const string HAND_GRENADES_NAME = "hand_grenades";
	public static int handGrenades = 1;
	
	/// <summary>
	/// Existing saves are stored under this exact key text, so changing the string drops the stored
	/// count back to the default of 1.
	/// </summary>
	private const string LANDMINES_NAME = "landmins";
	public static int landmines = 1;
	
	
	private const string GUNNER_SENSITIVITY_NAME = "gunner_sensitivity";
	/// <summary>
	/// The default is 50 out of MAX_SENSITIVITY 100. readGunnerSensitivity lowers this default to 1
	/// on LOW-quality screens before it reads the saved value.
	/// </summary>
	public static int gunnerSensitivity = 50;
	public const int MAX_SENSITIVITY = 100;
	
	private const string IS_HIGHWAY_BUTTON_CTRL_NAME = "is_highway_button_ctrl";
	public static bool isHighwayButtonCtrl = true;
	
	private const string CURRENT_CAR_TYPE_NAME = "current_car_type";
	public static int currentCarType;
	
	private const string CAR_LEVEL_NAME = "car_level_";
	/// <summary>
	/// Stored as 18 separate keys of the form "car_level_i_j"; for example row 2, column 1 is
	/// "car_level_2_1".
	/// </summary>
	public static int[,] carLevelList = new int[6, 3];
	
	
	private const string CURRENT_GUN_TYPE_NAME = "current_gun_type";
	public static int currentGunType;
	
	private const string GUN_LEVEL_NAME = "gun_level_";
	/// <summary>
	/// Stored as 6 x 8 = 48 keys, "gun_level_0_0" to "gun_level_5_7". The rocket table below uses
	/// the same layout.
	/// </summary>
	public static int[,] gunLevelList = new int[6, 8];
	
	private const string CURRENT_ROCKET_TYPE_NAME = "current_rocket_type";
	public static int currentRocketType;
	
	private const string ROCKET_LEVEL_NAME = "rocket_level_";
	public static int[,] rocketLevelList = new int[6, 8];
	
	
	private const string HAS_MISSION_FREE_LOTTERY = "has_mission_free_lottery_";
	public static bool[] hasMissionFreeLotteryList = new bool[80];
	
	
	private const string BOUGHT_CAR_NAME = "bought_car_";
	/// <summary>
	/// Element 0 starts true, so with nothing saved the first car counts as bought and the other
	/// four do not. The gun list below starts the same way.
	/// </summary>
	public static bool[] boughtCarList = new bool[]{true, false, false, false, false};
	
	private const string BOUGHT_GUN_NAME = "bought_gun_";
	public static bool[] boughtGunList= new bool[]{true, false, false, false, false};

	private const string BOUGHT_ROCKET_NAME = "bought_rocket_";
	/// <summary>
	/// All five entries start false, so unlike cars and guns, no rocket counts as bought until a
	/// saved value says so.
	/// </summary>
	public static bool[] boughtRocketList = new bool[5];
	
	
	private const string IS_MUSIC_ON_NAME = "is_music_on";
	public static bool isMusicOn = true;
	
	private const string IS_SOUND_ON_NAME = "is_sound_on";
	public static bool isSoundOn = true;
	
	private const string MUSIC_VOLUM_NAME = "music_volum";
	public static int musicVolum = 50;
	
	private const string SOUND_VOLUM_NAME = "sound_volum";
	public static int soundVolum = 50;
	public const int MAX_VOLUM = 100;

	
	private const string TUTORIAL_COMPLETE_NAME = "tutorial_complete_";
	/// <summary>
	/// 45 flags, keyed "tutorial_complete_0" to "tutorial_complete_44".
	/// </summary>
	public static bool[] tutorialCompleteList = new bool[45];
	
	private const string ENDLESS_H_MAX_DISTANCE_NAME = "endless_h_max_distance";
	public static int endless_H_max_distance;
	
	private const string ENDLESS_G_MAX_WAVES_NAME = "endless_g_max_waves";
	public static int endless_G_max_waves;

	private const string HAS_LIMITED_TIME_OFFER_SHOWED_LIST_NAME ="has_limited_time_offer_showed_";
	/// <summary>
	/// Even this single flag is stored with an index suffix, under
	/// "has_limited_time_offer_showed_0".
	/// </summary>
	public static bool[] hasLimitedTimeOfferShowedList= new bool[1];
	
	private const string CURRENT_LIMITED_TIME_OFFER_BOUGHT_LIST_NAME = "current_limited_time_offer_bought_";
	public static bool[] currentLimitedTimeOfferBoughtList = new bool[3];
	
	private const string REMAIN_ROTATE_TABLE_COUNT_NAME = "remain_rotate_table_count";
	public static int remainRotateTableCount = 1;
	
	private const string HAS_UNLOCK_FINAL_MISSION = "has_unlock_final_mission";
	public static bool hasUnlockFinalMission;

	private const string HAS_PASS_HIGHWAY_TUTORIAL = "has_pass_highway_tutorial";
	public static bool hasPassHighwayTutorial;

	private const string HAS_MISSION_RATE_LIST_NAME = "has_mission_rate_";
	public static bool[] hasMissionRateList = new bool[5];

	/// <summary>
	/// Set by init before reading, so later init calls return at once. readAllData is public and
	/// can still be called directly to read again.
	/// </summary>
	private static bool isInit;
	
	public static void init()
	{
		if(isInit)
		{
			return;
		}
		
		isInit = true;
		
		readAllData();	
	}
	
	public static void readAllData()
	{
		// When saving is switched off, no key is read and every field keeps its initializer or
		// current value.
		if(!GameController.isSaveData)
			return;
		
		readHasFirstEnterGame();
		readCurrentMission();
		readMoney();
		
		readHealthBags();
		readHandGrenades();
		readLandmines();
		
		readGunnerSensitivity();
		readIsHighwayButtonCtrl();
		
		readCurrentCarType();
		readCarLevelList();
		readCurrentGunType();
		readGunLevelList();
		readCurrentRocketType();
		readRocketLevelList();
		
		readUnlockedMission();
		readMissionStarList();
		
		readHasMissionFreeLotteryList();
		
		readBoughtCarList();
		readBoughtGunList();
		readBoughtRocketList();
		
		readIsMusicOn();
		readIsSoundOn();
		readMusicVolum();
		readSoundVolum();
		
		readTutorialCompleteList();
		
		read_endless_H_max_distance();
		read_endless_G_max_waves();
	
		readHasLimitedTimeOfferShowedList();
		readCurrentLimitedTimeOfferBoughtList();
		readRemainRotateTableCount();
		
		readHasUnlockFinalMission();
		readHasPassHighwayTutorial();
		
		readHasMissionRateList();
		
		// This step uses both unlockedMission and hasUnlockFinalMission, so it must stay below
		// both reads. With the flag set, a stored 69 becomes 70 in memory only. It reaches storage
		// on the next saveAllData.
		if(hasUnlockFinalMission && unlockedMission == 69)
		{
			unlockedMission = 70;
		}
	}
	
	public static void saveAllData()
	{
		if(!GameController.isSaveData)
			return;
		
		saveHasFirstEnterGame();
		saveCurrentMission();
		saveMoney();
		
		saveHealthBags();
		saveHandGrenades();
		saveLandmines();
		
		saveGunnerSensitivity();
		saveIsHighwayButtonCtrl();
		
		saveCurrentCarType();
		saveCarLevelList();
		saveCurrentGunType();
		saveGunLevelList();
		saveCurrentRocketType();
		saveRocketLevelList();
		
		saveUnlockedMission();
		saveMissionStarList();
		
		saveHasMissionFreeLotteryList();
		
		saveBoughtCarList();
		saveBoughtGunList();
		saveBoughtRocketList();
		
		saveIsMusicOn();
		saveIsSoundOn();
		saveMusicVolum();
		saveSoundVolum();
		
		saveTutorialCompleteList();
		
		save_endless_H_max_distance();
		save_endless_G_max_waves();
		
		saveHasLimitedTimeOfferShowedList();
		saveCurrentLimitedTimeOfferBoughtList();
		saveRemainRotateTableCount();
		
		saveHasUnlockFinalMission();
		saveHasPassHighwayTutorial();
		
		saveHasMissionRateList();
		
		// Commits all the values set above in one step at the end of the save.
		PlayerPrefs.Flush();
	}
	
	public static void resetData()
	{
		if(!GameController.isSaveData)
			return;
		
		// Only mission progress, current mission and the endless records are cleared. Money,
		// items, purchases, levels, settings and tutorial flags keep their current values.
		unlockedMission = 0;
		for(int i = 0; i < missionStarList.Length; i++)
		{
			missionStarList[i] = 0;
		}
		currentMission = 0;
		
		endless_G_max_waves = 0;
		endless_H_max_distance = 0;
		
		// Writes every field, not only the ones cleared above, so any unsaved in-memory changes
		// are stored as well.
		saveAllData();
	}
	
	private static bool util_readBool(string name, bool defaultValue)
	{
		// Booleans are stored as ints. Only a stored 1 reads as true and any other int reads as
		// false. The default is turned into 1 or 0, so a missing key returns defaultValue.
		return PlayerPrefs.GetInt(name, defaultValue ? 1 : 0) == 1 ? true : false;
	}
	
	private static void util_saveBool(string name, bool v)
	{
		PlayerPrefs.SetInt(name, v ? 1 : 0);
	}
	
	private static void util_read2DIntArray(int[,] list, string name)
	{
		for(int i = 0; i < list.GetLength(0); i++)
		{
			for(int j = 0; j < list.GetLength(1); j++)
			{
				// The key joins the name, row and column, e.g. "gun_level_" with i = 3 and j = 7
				// gives "gun_level_3_7". The element's current value is the fallback.
				list[i, j] = PlayerPrefs.GetInt(name + i + "_" + j, list[i, j]);
			}
		}
	}
	
	private static void util_save2DIntArray(int[,] list, string name)
	{
		for(int i = 0; i < list.GetLength(0); i++)
		{
			for(int j = 0; j < list.GetLength(1); j++)
			{
				PlayerPrefs.SetInt(name + i + "_" + j,  list[i, j]);
			}
		}
	}
	
	private static void util_readIntArray(int[] list, string name)
	{
		for(int i = 0; i < list.GetLength(0); i++)
		{
			// The key is the name plus the index, e.g. "mission_star_12". The bool arrays below
			// use the same keys through util_readBool.
			list[i] = PlayerPrefs.GetInt(name + i, list[i]);
		}
	}
	
	private static void util_saveIntArray(int[] list, string name)
	{
		for(int i = 0; i < list.GetLength(0); i++)
		{
			PlayerPrefs.SetInt(name + i,  list[i]);
		}
	}
	
	private static void util_readBoolArray(bool[] list, string name)
	{
		for (int i = 0; i < list.GetLength(0); i++)
		{
			list[i] = util_readBool(name + i, list[i]);
		}
	}
	
	private static void util_saveBoolArray(bool[] list, string name)
	{
		for (int i = 0; i < list.GetLength(0); i++)
		{
			util_saveBool(name + i, list[i]);
		}
	}
	
	private static void readCurrentMission()
	{
		// Like every scalar read in this class, the field's current value is the fallback when no
		// key is stored.
		currentMission = PlayerPrefs.GetInt(CURRENT_MISSION, currentMission);
	}
	
	private static void saveCurrentMission()
	{
		PlayerPrefs.SetInt(CURRENT_MISSION, currentMission);
	}
	
	private static void readUnlockedMission()
	{
		unlockedMission = PlayerPrefs.GetInt(UNLOCKED_MISSION_NAME, unlockedMission);
	}

	private static void saveUnlockedMission()
	{
		PlayerPrefs.SetInt(UNLOCKED_MISSION_NAME, unlockedMission);
	}

	private static void readMissionStarList()
	{
		util_readIntArray(missionStarList, MISSION_STAR_NAME);
	}
	
	private static void saveMissionStarList()
	{
		util_saveIntArray(missionStarList, MISSION_STAR_NAME);
	}
	
	private static void readHasFirstEnterGame()
	{
		hasFirstEnterGame = util_readBool(HAS_FIRST_ENTER_GAME_NAME, hasFirstEnterGame);
	}
	
	private static void saveHasFirstEnterGame()
	{
		util_saveBool(HAS_FIRST_ENTER_GAME_NAME, hasFirstEnterGame);
	}

	private static void readMoney()
	{
		// Platform coins win whenever they are positive. A result of 0 or below falls back to
		// PlayerPrefs; for example, readCoins 0 with a stored 300 gives 300.
		int v = Platform.readCoins();
		if(v > 0)
		{
			money = v;
		}
		else
		{
			money = PlayerPrefs.GetInt(MONEY_NAME, money);
		}
	}
	
	private static void saveMoney()
	{
		// PlayerPrefs is written only when Platform.saveCoins returns false. When it succeeds, the
		// MONEY_NAME key keeps its older value.
		if(!Platform.saveCoins(money))
		{
			PlayerPrefs.SetInt(MONEY_NAME, money);
		}
	}

	private static void readHealthBags()
	{
		healthBags = PlayerPrefs.GetInt(HEALTH_BAGS_NAME, healthBags);
	}

	private static void saveHealthBags()
	{
		PlayerPrefs.SetInt(HEALTH_BAGS_NAME, healthBags);
	}

	private static void readHandGrenades()
	{
		handGrenades = PlayerPrefs.GetInt(HAND_GRENADES_NAME, handGrenades);
	}
	
	private static void saveHandGrenades()
	{
		PlayerPrefs.SetInt(HAND_GRENADES_NAME, handGrenades);
	}

	private static void readLandmines()
	{
		landmines = PlayerPrefs.GetInt(LANDMINES_NAME, landmines);
	}
	
	private static void saveLandmines()
	{
		PlayerPrefs.SetInt(LANDMINES_NAME, landmines);
	}
	
	private static void readGunnerSensitivity()
	{
		// GameQuality works out its level from the screen size on first access. This only changes
		// the fallback, because a saved sensitivity still overrides it on the next line.
		if (GameQuality.qualityLevel == QualityLevel.LOW)
		{
			gunnerSensitivity = 1;
		}
		
		gunnerSensitivity = PlayerPrefs.GetInt(GUNNER_SENSITIVITY_NAME, gunnerSensitivity);
	}
	
	private static void saveGunnerSensitivity()
	{
		PlayerPrefs.SetInt(GUNNER_SENSITIVITY_NAME, gunnerSensitivity);
	}

	private static void readIsHighwayButtonCtrl()
	{
		isHighwayButtonCtrl = util_readBool(IS_HIGHWAY_BUTTON_CTRL_NAME, isHighwayButtonCtrl);
	}
	
	private static void saveIsHighwayButtonCtrl()
	{
		util_saveBool(IS_HIGHWAY_BUTTON_CTRL_NAME, isHighwayButtonCtrl);
	}
	
	private static void readCurrentCarType()
	{
		currentCarType = PlayerPrefs.GetInt(CURRENT_CAR_TYPE_NAME, currentCarType);
	}
	
	private static void saveCurrentCarType()
	{
		PlayerPrefs.SetInt(CURRENT_CAR_TYPE_NAME, currentCarType);
	}
	
	private static void readCarLevelList()
	{
		util_read2DIntArray(carLevelList, CAR_LEVEL_NAME);
	}
	
	private static void saveCarLevelList()
	{
		util_save2DIntArray(carLevelList, CAR_LEVEL_NAME);
	}
	
	private static void readCurrentGunType()
	{
		currentGunType = PlayerPrefs.GetInt(CURRENT_GUN_TYPE_NAME, currentGunType);
	}
	
	private static void saveCurrentGunType()
	{
		PlayerPrefs.SetInt(CURRENT_GUN_TYPE_NAME, currentGunType);
	}
	
	private static void readGunLevelList()
	{
		util_read2DIntArray(gunLevelList, GUN_LEVEL_NAME);
	}
	
	private static void saveGunLevelList()
	{
		util_save2DIntArray(gunLevelList, GUN_LEVEL_NAME);
	}
	
	private static void readCurrentRocketType()
	{
		currentRocketType = PlayerPrefs.GetInt(CURRENT_ROCKET_TYPE_NAME, currentRocketType);
	}
	
	private static void saveCurrentRocketType()
	{
		PlayerPrefs.SetInt(CURRENT_ROCKET_TYPE_NAME, currentRocketType);
	}
	
	private static void readRocketLevelList()
	{
		util_read2DIntArray(rocketLevelList, ROCKET_LEVEL_NAME);
	}
	
	private static void saveRocketLevelList()
	{
		util_save2DIntArray(rocketLevelList, ROCKET_LEVEL_NAME);
	}
	
	private static void readHasMissionFreeLotteryList()
	{
		util_readBoolArray(hasMissionFreeLotteryList, HAS_MISSION_FREE_LOTTERY);
	}
	
	private static void saveHasMissionFreeLotteryList()
	{
		util_saveBoolArray(hasMissionFreeLotteryList, HAS_MISSION_FREE_LOTTERY);
	}
	
	private static void readBoughtCarList()
	{
		util_readBoolArray(boughtCarList, BOUGHT_CAR_NAME);
	}
	
	private static void saveBoughtCarList()
	{
		util_saveBoolArray(boughtCarList, BOUGHT_CAR_NAME);
	}
	
	private static void readBoughtGunList()
	{
		util_readBoolArray(boughtGunList, BOUGHT_GUN_NAME);
	}
	
	private static void saveBoughtGunList()
	{
		util_saveBoolArray(boughtGunList, BOUGHT_GUN_NAME);
	}
	
	private static void readBoughtRocketList()
	{
		util_readBoolArray(boughtRocketList, BOUGHT_ROCKET_NAME);
	}
	
	private static void saveBoughtRocketList()
	{
		util_saveBoolArray(boughtRocketList, BOUGHT_ROCKET_NAME);
	}
	
	private static void readIsMusicOn()
	{
		isMusicOn = util_readBool(IS_MUSIC_ON_NAME, isMusicOn);
	}
	
	private static void saveIsMusicOn()
	{
		util_saveBool(IS_MUSIC_ON_NAME, isMusicOn);
	}

	private static void readIsSoundOn()
	{
		isSoundOn = util_readBool(IS_SOUND_ON_NAME, isSoundOn);
	}

	private static void saveIsSoundOn()
	{
		util_saveBool(IS_SOUND_ON_NAME, isSoundOn);
	}

	private static void readMusicVolum()
	{
		musicVolum = PlayerPrefs.GetInt(MUSIC_VOLUM_NAME, musicVolum);
	}

	private static void saveMusicVolum()
	{
		PlayerPrefs.SetInt(MUSIC_VOLUM_NAME, musicVolum);
	}

	private static void readSoundVolum()
	{
		soundVolum = PlayerPrefs.GetInt(SOUND_VOLUM_NAME, soundVolum);
	}

	private static void saveSoundVolum()
	{
		PlayerPrefs.SetInt(SOUND_VOLUM_NAME, soundVolum);
	}

	private static void readTutorialCompleteList()
	{
		util_readBoolArray(tutorialCompleteList, TUTORIAL_COMPLETE_NAME);
	}
	
	private static void saveTutorialCompleteList()
	{
		util_saveBoolArray(tutorialCompleteList, TUTORIAL_COMPLETE_NAME);
	}
	
	public static float getNormalizeMusicVolum()
	{
		// Maps 0..MAX_VOLUM to 0..1: 50 gives 0.5, values above 100 give 1 and negative values
		// give 0. The float cast is needed because integer division would turn 50/100 into 0.
		return UnityEngine.Mathf.Clamp01(musicVolum / (float)MAX_VOLUM);
	}
	
	public static float getNormalizeSoundVolum()
	{
		return UnityEngine.Mathf.Clamp01(soundVolum / (float)MAX_VOLUM);
	}
	
	public static float getNormalizeGunnerSensitivity()
	{
		// Uses the same mapping against MAX_SENSITIVITY, so the LOW-quality default of 1 gives
		// 0.01.
		return UnityEngine.Mathf.Clamp01(gunnerSensitivity / (float)MAX_SENSITIVITY);
	}

	private static void read_endless_H_max_distance()
	{
		endless_H_max_distance = PlayerPrefs.GetInt(ENDLESS_H_MAX_DISTANCE_NAME, endless_H_max_distance);
	}
	
	private static void save_endless_H_max_distance()
	{
		PlayerPrefs.SetInt(ENDLESS_H_MAX_DISTANCE_NAME, endless_H_max_distance);
	}
	
	private static void read_endless_G_max_waves()
	{
		endless_G_max_waves = PlayerPrefs.GetInt(ENDLESS_G_MAX_WAVES_NAME, endless_G_max_waves);
	}
	
	private static void save_endless_G_max_waves()
	{
		PlayerPrefs.SetInt(ENDLESS_G_MAX_WAVES_NAME, endless_G_max_waves);
	}
	
	private static void readHasLimitedTimeOfferShowedList()
	{
		util_readBoolArray(hasLimitedTimeOfferShowedList, HAS_LIMITED_TIME_OFFER_SHOWED_LIST_NAME);
	}
	
	private static void saveHasLimitedTimeOfferShowedList()
	{
		util_saveBoolArray(hasLimitedTimeOfferShowedList, HAS_LIMITED_TIME_OFFER_SHOWED_LIST_NAME);
	}
	
	private static void readCurrentLimitedTimeOfferBoughtList()
	{
		util_readBoolArray(currentLimitedTimeOfferBoughtList, CURRENT_LIMITED_TIME_OFFER_BOUGHT_LIST_NAME);
	}
	
	private static void saveCurrentLimitedTimeOfferBoughtList()
	{
		util_saveBoolArray(currentLimitedTimeOfferBoughtList, CURRENT_LIMITED_TIME_OFFER_BOUGHT_LIST_NAME);
	}
	
	private static void readRemainRotateTableCount()
	{
		// The default of 1 applies only when no count has been saved yet.
		remainRotateTableCount = PlayerPrefs.GetInt(REMAIN_ROTATE_TABLE_COUNT_NAME, remainRotateTableCount);
	}
	
	private static void saveRemainRotateTableCount()
	{
		PlayerPrefs.SetInt(REMAIN_ROTATE_TABLE_COUNT_NAME, remainRotateTableCount);
	}
	
	private static void readHasUnlockFinalMission()
	{
		hasUnlockFinalMission = util_readBool(HAS_UNLOCK_FINAL_MISSION, hasUnlockFinalMission);
	}
	
	private static void saveHasUnlockFinalMission()
	{
		util_saveBool(HAS_UNLOCK_FINAL_MISSION, hasUnlockFinalMission);
	}

	private static void readHasPassHighwayTutorial()
	{
		hasPassHighwayTutorial = util_readBool(HAS_PASS_HIGHWAY_TUTORIAL, hasPassHighwayTutorial);
	}

	private static void saveHasPassHighwayTutorial()
	{
		util_saveBool(HAS_PASS_HIGHWAY_TUTORIAL, hasPassHighwayTutorial);
	}
	
	private static void readHasMissionRateList()
	{
		util_readBoolArray(hasMissionRateList, HAS_MISSION_RATE_LIST_NAME);
	}
	
	private static void saveHasMissionRateList()
	{
		util_saveBoolArray(hasMissionRateList, HAS_MISSION_RATE_LIST_NAME);
	}
}
