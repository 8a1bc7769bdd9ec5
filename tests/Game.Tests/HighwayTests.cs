/*
 * Drives the highway mission end to end through a Driver. startHighway boots a fresh save, marks
 * every tutorial done, unlocks mission 1 and taps into the highway scene, and each test then plays
 * on from the prepare screen. The until helper advances game time in tenth-second steps while
 * polling a condition, so tests wait on game events rather than fixed delays. Tests read and set
 * GameData, H_Car and other singletons directly, so each one starts from its own new data folder.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The highway career mission (jobs 26-29): drive, zombies, road blocks, nitro, repair, gun, arrival and death.
public class HighwayTests
{
	static UIBase current() { return MonoInstance<UISwitcher>.instance.getCurrentUI(true); }
	static H_Car car { get { return H_Car.instance; } }

	/// <summary>Mission 2 (the first highway mission) picked in the chapter screen, for a player past the tutorials.</summary>
	internal static Driver startHighway(string data, bool passedHighwayTutorial = true)
	{
		Driver game = new Driver(data);
		game.Seconds(5);
		// Every tutorial is marked complete so no hint dialog gets between the taps below and the
		// chapter screen.
		for (int i = 0; i < GameData.tutorialCompleteList.Length; i++) GameData.tutorialCompleteList[i] = true;
		GameData.hasPassHighwayTutorial = passedHighwayTutorial;
		// One unlocked mission makes the touch below land on a selectable mission; the level index
		// check after it fails the test if the scene switch did not happen.
		GameData.unlockedMission = 1;
		game.Tap("btStoryMode");
		game.Seconds(1);
		game.TouchAt(280, 288);
		game.Seconds(3);
		Assert.Equal(4, Application.loadedLevel);
		return game;
	}

	/// <summary>
	/// Polls done once per 0.1 s of game time for at most seconds * 10 steps, for example 300 steps
	/// for 30 seconds, then asserts it; if done is already true no time passes.
	/// </summary>
	internal static void until(Driver game, Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 10 && !done(); i++) game.Seconds(0.1f);
		Assert.True(done());
	}

	[Fact]
	public void PlayDrivesAtTheSectionSpeedSteeredByButtonsOrTiltWithDistanceOnScreen()
	{
		Driver game = startHighway(Setup.NewDataFolder());
		Assert.Same(UIPrepare.instance, current());
		Assert.Contains(H_TaskSystem.instance.getCurrentTaskLongNames()[0], game.Screen());

		game.Tap("btPlay");
		game.Seconds(3);
		Assert.Same(H_UIPlaying.instance, current());
		// Right after play the car runs at exactly the first section's configured speed.
		Assert.Equal(H_Data.getLevelData(0).sectionList[0].carSpeed, H_Car.speed);
		game.Hold("btRight", 20);
		Assert.True(car.transform.position.x > 1);

		// Switching off button control hands steering to the tilt sensor; a positive tilt moves
		// the car to negative x.
		GameData.isHighwayButtonCtrl = false;
		game.Tilt(0, 0.5f, 0);
		game.Seconds(1.5f);
		Assert.True(car.transform.position.x < 0);
		string screen = game.Screen();
		Assert.Contains("text txtDistance ", screen);
		Assert.Matches("txtDistance .*\"1[0-9][0-9]M\"", screen);
		Assert.Matches("txtDistanceProgress .*\"[5-9]%\"", screen);
	}

	[Fact]
	public void ZombiesJumpOnAndShakeTheCarNitroThrowsThemOffAndARefillIsBoughtWithCoins()
	{
		Driver game = startHighway(Setup.NewDataFolder());
		game.Tap("btPlay");
		// Waits until at least two zombies hang on the car and the car is in its raise-down state,
		// which is when the shake angle is expected to be nonzero.
		until(game, () => car.getHangedZombieCount() >= 2 && car.stateMachine.isInState(H_CarStateRaiseDown.getInstance()), 30);
		Assert.True(car.shakeHelper.localEulerAngles.z != 0);
		int kills = H_Collector.instance.totalKilledZombieCount;

		int hanged = car.getHangedZombieCount();
		game.Tap("btSpeedUp");
		game.Seconds(0.5f);
		Assert.Equal(0, car.getHangedZombieCount());
		// Every zombie thrown off by the nitro counts as a kill, so the total rises by exactly the
		// number that were hanging.
		Assert.Equal(kills + hanged, H_Collector.instance.totalKilledZombieCount);
		Assert.Contains("\"+\"", game.Screen());

		// With the nitro spent, the next tap opens a paid refill dialog: 600 coins minus the 500
		// price leaves 100.
		GameData.money = 600;
		game.Seconds(1);
		game.Tap("btSpeedUp");
		Assert.Same(UISureDialog.instance, current());
		Assert.Equal("500 Fill Up?", UISureDialog.instance.uiGetter.txtDescribe.text);
		// The dialog freezes the game at time scale 0 until it is answered, and confirming
		// restores 1.
		Assert.Equal(0, Time.timeScale);
		game.Tap("btOk");
		game.Seconds(0.5f);
		Assert.Equal(100, GameData.money);
		Assert.Equal(car.property_speedUpAmounts, car.currentSpeedUp);
		Assert.Equal(1, Time.timeScale);
		Assert.Same(H_UIPlaying.instance, current());
	}

	[Fact]
	public void AMiddleCrashCostsHealthABagRepairsItAndTheCrashedBlockComesBackWhole()
	{
		Driver game = startHighway(Setup.NewDataFolder());
		GameData.isHighwayButtonCtrl = false;
		game.Tap("btPlay");
		game.Seconds(2);
		// A short tilt nudges the car sideways into a road block; health starts at 2 and the first
		// crash leaves 1.
		game.Tilt(0, 0.3f, 0);
		game.Frames(10);
		game.Tilt(0, 0, 0);
		until(game, () => car.healthCollision < 2, 30);
		H_RoadBlock block = car.blockCollsionCar;
		Assert.Equal(1, car.healthCollision);
		Assert.Equal(1, GameData.healthBags);

		// One health bag restores a point of health and the counter on screen drops to x0.
		game.Tap("btHealthAdd");
		Assert.Equal(2, car.healthCollision);
		Assert.Equal(0, GameData.healthBags);
		Assert.Contains("\"x0\"", game.Screen());

		// Tilting back the other way keeps the car clear while the crashed block is recycled; it
		// must return far ahead with physics, collider and visibility reset.
		game.Tilt(0, -0.3f, 0);
		game.Frames(10);
		game.Tilt(0, 0, 0);
		until(game, () => H_RoadBlockCreator.instance.usingList.Contains(block) && block.transform.position.z > 100, 60);
		Assert.True(block.rigidbody.isKinematic);
		Assert.True(block.collider.enabled);
		Assert.False(block.hasHide);
	}

	[Fact]
	public void TheCollectorFillsByDistanceAndFireMakesTheGunShootTheZombiesAhead()
	{
		Driver game = startHighway(Setup.NewDataFolder());
		game.Tap("btPlay");
		// The collector fills as distance is covered; once full, the fire button appears and
		// firing starts the gun.
		until(game, () => H_Collector.instance.isProgressFull, 60);
		game.Seconds(1);
		Assert.Contains("button btFire ", game.Screen());
		game.Tap("btFire");
		Assert.True(H_Gun.instance.isShooting);
		// Success means some bonus or attack zombie more than 40 units ahead has lost health, and
		// firing has drained the collector below full.
		until(game, () => H_ZombieCreator.instance.usingBonusZombieList.Concat(H_ZombieCreator.instance.usingAttackZombieList)
			.Any(z => z.healthFlag < z.property_health && z.transform.position.z > 40), 10);
		Assert.True(H_Collector.instance.progress < 1);
	}

	[Fact]
	public void ArrivingWinsWithStarsFromTasksAndSavesTheRewardsAndTheTutorialPass()
	{
		string data = Setup.NewDataFolder();
		// Starting without the highway tutorial pass checks that winning the mission saves that
		// pass.
		Driver game = startHighway(data, false);
		game.Tap("btPlay");
		until(game, () => current() == UIGameComplete.instance, 80);
		// Stars are one for arriving plus one for each completed task.
		int stars = 1 + H_TaskSystem.instance.getCurrentCompleteCount();
		int money = H_GameStateController.instance.moneyAdd;
		Assert.True(money >= GameController.missionBonusList[1]);
		game.Seconds(6);
		Assert.Contains("MISSION 2", game.Screen());
		Assert.Contains("\"+" + money + "\"", game.Screen());

		// A new Driver on the same folder reloads the save, proving the coins, stars, unlocked
		// mission and tutorial pass were written to disk.
		new Driver(data).Seconds(1);
		Assert.Equal(money, GameData.money);
		Assert.Equal(stars, GameController.getMissionStar(1));
		Assert.Equal(2, GameController.getUnlockedMission());
		Assert.True(GameData.hasPassHighwayTutorial);
	}

	[Fact]
	public void PauseStopsTheRunAndDeathOffersSaveMeForCoinsThenTheFailedScreen()
	{
		Driver game = startHighway(Setup.NewDataFolder());
		GameData.isHighwayButtonCtrl = false;
		GameData.money = 1500;
		game.Tap("btPlay");
		game.Seconds(2);
		game.Tap("btPause");
		game.Seconds(0.5f);
		Assert.Same(UIPause.instance, current());
		Assert.Equal(0, Time.timeScale);
		// The back key closes the pause screen and resumes play at normal time scale.
		game.Key(KeyCode.Escape);
		game.Seconds(0.5f);
		Assert.Same(H_UIPlaying.instance, current());
		Assert.Equal(1, Time.timeScale);

		game.Tilt(0, 0.3f, 0);
		game.Frames(10);
		game.Tilt(0, 0, 0);
		// The tilt steers the car into blocks until it dies and the save-me dialog opens.
		until(game, () => current() == UISureDialog.instance, 60);
		game.Seconds(1);
		Assert.True(car.hasDie);
		Assert.Equal("1000 Save Me?", UISureDialog.instance.uiGetter.txtDescribe.text);
		game.Tap("btOk");
		game.Seconds(3);
		// The first save costs 1000 coins, so 1500 leaves 500; the car revives with full health
		// and keeps moving.
		Assert.Equal(500, GameData.money);
		Assert.False(car.hasDie);
		Assert.Equal(2, car.healthCollision);
		Assert.True(H_Car.speed > 0);

		until(game, () => current() == UISureDialog.instance, 60);
		game.Seconds(1);
		// The second death in the same run doubles the price to 2000, and cancelling leads to the
		// failed screen showing the distance driven.
		Assert.Equal("2000 Save Me?", UISureDialog.instance.uiGetter.txtDescribe.text);
		game.Tap("btCancel");
		game.Seconds(6);
		Assert.Same(UIGameFailed.instance, current());
		Assert.Contains("\"" + H_UIPlaying.distance2Str((int)H_Taximeter.instance.distance) + "\"", game.Screen());
	}
}
