/*
 * Holds career progress, shop tables and scene routing as static state for the whole game. The
 * current car, gun and rocket, levels, missions and stars are read from and written to GameData,
 * and init hands set-up to GameData.init. The mission and upgrade tables are built once when the
 * class is first used. completeCurrentMission updates stars, unlocks and the unlock hint text.
 * Purchases go through the pay bridge and come back as a coin amount on onBuyMoney. Missions
 * alternate by parity, and the scene constants are build indices used by the load methods.
 */
using UnityEngine;

public static class GameController
{
	// log and data switches
	public static bool isLog = false;
	public static bool isLogWarning = true;
	public static bool isSaveData = true;
	public static bool isParseData = true;
	public static bool isParseFromFileStream = false;
	public static bool isPropertyGetFromDataStore = true;
	public static bool isAddTutorial = true;
	public static bool isHomePressPauseGame = true;
	public static bool isUnityAds = true;
	public static bool isUnityAdsFetchCompleted = true;
	
	// debug: Play goes straight to the result
	public static bool isDirectToOver = false;
	public static bool isDirectToOver_Win = false;
	public static bool isResult3stars = false;
	
	// build list
	private const int MENU_SCENE = 0;
	private const int CARPORT_SCENE = 1;
	private const int LOADING_SCENE = 2;
	private const int GUNNER_SCENE = 3;
	private const int HIGHWAY_SCENE = 4;
	
	// career: 8 chapters of 10 missions, gunner and highway missions take turns (mission 0 gunner, 1 highway)
	private const int MISSION_COUNT = 80;
	private const int MISSIONS_PER_CHAPTER = 10;
	/// <summary>
	/// Missions 0 and 1 go straight to the loading scene in loadNextScene and skip the carport.
	/// </summary>
	private const int TUTORIAL_MISSION_COUNT = 2;
	/// <summary>
	/// These three thresholds are compared to unlockedMission with &gt;=, so a feature stays
	/// available once reached.
	/// </summary>
	private const int ROCKET_CARPORT_UNLOCK_MISSION = 2;
	private const int HAND_LAND_ITEM_UNLOCK_MISSION = 4;
	private const int ENDLESS_MODE_UNLOCK_MISSION = 10;
	
	public static class MainMenuOutMode
	{
		public const int TO_MENU = 0;
		public const int TO_CHAPTER = 1;
		public const int TO_GAME_MODE = 2;
	}
	
	public delegate void OnBuyMoney(int money);
	public static OnBuyMoney onBuyMoney;
	
	public static GameMode gameMode = GameMode.CAREER;
	public static int mainMenuOutMode = MainMenuOutMode.TO_MENU;
	public static int H_SceneIndex = 0;
	public static int gameOverCount;
	public static string endGameUnlockHint = "";
	
	// mission tables
	public static int[] missionBonusList = createMissionBonusList();
	public static bool[] missionNightModeList = createMissionNightModeList();
	/// <summary>
	/// There is one entry per chapter, each needing 20 more stars than the one before.
	/// </summary>
	public static int[] chapterUnlockNeedStarCount = new int[]{0, 20, 40, 60, 80, 100, 120, 140};
	
	// carport tables, [type]; a locked type is unlocked once its lock mission is completed
	public static string[] carNameList = new string[]{"Pickup", "Jeep", "SUV", "Truck", "Armored Car"};
	public static int[] carPriceList = new int[]{0, 10000, 20000, 40000, 80000};
	public static int[] carPriceList_LockedExtra = new int[]{0, 5000, 10000, 20000, 40000};
	/// <summary>
	/// These are mission indices: getUnlockHint reports a type when unlockedMission becomes lock +
	/// 1. -1 never matches, because hints are only built for missions 1 and above; it marks the
	/// starting car.
	/// </summary>
	public static int[] carMissionLockList = new int[]{-1, 9, 24, 39, 54};
	
	public static string[] gunNameList = new string[]{"Machine Gun", "Rifle", "Shotgun", "Gatling", "Cannon"};
	public static int[] gunPriceList = new int[]{0, 8000, 16000, 32000, 64000};
	public static int[] gunPriceList_LockedExtra = new int[]{0, 4000, 8000, 16000, 32000};
	public static int[] gunMissionLockList = new int[]{-1, 4, 19, 34, 49};
	
	public static string[] rocketNameList = new string[]{"Rocket", "Flamethrower", "Electricity", "Laser", "Shock Wave"};
	public static int[] rocketPriceList = new int[]{5000, 10000, 20000, 40000, 80000};
	public static int[] rocketPriceList_LockedExtra = new int[]{2500, 5000, 10000, 20000, 40000};
	public static int[] rocketMissionLockList = new int[]{1, 14, 29, 44, 59};
	public static int[] rocketPowerStars = new int[]{3, 2, 3, 4, 5};
	public static int[] rocketRangeStars = new int[]{4, 2, 3, 5, 3};
	
	// [type, current level, property]
	public static int[,,] carUpgradePriceList = createUpgradePriceList(3);
	public static int[,,] gunUpgradePriceList = createUpgradePriceList(8);
	public static int[,,] rocketUpgradePriceList = createUpgradePriceList(8);
	
	// [ItemType, pack]
	public static int[,] itemPriceList = new int[,]{{500, 2000, 3500}, {300, 1200, 2000}, {300, 1200, 2000}};
	public static int[,] itemBuyCountList = new int[,]{{1, 5, 10}, {1, 5, 10}, {1, 5, 10}};
	
	// [offer, ItemType]
	public static int limitedTimeOfferIndex = 0;
	public static int[,] limitedTimeOfferItemPriceList_Old = new int[,]{{2500, 1500, 1500}};
	public static int[,] limitedTimeOfferItemPriceList = new int[,]{{1250, 750, 750}};
	public static int[,] limitedTimeOfferItemCountList = new int[,]{{5, 5, 5}};
	
	// [day - 1]
	public static int[] dailyBonusMoneyList = new int[]{1000, 2000, 3000, 4000, 5000};
	
	public static void init()
	{
		GameData.init();
	}
	
	// ------------
	//   GameData
	// ------------
	public static int carType
	{
		get { return GameData.currentCarType; }
		set { GameData.currentCarType = value; }
	}
	
	public static int gunType
	{
		get { return GameData.currentGunType; }
		set { GameData.currentGunType = value; }
	}
	
	public static int rocketType
	{
		get { return GameData.currentRocketType; }
		set { GameData.currentRocketType = value; }
	}
	
	public static int[,] carLevelList
	{
		get { return GameData.carLevelList; }
	}
	
	public static int[,] gunLevelList
	{
		get { return GameData.gunLevelList; }
	}
	
	public static int[,] rocketLevelList
	{
		get { return GameData.rocketLevelList; }
	}
	
	public static int getCareerLevel()
	{
		return GameData.currentMission;
	}
	
	public static void setCareerLevel(int level)
	{
		GameData.currentMission = level;
	}
	
	public static int getUnlockedMission()
	{
		return GameData.unlockedMission;
	}
	
	public static int getMissionStar(int mission)
	{
		return GameData.missionStarList[mission];
	}
	
	public static bool hasCurrentMissionFreeLottery()
	{
		// Returns the same per-mission flag that useCurrentMissionFreeLottery sets to true.
		return GameData.hasMissionFreeLotteryList[getCareerLevel()];
	}
	
	public static void useCurrentMissionFreeLottery()
	{
		GameData.hasMissionFreeLotteryList[getCareerLevel()] = true;
	}
	
	// ------------
	//   missions
	// ------------
	public static bool isMissionGunner(int mission)
	{
		// Even missions are gunner missions and odd missions are highway missions.
		return mission % 2 == 0;
	}
	
	// ordinal of the current mission among the missions of its kind
	public static int getGunnerLevelIndex()
	{
		// Both indices use mission / 2. Mission 6 is gunner level 3 and mission 7 is highway level
		// 3.
		return getCareerLevel() / 2;
	}
	
	public static int getHighwayLevelIndex()
	{
		return getCareerLevel() / 2;
	}
	
	public static int getChapterIndex()
	{
		// Mission 25 is in chapter 2 (zero-based).
		return getCareerLevel() / MISSIONS_PER_CHAPTER;
	}
	
	public static bool isFinnalMission()
	{
		return getCareerLevel() == MISSION_COUNT - 1;
	}
	
	/// <summary>
	/// Keeps the best star count. Example: with unlockedMission 4, finishing mission 4 stores its
	/// stars, unlocks mission 5, sets the hint to "Rifle unlocked!" and moves to mission 5.
	/// Replaying an earlier mission only moves the career level forward. The final mission keeps
	/// both the level and unlockedMission unchanged.
	/// </summary>
	public static void completeCurrentMission(int stars)
	{
		int level = getCareerLevel();
		// The hint is cleared first, so replays and the final mission leave it empty.
		endGameUnlockHint = "";
		
		if (stars > GameData.missionStarList[level])
		{
			GameData.missionStarList[level] = stars;
		}
		
		if (isFinnalMission())
		{
			return;
		}
		
		if (GameData.unlockedMission == level)
		{
			GameData.unlockedMission = level + 1;
			endGameUnlockHint = getUnlockHint(level + 1);
		}
		setCareerLevel(level + 1);
	}
	
	/// <summary>
	/// Builds one line for each car, gun or rocket whose lock mission + 1 equals the new mission,
	/// plus the item line at 4 and the endless line at 10. Trim removes the last newline, and the
	/// result is empty when nothing unlocks. Example: unlockedMission 2 gives "Rocket unlocked!".
	/// </summary>
	private static string getUnlockHint(int unlockedMission)
	{
		string hint = "";
		for (int i = 0; i < carMissionLockList.Length; i++)
		{
			if (carMissionLockList[i] + 1 == unlockedMission)
			{
				hint += carNameList[i] + " unlocked!\n";
			}
			if (gunMissionLockList[i] + 1 == unlockedMission)
			{
				hint += gunNameList[i] + " unlocked!\n";
			}
			if (rocketMissionLockList[i] + 1 == unlockedMission)
			{
				hint += rocketNameList[i] + " unlocked!\n";
			}
		}
		if (unlockedMission == HAND_LAND_ITEM_UNLOCK_MISSION)
		{
			hint += "Items unlocked!\n";
		}
		if (unlockedMission == ENDLESS_MODE_UNLOCK_MISSION)
		{
			hint += "Endless Mode unlocked!\n";
		}
		return hint.Trim();
	}
	
	public static bool isEndlessModeUnlocked()
	{
		return getUnlockedMission() >= ENDLESS_MODE_UNLOCK_MISSION;
	}
	
	public static bool isRocketCarportUnlocked()
	{
		return getUnlockedMission() >= ROCKET_CARPORT_UNLOCK_MISSION;
	}
	
	public static bool isHandLandItemUnlocked()
	{
		return getUnlockedMission() >= HAND_LAND_ITEM_UNLOCK_MISSION;
	}
	
	public static int getSaveMePrice(int saveMeCount)
	{
		// Each save in a run costs 1000 more: the first costs 1000, the second 2000.
		return 1000 * (saveMeCount + 1);
	}
	
	private static int[] createMissionBonusList()
	{
		int[] list = new int[MISSION_COUNT];
		for (int i = 0; i < list.Length; i++)
		{
			list[i] = 500 * (i / MISSIONS_PER_CHAPTER + 1);
		}
		return list;
	}
	
	// the last gunner and the last highway mission of each chapter
	private static bool[] createMissionNightModeList()
	{
		bool[] list = new bool[MISSION_COUNT];
		for (int i = 0; i < list.Length; i++)
		{
			list[i] = i % MISSIONS_PER_CHAPTER >= 8;
		}
		return list;
	}
	
	private static int[,,] createUpgradePriceList(int propertyCount)
	{
		int[,,] list = new int[5, 5, propertyCount];
		for (int type = 0; type < 5; type++)
		{
			for (int level = 0; level < 5; level++)
			{
				for (int i = 0; i < propertyCount; i++)
				{
					// The price does not depend on the property index. Type 2 at level 3 costs 500
					// × 3 × 4 = 6000.
					list[type, level, i] = 500 * (type + 1) * (level + 1);
				}
			}
		}
		return list;
	}
	
	// ------------
	//   weapons
	// ------------
	public static WeaponProperty getGunProperty(int type)
	{
		return PropertyData.getAllGunProperty(type, MathHelper.get2DArrayLine<int>(gunLevelList, type));
	}
	
	public static WeaponProperty getCurrentGunProperty()
	{
		return getGunProperty(gunType);
	}
	
	public static WeaponProperty getRocketProperty(int type)
	{
		return PropertyData.getAllRocketProperty(type, MathHelper.get2DArrayLine<int>(rocketLevelList, type));
	}
	
	public static WeaponProperty getRocketProperty(GreatWeaponType type)
	{
		return getRocketProperty((int)type);
	}
	
	// ------------
	//   store
	// ------------
	public static void buyMoney(int pack)
	{
		// The pack number is sent as the pay string. onPaid parses it back to index COINS_ADD, so
		// pack 2 grants 30000 coins. The callback must be set before Pay is called.
		AdPayCallback.Instance.SetCallback(onPaid);
		Adunion4Unity.Instance.Pay(pack, pack.ToString());
	}
	
	// the pay SDK answers paid with the payStr it was given: the pack
	private static void onPaid(string payStr)
	{
		// The coin amount is only delivered to a handler set on onBuyMoney.
		if (onBuyMoney != null)
		{
			onBuyMoney(Platform.COINS_ADD[int.Parse(payStr)]);
		}
	}
	
	// ------------
	//   scenes
	// ------------
	public static void loadMenuScene()
	{
		MonoInstance<UISwitcher>.instance.loadScene(MENU_SCENE);
	}
	
	public static void loadCarportScene()
	{
		MonoInstance<UISwitcher>.instance.loadScene(CARPORT_SCENE);
	}
	
	// the tutorial missions skip the carport
	public static void loadNextScene()
	{
		// From the carport, and for career tutorial missions 0 and 1, the next scene is the
		// loading scene. Every other case, including endless modes started from the menu, goes to
		// the carport first.
		if (Application.loadedLevel == CARPORT_SCENE
			|| (gameMode == GameMode.CAREER && getCareerLevel() < TUTORIAL_MISSION_COUNT))
		{
			MonoInstance<UISwitcher>.instance.loadScene(LOADING_SCENE);
		}
		else
		{
			MonoInstance<UISwitcher>.instance.loadScene(CARPORT_SCENE);
		}
	}
	
	public static void loadingSceneToNextScene()
	{
		// Endless modes choose their scene by mode, and career missions choose by mission parity.
		if (gameMode == GameMode.ENDLESS_G)
		{
			Application.LoadLevel(GUNNER_SCENE);
		}
		else if (gameMode == GameMode.ENDLESS_H)
		{
			Application.LoadLevel(HIGHWAY_SCENE);
		}
		else
		{
			Application.LoadLevel(isMissionGunner(getCareerLevel()) ? GUNNER_SCENE : HIGHWAY_SCENE);
		}
	}
}
