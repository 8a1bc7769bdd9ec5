/*
 * Taps through the menu scene's screens and checks both what they show and what survives a
 * relaunch. The launch helper writes a prepared save and then starts a new Driver on it, so each
 * test begins from exactly the progress it needs. Persistence is checked by starting another
 * Driver, or calling GameController.init, on the same data folder and reading GameData again.
 * tapMission finds a mission button's on-screen rect and touches its centre, and toCarportAndBack
 * leaves the menu scene for a mission's scene and comes back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The menu scene's screens (jobs 2-10), tapped through from the start.
public class MenuTests
{
	static UIBase current() { return MonoInstance<UISwitcher>.instance.getCurrentUI(true); }

	// a save left by earlier runs, then a launch on it past the fake loading
	internal static Driver launch(string data, Action save)
	{
		// The first Driver only prepares the folder; init loads the save so the edit made by save
		// lands on loaded data before saveAllData writes it back for the second Driver.
		new Driver(data);
		GameController.init();
		save();
		GameData.saveAllData();
		Driver game = new Driver(data);
		game.Seconds(5);
		return game;
	}

	// the carport's and the endless mode's hints already seen
	static void tutorialsSeen()
	{
		// Marks every tutorial from CARPORT_ENTER through ENTER_MODE_SELECT inclusive, relying on
		// those enum values being consecutive.
		for (int t = (int)TutorialType.CARPORT_ENTER; t <= (int)TutorialType.ENTER_MODE_SELECT; t++) GameData.tutorialCompleteList[t] = true;
	}

	static void tapMission(Driver game, int mission)
	{
		// missionItems is indexed by the global mission number, so mission 11 is reached while the
		// second chapter is shown.
		Rect r = UIChapter.instance.uiGetter.missionItems[mission].btMission.guiTexture.GetScreenRect();
		game.TouchAt(r.x + r.width / 2, r.y + r.height / 2);
	}

	[Fact]
	public void TheDailyBonusOpensByItselfAfterAGameWasPlayedAndClaimAddsTheDaysMoneyOncePer24Hours()
	{
		string data = Setup.NewDataFolder();
		// Having entered a game once is what lets the daily bonus dialog open by itself on launch.
		Driver game = launch(data, () => GameData.hasFirstEnterGame = true);
		Assert.Same(UIDailyBonus.instance, current());
		Assert.Equal("Day1", UIDailyBonus.instance.uiGetter.txtCurrentDay.text);
		Assert.Equal("1000", UIDailyBonus.instance.uiGetter.txtCurrentMoneyAdd.text);

		game.Tap("btClaim");
		game.Seconds(1);
		Assert.Same(UIMainMenu.instance, current());
		Assert.Equal(1000, GameData.money);
		// Claiming stores day 1 and the claim time, so a relaunch in the same period shows the
		// main menu and pays nothing more.
		Assert.Equal(1, PlayerPrefs.GetInt("Bonusday", 0));

		new Driver(data).Seconds(5);
		Assert.Same(UIMainMenu.instance, current());
		Assert.Equal(1000, GameData.money);
	}

	[Fact]
	public void NoDailyBonusBeforeTheFirstGameAndTheNextDayPaysDay2()
	{
		string data = Setup.NewDataFolder();
		new Driver(data).Seconds(5);
		// A fresh save has never entered a game, so no bonus dialog opens.
		Assert.Same(UIMainMenu.instance, current());

		launch(data, () => GameData.hasFirstEnterGame = true).Tap("btClaim");
		// Moves the stored last-claim time back far enough that the next launch counts as a new
		// day and offers Day2 with 2000 coins.
		PlayerPrefs.SetFloat("LastBonusTime", PlayerPrefs.GetFloat("LastBonusTime", 0) - 8.65f);
		new Driver(data).Seconds(5);
		Assert.Same(UIDailyBonus.instance, current());
		Assert.Equal("Day2", UIDailyBonus.instance.uiGetter.txtCurrentDay.text);
		Assert.Equal("2000", UIDailyBonus.instance.uiGetter.txtCurrentMoneyAdd.text);
	}

	[Fact]
	public void SettingsToggleMusicAndSoundDragTheVolumesAndKeepThemForTheNextLaunch()
	{
		string data = Setup.NewDataFolder();
		Driver game = new Driver(data);
		game.Seconds(5);
		game.Tap("btSetting");
		game.Seconds(1);
		game.Tap("btMusic");
		Assert.False(AudioController.instance.audioMenu.isPlaying);
		// Turning music off stops the menu track and swaps the button texture.
		Assert.Equal("setting_off", UISetting.instance.uiGetter.btMusic.guiTexture.texture.name);
		game.Tap("btSound");
		Vector2 p = game.Center("btMusicHolder");
		// The drags move the music slider right and the sound slider left; after relaunch the
		// saved volumes are 75 and 25.
		game.Drag(p.x, p.y, p.x + 75, p.y, 5);
		p = game.Center("btSoundHolder");
		game.Drag(p.x, p.y, p.x - 75, p.y, 5);
		game.Tap("btExit");
		game.Seconds(1);

		new Driver(data).Seconds(5);
		Assert.False(GameData.isMusicOn);
		Assert.False(GameData.isSoundOn);
		Assert.Equal(75, GameData.musicVolum);
		Assert.Equal(25, GameData.soundVolum);
		Assert.False(AudioController.instance.audioMenu.isPlaying);
	}

	[Fact]
	public void TheHighwayPauseSettingsChooseTheControlAndTheGunnerPauseTheSensitivity()
	{
		string data = Setup.NewDataFolder();
		Driver game = HighwayTests.startHighway(data);
		game.Tap("btPlay");
		game.Seconds(2);
		game.Tap("btPause");
		game.Seconds(0.5f);
		game.Tap("btOption");
		game.Seconds(1);
		Assert.Same(UISetting.instance, current());
		// Highway settings show the control choice but not the sensitivity slider.
		Assert.DoesNotContain("btSensitivityHolder", game.Screen());
		game.Tap("btCtrlGravity");
		Assert.Equal("ctrl_gravity_on", UISetting.instance.uiGetter.btCtrlGravity.guiTexture.texture.name);
		Assert.Equal("ctrl_button_off", UISetting.instance.uiGetter.btCtrlButton.guiTexture.texture.name);
		game.Key(KeyCode.Escape);
		game.Seconds(1);
		Assert.Same(UIPause.instance, current());
		game.Tap("btResume");
		game.Seconds(0.5f);
		Assert.Same(H_UIPlaying.instance, current());
		// With gravity control chosen, the left button disappears and tilt steers the car.
		Assert.DoesNotContain("btLeft", game.Screen());
		float x = H_Car.instance.transform.position.x;
		game.Tilt(0, 0.5f, 0);
		game.Seconds(1);
		Assert.True(H_Car.instance.transform.position.x < x - 1);

		new Driver(data).Seconds(5);
		// The control choice is saved, as a relaunch reads button control as false.
		Assert.False(GameData.isHighwayButtonCtrl);

		// The gunner pause settings have the sensitivity slider but neither the control choice nor
		// data reset; a 30-pixel drag right sets sensitivity to 60.
		game = GunnerTests.playMission();
		game.Tap("btPause");
		game.Seconds(0.5f);
		game.Tap("btOption");
		game.Seconds(0.5f);
		Assert.DoesNotContain("btCtrlGravity", game.Screen());
		Assert.DoesNotContain("btResetData", game.Screen());
		Vector2 p = game.Center("btSensitivityHolder");
		game.Drag(p.x, p.y, p.x + 30, p.y, 3);
		Assert.Equal(60, GameData.gunnerSensitivity);
	}

	[Fact]
	public void ResetProgressAsksFirstCancelKeepsOkClears()
	{
		string data = Setup.NewDataFolder();
		Driver game = launch(data, () => { GameData.unlockedMission = 5; GameData.missionStarList[0] = 3; GameData.endless_G_max_waves = 7; });
		game.Tap("btSetting");
		game.Seconds(1);
		game.Tap("btResetData");
		game.Seconds(1);
		Assert.Contains("\"Reset Progress?\"", game.Screen());
		game.Tap("btCancel");
		game.Seconds(1);
		Assert.Same(UISetting.instance, current());
		// Cancelling the reset prompt leaves progress untouched.
		Assert.Equal(5, GameData.unlockedMission);

		game.Tap("btResetData");
		game.Seconds(1);
		game.Tap("btOk");
		game.Seconds(1);
		Assert.Same(UISetting.instance, current());
		// OK clears unlocked missions, stars and the endless record; the relaunch confirms the
		// cleared values were saved.
		new Driver(data).Seconds(5);
		Assert.Equal(0, GameData.unlockedMission);
		Assert.Equal(0, GameData.missionStarList[0]);
		Assert.Equal(0, GameData.endless_G_max_waves);
	}

	[Fact]
	public void ChapterSelectShowsTheSaveAndAnUnlockedMissionGoesOnToTheCarport()
	{
		Driver game = launch(Setup.NewDataFolder(), () =>
		{
			tutorialsSeen();
			GameData.unlockedMission = 12;
			GameData.currentMission = 12;
			GameData.missionStarList[0] = 3;
			GameData.missionStarList[11] = 2;
		});
		game.Tap("btStoryMode");
		game.Seconds(1);
		UIChapterMissionItem[] items = UIChapter.instance.uiGetter.missionItems;
		// Mission 12 being current opens the second chapter; its star total is 3 from mission 0
		// plus 2 from mission 11.
		Assert.Equal("LEVEL 2", UIChapter.instance.uiGetter.txtChapter.text);
		Assert.Equal("5", UIChapter.instance.uiGetter.txtStarCount.text);
		Assert.Equal("mission_highway", items[11].btMission.guiTexture.texture.name);
		Assert.Equal("mission_gunner", items[12].btMission.guiTexture.texture.name);
		// Unlocked missions show their mode texture, the first mission past the unlocked one shows
		// the locked texture and hides its number.
		Assert.Equal("mission_locked", items[13].btMission.guiTexture.texture.name);
		Assert.True(items[8].imgNightMode.enabled);
		Assert.False(items[13].txtNum.enabled);
		Assert.True(items[11].imgStars[1].enabled);
		Assert.False(items[11].imgStars[2].enabled);

		game.Tap("btLastChapter");
		game.Seconds(1);
		Assert.Equal("LEVEL 1", UIChapter.instance.uiGetter.txtChapter.text);
		game.Tap("btNextChapter");
		game.Seconds(1);

		// Tapping the locked mission does nothing; tapping mission 11 sets it as the career level,
		// switches to career mode and loads level 1.
		tapMission(game, 13);
		tapMission(game, 11);
		game.Seconds(1);
		Assert.Equal(11, GameController.getCareerLevel());
		Assert.Equal(GameMode.CAREER, GameController.gameMode);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void AChaptersFirstMissionWantsItsStars()
	{
		Driver game = launch(Setup.NewDataFolder(), () =>
		{
			tutorialsSeen();
			GameData.unlockedMission = 10;
			GameData.currentMission = 10;
			GameData.missionStarList[0] = 3;
		});
		game.Tap("btStoryMode");
		game.Seconds(1);
		// Without enough stars the chapter's first mission only shows the hint and the menu scene
		// stays loaded, though the career level is already set.
		tapMission(game, 10);
		Assert.Equal("Collect 20 stars to unlock", UIChapter.instance.uiGetter.txtHintCollectStar.text);
		Assert.True(UIChapter.instance.uiGetter.animHintCollectStar.isPlaying);
		game.Seconds(1);
		Assert.Equal(10, GameController.getCareerLevel());
		Assert.Equal(0, Application.loadedLevel);

		game.Tap("btLastChapter");
		game.Seconds(1);
		// Mission 9 in the first chapter needs no stars and loads level 1.
		tapMission(game, 9);
		game.Seconds(1);
		Assert.Equal(9, GameController.getCareerLevel());
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void EndlessSelectShowsTheRecordsAndAModeGoesOn()
	{
		Driver game = launch(Setup.NewDataFolder(), () =>
		{
			tutorialsSeen();
			GameData.unlockedMission = 10;
			GameData.endless_G_max_waves = 7;
			GameData.endless_H_max_distance = 1230;
		});
		game.Tap("btEndlessMode");
		game.Seconds(1);
		Assert.Same(UIGameMode.instance, current());
		Assert.Equal("Best: 7 waves", UIGameMode.instance.uiGetter.txtRecordGunner.text);
		// 1230 stored distance shows as 1.23KM.
		Assert.Equal("Best: 1.23KM", UIGameMode.instance.uiGetter.txtRecordHighway.text);

		game.Tap("btEndless_H");
		game.Seconds(1);
		Assert.Equal(GameMode.ENDLESS_H, GameController.gameMode);
		// The mode screen records that the game was left from mode selection, and the highway
		// endless mode loads level 1.
		Assert.Equal(GameController.MainMenuOutMode.TO_GAME_MODE, GameController.mainMenuOutMode);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void LockedEndlessModeOnlyHints()
	{
		Driver game = new Driver(Setup.NewDataFolder());
		game.Seconds(5);
		game.Tap("btEndlessMode");
		// A fresh save has no unlocked missions, so the endless button keeps the main menu and
		// plays the hint animation.
		Assert.Same(UIMainMenu.instance, current());
		Assert.True(UIMainMenu.instance.uiGetter.ojEndlessHint.active);
		Assert.True(UIMainMenu.instance.uiGetter.ojEndlessHint.animation.isPlaying);
	}

	[Fact]
	public void TheOfferSellsItsItemsForCoinsAndCompletesWhenAllAreBought()
	{
		string data = Setup.NewDataFolder();
		Driver game = launch(data, () => GameData.money = 2750);
		Assert.Contains("button btTimeLimitedOffer ", game.Screen());
		game.Tap("btTimeLimitedOffer");
		game.Seconds(1);
		Assert.Equal("x5", UILimitedTimeOfferDialog.instance.uiGetter.txtNumList[0].text);
		Assert.Equal("1250", UILimitedTimeOfferDialog.instance.uiGetter.txtPriceList[0].text);
		game.Tap("btBuy0");
		Assert.Equal("Bought", UILimitedTimeOfferDialog.instance.uiGetter.labelBuyList[0].text);
		// 2750 coins minus the first item's 1250 leaves 1500, and buying the other two items
		// spends it all.
		Assert.Equal("1500", UIHead.instance.uiGetter.txtCoins.text);
		game.Tap("btBuy1");
		game.Tap("btBuy2");
		// Once all items are bought the timer shows zero and, after relaunch, the offer button is
		// gone.
		Assert.Equal("00:00:00", UILimitedTimeOfferDialog.instance.uiGetter.txtTime.text);
		game.Tap("btCancel");
		game.Seconds(1);

		game = new Driver(data);
		game.Seconds(5);
		Assert.Equal(0, GameData.money);
		// Each count rises from its starting 1 to 6 by the offer's five.
		Assert.Equal(6, GameData.healthBags);
		Assert.Equal(6, GameData.handGrenades);
		Assert.Equal(6, GameData.landmines);
		Assert.DoesNotContain("btTimeLimitedOffer", game.Screen());
	}

	[Fact]
	public void TooFewCoinsForTheOfferLeadToTheStore()
	{
		Driver game = new Driver(Setup.NewDataFolder());
		game.Seconds(5);
		game.Tap("btTimeLimitedOffer");
		game.Seconds(1);
		game.Tap("btBuy0");
		game.Seconds(1);
		Assert.Contains("\"No cash, want more?\"", game.Screen());
		// A failed purchase adds nothing, and OK on the no-cash prompt opens the store.
		Assert.Equal(1, GameData.healthBags);
		game.Tap("btOk");
		game.Seconds(1);
		Assert.Same(UIStore.instance, current());
	}

	[Fact]
	public void TheExitDialogsMoreGamesAsksTheBridge()
	{
		List<string> log = new List<string>();
		Driver game = new Driver(Setup.NewDataFolder());
		// Engine.log is wrapped to record messages and restored in finally so other tests keep the
		// original logger.
		Action<string> print = Engine.log;
		Engine.log = s => { log.Add(s); print(s); };
		try
		{
			game.Seconds(5);
			game.Key(KeyCode.Escape);
			game.Seconds(1);
			game.Tap("btMoregames");
			// More Games only asks the bridge and the exit dialog stays open.
			Assert.Contains("+++ show Fake MoreGames", log);
			Assert.Same(UIExitGameDialog.instance, current());
		}
		finally { Engine.log = print; }
	}

	// mission 3 of the first chapter: into the carport and back to the chapter screen
	static void toCarportAndBack(Driver game)
	{
		tapMission(game, 2);
		game.Seconds(3);
		Assert.Equal(1, Application.loadedLevel);
		game.Key(KeyCode.Escape);
		game.Seconds(5);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void BackFromAMissionTheChapterScreenAsksOncePerFinishedChapterForARatingAndRateMarksAll()
	{
		string data = Setup.NewDataFolder();
		Driver game = launch(data, () => { tutorialsSeen(); GameData.unlockedMission = 10; });
		game.Tap("btStoryMode");
		game.Seconds(2);
		Assert.Same(UIChapter.instance, current());
		toCarportAndBack(game);
		Assert.Same(UIRateDialog.instance, current());
		game.Tap("btLater");
		game.Seconds(1);
		Assert.Same(UIChapter.instance, current());
		toCarportAndBack(game);
		// After Later, a second return in the same run asks nothing and the chapter is still not
		// marked rated.
		Assert.Same(UIChapter.instance, current());
		Assert.False(GameData.hasMissionRateList[1]);

		// A relaunch asks again, and Rate marks every entry in the list, which init then reads
		// back as all true.
		game = new Driver(data);
		game.Seconds(5);
		game.Tap("btStoryMode");
		game.Seconds(2);
		toCarportAndBack(game);
		game.Tap("btRate");
		game.Seconds(1);
		Assert.Same(UIChapter.instance, current());
		new Driver(data);
		GameController.init();
		Assert.All(GameData.hasMissionRateList, rated => Assert.True(rated));
	}

	[Fact]
	public void TheHeadBarsVideoLeadsToTheCheckDialogWhoseOkGrantsCoins()
	{
		string data = Setup.NewDataFolder();
		Driver game = new Driver(data);
		game.Seconds(5);
		game.Tap("btStoryMode");
		game.Seconds(1);
		// The video button on the head bar opens the check dialog; OK grants 1000 coins, shown at
		// once and read back after init.
		game.Tap("unityAdsEnableBtn");
		game.Seconds(1);
		Assert.Same(P_UIVideoCheckDialog.instance, current());
		game.Tap("btOk");
		game.Seconds(1);
		Assert.Same(UIChapter.instance, current());
		Assert.Equal("1000", UIHead.instance.uiGetter.txtCoins.text);
		new Driver(data);
		GameController.init();
		Assert.Equal(1000, GameData.money);
	}
}
