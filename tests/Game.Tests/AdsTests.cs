/*
 * Each test runs the game through a Driver on a fresh data folder, taps buttons, touches points or
 * waits, then checks the advert ids the menu and game screens ask for in OffSdkApi.shownFullAds or
 * the log lines the SDK bridges write. Money is checked three ways: in GameData, in the text of a
 * screen, and after a new Driver plus GameController.init reload it from the save. logOf captures
 * only the lines written while its action runs.
 */
using System;
using System.Collections.Generic;
using com.offsdk;
using UnityEngine;
using Xunit;

// The ad and pay bridge (jobs 4, 10, 35): the menu's side, then the game's (ads "12" and "11", the double reward).
public class AdsTests
{
	// the game's log while run runs
	static List<string> logOf(Action run)
	{
		// Entries are collected and still passed on to the previous logger, so the output stays
		// visible while the test reads it.
		List<string> log = new List<string>();
		Action<string> print = Engine.log;
		Engine.log = s => { log.Add(s); print(s); };
		try { run(); }
		finally { Engine.log = print; }
		return log;
	}

	[Fact]
	public void TheMainMenuAsksForAd10EachTimeItShowsAndTheExitDialogFor13()
	{
		Driver game = new Driver(Setup.NewDataFolder());
		// The first 10 comes from the main menu shown at launch; Escape then opens the exit
		// dialog, which asks for 13.
		game.Seconds(5);
		game.Key(KeyCode.Escape);
		game.Seconds(1);
		game.Tap("btCancel");
		game.Seconds(1);
		game.Tap("btSetting");
		game.Seconds(1);
		// Leaving the settings view shows the main menu again, which is why 10 appears a second
		// time.
		game.Tap("btExit");
		game.Seconds(1);
		Assert.Equal(new[] { "10", "13", "10" }, OffSdkApi.shownFullAds);
	}

	[Fact]
	public void EveryCoinPackAsksThePaySdkAndOnlyAPaidAnswerCreditsAndSaves()
	{
		string data = Setup.NewDataFolder();
		Driver game = new Driver(data);
		game.Seconds(5);
		game.Tap("btStoryMode");
		game.Seconds(1);
		game.Tap("btStore");
		game.Seconds(1);
		List<string> log = logOf(() => { for (int i = 0; i < 5; i++) game.Tap("btBuy" + i); });
		// Each of the five packs reaches doCharge with its own index and gets 0 back, and none of
		// them adds money.
		for (int i = 0; i < 5; i++) Assert.Contains("OffPayApi doCharge: " + i + " " + i + " -> 0", log);
		Assert.Equal(0, GameData.money);

		com.off.OffPaySdk2.OffPayApi.allowNextChargeForTest();
		game.Tap("btBuy4");
		Assert.Equal("150000", UIHead.instance.uiGetter.txtCoins.text);
		// A new Driver on the same folder followed by init reads the save back, so this checks the
		// saved amount, not only the screen.
		new Driver(data);
		GameController.init();
		Assert.Equal(Platform.COINS_ADD[4], GameData.money);
	}

	[Fact]
	public void TheBridgesBonusClockWaits24HoursAndItsDayCounterWrapsAfterDay5()
	{
		string data = Setup.NewDataFolder();
		new Driver(data);
		GameController.init();
		GameData.hasFirstEnterGame = true;
		GameData.saveAllData();
		// Bonus times are stored in these scaled units, so 8.6 is just short of the 24-hour wait
		// (the menu stays current) and 8.7 just past it (the bonus view opens).
		float now = Adunion4Unity.Instance.getFakeServerTime() / 10000.0f;
		PlayerPrefs.SetInt("Bonusday", 4);
		PlayerPrefs.SetFloat("LastBonusTime", now - 8.6f);
		new Driver(data).Seconds(5);
		Assert.Same(UIMainMenu.instance, MonoInstance<UISwitcher>.instance.getCurrentUI(true));

		PlayerPrefs.SetFloat("LastBonusTime", now - 8.7f);
		Driver game = new Driver(data);
		game.Seconds(5);
		// A stored Bonusday of 4 shows as Day5 with a 5000 reward.
		Assert.Equal("Day5", UIDailyBonus.instance.uiGetter.txtCurrentDay.text);
		Assert.Equal("5000", UIDailyBonus.instance.uiGetter.txtCurrentMoneyAdd.text);
		game.Tap("btClaim");
		Assert.Equal(5000, GameData.money);

		// The claim rewrote LastBonusTime, so moving it back by another 8.7 from the new value
		// opens the next day, which wraps to Day1 with 1000.
		PlayerPrefs.SetFloat("LastBonusTime", PlayerPrefs.GetFloat("LastBonusTime", 0) - 8.7f);
		new Driver(data).Seconds(5);
		Assert.Equal("Day1", UIDailyBonus.instance.uiGetter.txtCurrentDay.text);
		Assert.Equal("1000", UIDailyBonus.instance.uiGetter.txtCurrentMoneyAdd.text);
	}

	[Fact]
	public void AStoreWithoutTheHeadBarShowsTheCashVideoWhoseWatchedAnswerCreditsCoins()
	{
		string data = Setup.NewDataFolder();
		Driver game = MenuTests.launch(data, () =>
		{
			for (int t = 0; t < GameData.tutorialCompleteList.Length; t++) GameData.tutorialCompleteList[t] = true;
			GameData.hasPassHighwayTutorial = true;
			GameData.unlockedMission = 2;
			GameData.healthBags = 0;
		});
		game.Tap("btStoryMode");
		game.Seconds(1);
		// mission 2 is a highway mission, whose scene has no head bar: its item store's "no cash" opens the store
		game.TouchAt(280, 288);
		game.Seconds(8);
		game.Tap("btPlay");
		game.Seconds(3);
		// With no health bags and no money, confirming the purchase cannot be paid and switches to
		// the store.
		game.Tap("btHealthAdd");
		game.Seconds(1);
		game.Tap("btItemBuy0");
		game.Seconds(1);
		List<string> log = logOf(() => { game.Tap("btOk"); game.Seconds(1); });
		Assert.Same(UIStore.instance, MonoInstance<UISwitcher>.instance.getCurrentUI(true));
		Assert.Contains(log, s => s.StartsWith("OffSdkApi showVideoIcon: cash_icon"));

		// the icon: 300 x 270 around the screen centre moved by (70, -80) down
		log = logOf(() => { game.TouchAt(400 + 70, 240 + 80); game.Seconds(1); });
		Assert.Contains("OffSdkApi showVideo: 14", log);
		Assert.Equal("1000", UIStore.instance.uiGetter.txtMoney.text);
		new Driver(data);
		GameController.init();
		Assert.Equal(1000, GameData.money);
	}

	static UIBase current() { return MonoInstance<UISwitcher>.instance.getCurrentUI(true); }

	[Fact]
	public void TheFailedScreenAsksForAd12()
	{
		Driver game = HighwayTests.startHighway(Setup.NewDataFolder());
		game.Tap("btPlay");
		GameData.isHighwayButtonCtrl = false;
		// Tilting steers because button control is off; ten tilted frames push the car off course
		// until the sure dialog appears.
		game.Tilt(0, 0.3f, 0);
		game.Frames(10);
		game.Tilt(0, 0, 0);
		HighwayTests.until(game, () => current() == UISureDialog.instance, 60);
		game.Seconds(1);
		Assert.Equal(new[] { "10" }, OffSdkApi.shownFullAds);
		game.Tap("btCancel");
		game.Seconds(3);
		Assert.Same(UIGameFailed.instance, current());
		Assert.Equal(new[] { "10", "12" }, OffSdkApi.shownFullAds);
	}

	[Fact]
	public void PausedFiveSecondsWithoutATouchAsksForAd11OnceAndATouchRestartsTheWait()
	{
		Driver game = GunnerTests.playMission();
		game.Tap("btPause");
		game.Seconds(4);
		// The touch at 4 seconds restarts the five-second wait, so 8 seconds paused in all is
		// still not enough for 11.
		game.TouchAt(100, 100);
		game.Seconds(4);
		Assert.Equal(new[] { "10" }, OffSdkApi.shownFullAds);
		game.Seconds(1.5f);
		// 5.5 seconds since the touch passes the five-second wait, and ad 11 is asked for.
		Assert.Equal(new[] { "10", "11" }, OffSdkApi.shownFullAds);
		// Three more untouched seconds add nothing, so ad 11 is asked for only once per pause.
		game.Seconds(3);
		Assert.Equal(new[] { "10", "11" }, OffSdkApi.shownFullAds);

		game.Tap("btResume");
		game.Seconds(1);
		game.Tap("btPause");
		game.Seconds(3);
		game.Tap("btResume");
		// A three-second pause stays under the wait, so resuming adds no ad.
		game.Seconds(3);
		Assert.Equal(new[] { "10", "11" }, OffSdkApi.shownFullAds);
		Assert.Same(UIPlaying.instance, current());
	}

	[Fact]
	public void TheResultScreensDoubleRewardVideoPaysTheLevelRewardAgainOnceAndSaves()
	{
		string data = Setup.NewDataFolder();
		Driver game = HighwayTests.startHighway(data, false);
		game.Tap("btPlay");
		// Both the failed screen and this complete screen ask for 12.
		List<string> log = logOf(() => { HighwayTests.until(game, () => current() == UIGameComplete.instance, 80); game.Seconds(1); });
		Assert.Contains(log, s => s.StartsWith("OffSdkApi showVideoIcon: doublereward_icon"));
		Assert.Equal(new[] { "10", "12" }, OffSdkApi.shownFullAds);
		int reward = H_GameStateController.instance.moneyAdd;
		Assert.Equal(reward, GameData.money);

		// the icon: its own 200 x 200 at the screen centre
		log = logOf(() => { game.TouchAt(400, 240); game.TouchAt(400, 240); });
		// Two quick touches on the icon still give one video and one extra reward.
		Assert.Single(log, "OffSdkApi showVideo: 14");
		Assert.Contains("OffSdkApi showAlertDialog: Double Reward Get!\n+$" + 2 * reward + "at this level!", log);
		Assert.Equal(2 * reward, GameData.money);
		new Driver(data);
		GameController.init();
		Assert.Equal(2 * reward, GameData.money);
	}
}
