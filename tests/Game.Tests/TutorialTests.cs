/*
 * Walks the first-time tutorial chains with simulated touches, taps, drags, tilts and timed waits
 * through Driver. Progress is read from TutorialController's current step and
 * GameData.tutorialCompleteList. launch edits GameData through a callback before the run, so a
 * test can start with missions unlocked or steps already completed. answer performs whatever the
 * shown step expects, and the two mission helpers bring a player into a highway or gunner mission.
 * Loops that answer or wait have iteration caps, so a stuck chain fails at the following assert
 * instead of hanging. Some tests start a second Driver on the same folder to check that
 * completions persist.
 */
using System;
using UnityEngine;
using Xunit;

// Job 32: the first-time tutorial chains of the menu, gunner, highway and lottery, walked through by touches.
public class TutorialTests
{
	/// <summary>
	/// The tests compare this by reference with each screen's singleton instance.
	/// </summary>
	static UIBase current() { return MonoInstance<UISwitcher>.instance.getCurrentUI(true); }
	static TutorialType step() { return TutorialController.instance.currentTutorialType; }
	/// <summary>
	/// The completion list is indexed by the enum's integer value.
	/// </summary>
	static bool done(TutorialType t) { return GameData.tutorialCompleteList[(int)t]; }

	/// <summary>
	/// The callback that edits GameData is passed on to MenuTests.launch.
	/// </summary>
	static Driver launch(string data, Action save) { return MenuTests.launch(data, save); }

	// does what the shown step asks for: a touch, its button(s), a tilt both ways; otherwise waits
	static void answer(Driver game)
	{
		TutorialController tc = TutorialController.instance;
		// Waiting 0.9 s lets a step that is still appearing reach TUTORIAL_ING, so the same call
		// can answer it.
		if (tc.tutorialState == TutorialController.TutorialState.TUTORIAL_SHOW) game.Seconds(0.9f);
		if (tc.tutorialState == TutorialController.TutorialState.TUTORIAL_ING)
			switch (tc.currentTutotialData.operationType)
			{
				case TutorialOperationType.TAP_SCEEN: game.TouchAt(400, 240); break;
				case TutorialOperationType.BUTTON_CLICK:
					// Buttons are tapped by object name, and the second one only when the step
					// sets it.
					game.Tap(tc.currentBt.name);
					if (tc.currentBt2 != null) game.Tap(tc.currentBt2.name);
					break;
				case TutorialOperationType.TILT:
					// Tilts one way, then the other, then level, holding each for 0.2 s.
					game.Tilt(0, 0.3f, 0);
					game.Seconds(0.2f);
					game.Tilt(0, -0.3f, 0);
					game.Seconds(0.2f);
					game.Tilt(0, 0, 0);
					break;
				case TutorialOperationType.OTHER:
					// OTHER steps are told apart by the current tutorial type; any other OTHER
					// step only gets the closing wait.
					if (step() == TutorialType.H_CHOOSE_CONTROL) game.Tap("btButtonCtrl");
					if (step() == TutorialType.G_HAND_GRENADE) dragFrom(game, "btHandGrenade");
					if (step() == TutorialType.G_LANDMIND) dragFrom(game, "btLandmine");
					break;
			}
		// The closing wait means a loop of answer calls keeps game time moving even when no step
		// is shown.
		game.Seconds(0.6f);
	}

	static void dragFrom(Driver game, string bt)
	{
		Vector2 p = game.Center(bt);
		// Drags from the button's centre to (400, 150) in 10 steps.
		game.Drag(p.x, p.y, 400, 150, 10);
	}

	// a new player's first highway mission (mission 2), as the chapter screen starts it
	static Driver firstHighwayMission(string data)
	{
		Driver game = launch(data, () => GameData.unlockedMission = 1);
		game.Tap("btStoryMode");
		game.Seconds(1);
		// Uses the same placement as laterGunnerMission: mission 1 gives x = 160 + 120·1 = 280 and
		// y = 288.
		game.TouchAt(280, 288);
		game.Seconds(5);
		Assert.Equal(4, Application.loadedLevel);
		return game;
	}

	[Fact]
	public void TheMenuPointsAtTheEndlessModeOnceItUnlocksAndExplainsTheModeSelect()
	{
		string data = Setup.NewDataFolder();
		Driver game = launch(data, () => GameData.unlockedMission = 10);
		Assert.Equal(TutorialType.PRESS_ENDLESS_MODE_BUTTON, step());
		Assert.Contains("ENDLESS chanllenge", game.Screen());
		// The story button is locked here, so the main menu stays current.
		game.Tap("btStoryMode");	// locked: only the endless button goes on
		game.Seconds(1);
		Assert.Same(UIMainMenu.instance, current());
		game.Tap("btEndlessMode");
		game.Seconds(2);
		Assert.Same(UIGameMode.instance, current());
		Assert.Equal(TutorialType.ENTER_MODE_SELECT, step());
		Assert.Contains("two modes", game.Screen());
		game.TouchAt(400, 240);
		game.Seconds(1);
		// NULL_STAR means no step is active, and the touch has marked ENTER_MODE_SELECT complete.
		Assert.Equal(TutorialType.NULL_STAR, step());
		Assert.True(done(TutorialType.ENTER_MODE_SELECT));
		game.Key(KeyCode.Escape);	// leaving the mode select saves
		game.Seconds(1);

		game = new Driver(data);	// a second run shows neither again
		game.Seconds(5);
		game.Tap("btEndlessMode");
		game.Seconds(2);
		Assert.Same(UIGameMode.instance, current());
		Assert.Equal(TutorialType.NULL_STAR, step());
		Assert.DoesNotContain("two modes", game.Screen());
	}

	[Fact]
	public void TheFirstGunnerMissionTeachesTurnStartFireReloadAndDamage()
	{
		Driver game = new Driver(Setup.NewDataFolder());
		game.Seconds(5);
		game.Tap("btStoryMode");
		game.Seconds(1);
		game.Tap("btMission");
		game.Seconds(4);
		game.TouchAt(400, 240);	// skips the car-in
		game.Seconds(2);
		Assert.Equal(TutorialType.G_WELCOM, step());
		Assert.Contains("Touch to continue", game.Screen());
		game.TouchAt(400, 240);
		game.Seconds(2);
		Assert.Equal(TutorialType.G_SWIPE_TURN_AROUND, step());
		game.Tap("btPlay");	// locked until the slide
		game.Seconds(1);
		Assert.Same(UIPrepare.instance, current());
		game.Drag(395, 240, 405, 240, 30);	// half a second of sliding
		game.Seconds(2);
		Assert.Equal(TutorialType.G_PRESS_TO_START, step());
		game.Tap("btPlay");
		game.Seconds(2);
		Assert.Same(UIPlaying.instance, current());
		Assert.Equal(TutorialType.G_BUTTON_FIRE, step());
		// The fire step holds back zombie creation until btFire is tapped.
		Assert.True(GameStateController.instance.isPauseCreateZombie);
		game.Tap("btFire");
		game.Seconds(1);
		Assert.False(GameStateController.instance.isPauseCreateZombie);

		// the zombies come from behind, where the camera looks: fire until the hints of aiming, reloading and damage were shown
		TutorialType[] hints = { TutorialType.G_HINT_FIRE, TutorialType.G_RELOAD, TutorialType.G_FIRST_BLOOD };
		// At most 60 holds of the fire button; the loaded level stays 3 afterwards, so the mission
		// is still running.
		for (int i = 0; i < 60 && !Array.TrueForAll(hints, done); i++) game.Hold("btFire", 40);
		Assert.True(Array.TrueForAll(hints, done));
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void TheFirstHighwayMissionLetsChooseTiltThenTeachesSteeringBlocksZombiesNitroAndFire()
	{
		string data = Setup.NewDataFolder();
		Driver game = firstHighwayMission(data);
		Assert.Equal(TutorialType.H_WELCOM, step());
		game.TouchAt(400, 240);
		game.Seconds(1);
		Assert.Equal(TutorialType.H_CHOOSE_CONTROL, step());
		game.Tap("btTiltCtrl");
		game.Seconds(2);
		// Picking tilt stores false in isHighwayButtonCtrl, and the H_TILT step pauses game
		// progress until the tilt is answered.
		Assert.False(GameData.isHighwayButtonCtrl);
		Assert.Equal(TutorialType.H_PRESS_TO_START, step());
		game.Tap("btPlay");
		game.Seconds(2);
		Assert.Equal(TutorialType.H_TILT, step());
		Assert.True(H_GameStateController.instance.isPauseGameProgress);
		answer(game);
		Assert.False(H_GameStateController.instance.isPauseGameProgress);

		TutorialType[] hints = { TutorialType.H_HINT_ZOMBIE_BONUS, TutorialType.H_HINT_BLOCK, TutorialType.H_HINT_ZOMBIE_ATTACK, TutorialType.H_SPEED_UP, TutorialType.H_HINT_FIRE };
		for (int i = 0; i < 200 && !Array.TrueForAll(hints, done); i++) answer(game);
		Assert.True(Array.TrueForAll(hints, done));
		// On the tilt path, the button-steering step must stay incomplete.
		Assert.False(done(TutorialType.H_LEFT_RIGHT_BUTTON));

		// Waits up to 200 × 0.5 s = 100 s for the result screen.
		for (int i = 0; i < 200 && current() != UIGameComplete.instance; i++) game.Seconds(0.5f);
		Assert.Same(UIGameComplete.instance, current());
		// A fresh Driver reloads the folder, so these asserts read the saved values.
		new Driver(data).Seconds(1);	// the choice was saved with the result
		Assert.False(GameData.isHighwayButtonCtrl);
		Assert.True(done(TutorialType.H_HINT_FIRE));
	}

	[Fact]
	public void TheFirstResultScreenExplainsStarsAndLotteryAndTheLotteryItsSpinClaimAndBuyingMore()
	{
		Driver game = firstHighwayMission(Setup.NewDataFolder());
		// Up to 400 answer calls, until the result screen's GAME_COMPLETE step comes up.
		for (int i = 0; i < 400 && step() != TutorialType.GAME_COMPLETE; i++) answer(game);
		Assert.Same(UIGameComplete.instance, current());
		Assert.Contains("Each TASK completed", game.Screen());
		answer(game);
		Assert.Equal(TutorialType.GET_THREE_STARS_LOTTERY, step());
		game.Tap("btRetry");	// locked: only the lottery button goes on
		answer(game);
		game.Seconds(1);
		Assert.Same(UILottery.instance, current());
		Assert.Equal(TutorialType.LOTTERY_ENTER, step());
		answer(game);
		Assert.Equal(TutorialType.LOTTERY_SLIDE_ROTATE, step());
		// This drag spins the table; the wait that follows allows up to 30 × 0.5 s = 15 s for the
		// claim step.
		game.Drag(620, 240, 400, 460, 4);
		for (int i = 0; i < 30 && step() != TutorialType.LOTTERY_CLAIM; i++) game.Seconds(0.5f);
		answer(game);
		Assert.True(done(TutorialType.LOTTERY_CLAIM));
		// Each pass spins, waits 12 s and claims, until no spins remain. The out-of-spins step
		// then shows.
		while (GameData.remainRotateTableCount > 0)
		{
			game.Drag(620, 240, 400, 460, 4);
			game.Seconds(12);
			game.Tap("btClaim");
			game.Seconds(1);
		}
		Assert.Equal(TutorialType.LOTTERY_NEED_NOCE_MORE, step());
		Assert.Contains("Opportunities have been used up", game.Screen());
		answer(game);
		Assert.True(done(TutorialType.LOTTERY_NEED_NOCE_MORE));
	}

	// a player past the first gunner mission's and the carport's steps, with the first heavy weapon, from the chapter
	// screen through the carport into the gunner mission given
	static Driver laterGunnerMission(int mission)
	{
		Driver game = launch(Setup.NewDataFolder(), () => {
			GameData.unlockedMission = mission;
			GameData.boughtRocketList[0] = true;
			// Marks every step from G_WELCOM to G_RELOAD as complete, except G_USE_ADD_HEALTH and
			// G_HINT_BONUS_ZOMBIE, which later tests expect to see.
			for (int t = (int)TutorialType.G_WELCOM; t <= (int)TutorialType.G_RELOAD; t++) GameData.tutorialCompleteList[t] = t != (int)TutorialType.G_USE_ADD_HEALTH && t != (int)TutorialType.G_HINT_BONUS_ZOMBIE;
			for (int t = (int)TutorialType.CARPORT_ENTER; t <= (int)TutorialType.CARPORT_PLAY; t++) GameData.tutorialCompleteList[t] = true;
		});
		game.Tap("btStoryMode");
		game.Seconds(1);
		// Missions 0–4 sit in the row at y 288 and later ones at y 168. Mission 2 gives x = 400,
		// and mission 8 gives 8 % 5 = 3, so x = 520 and y = 168.
		game.TouchAt(160 + 120 * (mission % 5), mission < 5 ? 288 : 168);
		game.Seconds(3);
		game.Tap("btPlay");
		game.Seconds(5);
		Assert.Equal(3, Application.loadedLevel);
		if (current() == UICarIn.instance) game.TouchAt(400, 240);	// skips the car-in (night missions have none)
		game.Seconds(2);
		return game;
	}

	[Fact]
	public void FromMission3TheGunnerPointsAtTheHeavyWeaponButton()
	{
		Driver game = laterGunnerMission(2);
		game.Tap("btPlay");
		game.Seconds(1);
		Assert.Equal(TutorialType.G_SWITCH_WEAPON, step());
		// Time stands still while the switch-weapon step shows, and runs again once it is
		// answered.
		Assert.Equal(0, Time.timeScale);
		game.Tap("btGun");	// locked: only the heavy weapon button goes on
		answer(game);
		Assert.True(done(TutorialType.G_SWITCH_WEAPON));
		Assert.Equal(1, Time.timeScale);
		// After the switch, isGunEmitter is false.
		Assert.False(WeaponController.instance.isGunEmitter);
	}

	[Fact]
	public void TheFirstNightMissionAsksForNightVisionAndFromMission5TheItemsAreTaught()
	{
		Driver game = laterGunnerMission(8);
		// Both night-vision steps are answered before play, and then the task names are on screen.
		Assert.Equal(TutorialType.HINT_NIGHT_VISION, step());
		answer(game);
		Assert.Equal(TutorialType.OPEN_NIGHT_VISION, step());
		answer(game);
		Assert.True(done(TutorialType.OPEN_NIGHT_VISION));
		Assert.Contains("txtTaskName0", game.Screen());

		game.Tap("btPlay");
		game.Seconds(1);
		int grenades = GameData.handGrenades, mines = GameData.landmines;
		// The item steps must come in this order. For the grenade and landmine steps, answer drags
		// from their buttons.
		foreach (TutorialType t in new[] { TutorialType.G_HINT_ITEM, TutorialType.G_HINT_BLOOD, TutorialType.G_USE_ADD_HEALTH, TutorialType.G_HAND_GRENADE, TutorialType.G_LANDMIND })
		{
			Assert.Equal(t, step());
			// While the heal step shows, healFlag stands at half of property_health; after it is
			// answered, healFlag equals the full value.
			if (t == TutorialType.G_USE_ADD_HEALTH) Assert.Equal(0.5f * Car.instance.property_health, Car.instance.healFlag);
			answer(game);
		}
		Assert.Equal(TutorialType.NULL_STAR, step());
		Assert.Equal(Car.instance.property_health, Car.instance.healFlag);
		// Each drag uses up exactly one grenade and one landmine.
		Assert.Equal(grenades - 1, GameData.handGrenades);
		Assert.Equal(mines - 1, GameData.landmines);
		Assert.False(GameStateController.instance.isPauseCreateZombie);
		Assert.True(CameraController.instance.enabled);
	}

	[Fact]
	public void OnceTheHighwayTutorialIsPassedTheFirstCrashPointsAtTheDurability()
	{
		Driver game = launch(Setup.NewDataFolder(), () => {
			GameData.unlockedMission = 3;
			GameData.hasPassHighwayTutorial = true;
			// Marks every step complete except the crash hint, so that is the only step left to
			// show.
			for (int t = 0; t < TutorialController.TUTURIAL_AMOUNTS; t++) GameData.tutorialCompleteList[t] = t != (int)TutorialType.H_HINT_CAR_COLLIDE;
		});
		game.Tap("btStoryMode");
		game.Seconds(1);
		game.TouchAt(520, 288);	// mission 4, through the carport
		game.Seconds(3);
		game.Tap("btPlay");
		game.Seconds(5);
		game.Tap("btPlay");
		// Waits up to 100 s of game time for the crash step.
		for (int i = 0; i < 200 && step() != TutorialType.H_HINT_CAR_COLLIDE; i++) game.Seconds(0.5f);
		Assert.Contains("Crash reduces the vehicle's durability", game.Screen());
		// The health bar plays its highlight animation, and time stands still until the step is
		// answered.
		Assert.True(H_UIPlaying.instance.uiGetter.imgHealthProgress.animation.IsPlaying("tutorial_img_highlight"));
		Assert.Equal(0, Time.timeScale);
		answer(game);
		Assert.True(done(TutorialType.H_HINT_CAR_COLLIDE));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void HittingAFemaleOrFatZombieAndKillingTheBonusZombieShowTheirHints()
	{
		Driver game = laterGunnerMission(2);
		game.Tap("btPlay");
		game.Seconds(1);
		answer(game);	// the heavy weapon button, then back to the gun
		game.Tap("btGun");
		game.Seconds(1);
		TutorialType[] hints = { TutorialType.G_HINT_BONUS_ZOMBIE, TutorialType.G_HINT_FEMALE_ZOMBIE, TutorialType.G_HINT_FAT_ZOMBIE };
		for (int i = 0; i < 300 && !Array.TrueForAll(hints, done); i++)
		{
			// Whenever a step shows, it must be one of the three hints, and it is answered before
			// aiming again.
			if (step() != TutorialType.NULL_STAR)
			{
				Assert.Contains(step(), hints);
				answer(game);
				continue;
			}
			// the bonus zombie first, then a female or fat one (type2 1, 2), else the nearest
			Zombie target = null;
			foreach (Zombie z in ZombieListGetter.instance.getAllZombies())
				if (!z.hasDead && (target == null || rank(z) > rank(target) || rank(z) == rank(target) && z.getPos().sqrMagnitude < target.getPos().sqrMagnitude)) target = z;
			if (target == null) game.Seconds(0.5f);
			else
			{
				// Aims 0.8 units above the zombie's position, then holds fire briefly.
				GunnerTests.aimAt(game, target.getPos() + Vector3.up * 0.8f);
				game.Hold("btFire", 6);
			}
		}
		Assert.True(Array.TrueForAll(hints, done));
	}

	/// <summary>
	/// The bonus zombie ranks 2. A female or fat zombie ranks 1 only while its own hint is
	/// incomplete; FEMALE maps to the female hint and any other type2 to the fat hint. Once its
	/// hint is done, that kind drops to 0.
	/// </summary>
	static int rank(Zombie z) { return z.isBonusZombie ? 2 : z.type2 > 0 && !done(z.type2 == NorType.FEMALE ? TutorialType.G_HINT_FEMALE_ZOMBIE : TutorialType.G_HINT_FAT_ZOMBIE) ? 1 : 0; }
}
