using System;
using UnityEngine;
using Xunit;

// Job 32: the first-time tutorial chains of the menu, gunner, highway and lottery, walked through by touches.
public class TutorialTests
{
	static UIBase current() { return MonoInstance<UISwitcher>.instance.getCurrentUI(true); }
	static TutorialType step() { return TutorialController.instance.currentTutorialType; }
	static bool done(TutorialType t) { return GameData.tutorialCompleteList[(int)t]; }

	// a save left by earlier runs, then a launch on it past the fake loading
	static Driver launch(string data, Action save)
	{
		new Driver(data);
		GameController.init();
		save();
		GameData.saveAllData();
		Driver game = new Driver(data);
		game.Seconds(5);
		return game;
	}

	[Fact]
	public void TheMenuPointsAtTheEndlessModeOnceItUnlocksAndExplainsTheModeSelect()
	{
		string data = Setup.NewDataFolder();
		Driver game = launch(data, () => GameData.unlockedMission = 10);
		Assert.Equal(TutorialType.PRESS_ENDLESS_MODE_BUTTON, step());
		Assert.Contains("ENDLESS chanllenge", game.Screen());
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
		Assert.True(GameStateController.instance.isPauseCreateZombie);
		game.Tap("btFire");
		game.Seconds(1);
		Assert.False(GameStateController.instance.isPauseCreateZombie);

		// the zombies come from behind, where the camera looks: fire until the hints of aiming, reloading and damage were shown
		TutorialType[] hints = { TutorialType.G_HINT_FIRE, TutorialType.G_RELOAD, TutorialType.G_FIRST_BLOOD };
		for (int i = 0; i < 60 && !Array.TrueForAll(hints, done); i++) game.Hold("btFire", 40);
		Assert.True(Array.TrueForAll(hints, done));
		Assert.Equal(3, Application.loadedLevel);
	}
}
