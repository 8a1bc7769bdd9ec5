/*
 * Plays the endless gunner from the menu into the Gunner scene. It checks that waves follow preset
 * stages and that a stage end fades into the next stage with its own night setting, box health and
 * zombie strength. It also checks that death leads through the save-me dialog to the failed screen
 * and a saved best wave count. playEndless sets tutorials and unlocks on the live GameData before
 * tapping through, clearWave forces the current wave to end, and presetOf maps a running wave back
 * to its stage row.
 */
using UnityEngine;
using Xunit;

// The endless gunner (job 30): menu, endless mode select, carport Play, Loading, the Gunner scene in ENDLESS_G.
public class EndlessGunnerTests
{
	/// <summary>
	/// The current screen from the switcher; tests compare it by reference with each screen's
	/// singleton instance.
	/// </summary>
	static UIBase current() { return MonoInstance<UISwitcher>.instance.getCurrentUI(true); }

	/// <summary>A returning player (endless unlocked, tutorials done) picks the endless gunner and taps Play.</summary>
	static Driver playEndless()
	{
		Driver game = new Driver(Setup.NewDataFolder());
		game.Seconds(5);
		// Tutorials are marked done and missions unlocked after the menu has had five seconds,
		// before any tap reaches the endless buttons.
		for (int i = 0; i < GameData.tutorialCompleteList.Length; i++) GameData.tutorialCompleteList[i] = true;
		GameData.unlockedMission = 10;
		game.Tap("btEndlessMode");
		game.Seconds(1);
		game.Tap("btEndless_G");
		game.Seconds(1);
		game.Tap("btPlay");
		game.Seconds(2);
		Assert.Equal(3, Application.loadedLevel);
		// A touch skips the car-in intro so that the prepare screen is current.
		game.TouchAt(400, 300);
		game.Seconds(2);
		Assert.Same(UIPrepare.instance, current());
		game.Tap("btPlay");
		return game;
	}

	/// <summary>Kills every walking zombie by a head hit through the game's damage call, until the wave count moves on.</summary>
	static void clearWave(Driver game)
	{
		int wave = ZombieLevel.instance.waveIndex;
		// Runs at most 200 half-second steps. Each pass hits every live non-bonus zombie just
		// above its head point for 1000 damage, and stops as soon as the wave index changes so
		// zombies of the next wave are left alone.
		for (int i = 0; i < 200 && ZombieLevel.instance.waveIndex == wave; i++)
		{
			game.Seconds(0.5f);
			foreach (Zombie z in ZombieListGetter.instance.getAllZombies())
				if (!z.isBonusZombie && !z.hasDead && ZombieLevel.instance.waveIndex == wave) z.onShoot(z.headPoint.position + Vector3.up * 0.1f, 1000);
		}
	}

	static int presetOf(ZombieWaveData wave, int w)
	{
		// Returns the stage row whose wave w is this exact object (reference compare), or -1 when
		// no row holds it.
		for (int s = 0; s < ZombieData.endless_presetWaveList.GetLength(0); s++)
			if (ZombieData.endless_presetWaveList[s, w] == wave) return s;
		return -1;
	}

	[Fact]
	public void WavesComeByPresetStagesAndAStageEndFadesToTheNextStageWithItsLightAndStrength()
	{
		Driver game = playEndless();
		Assert.True(GameStateController.instance.isEndless);
		game.Seconds(4);
		Assert.Contains("\"WAVES:1\"", game.Screen());
		int stage0 = presetOf(ZombieWave.instance.waveData, 0);
		Assert.True(stage0 >= 0);
		// The night overlay image is enabled exactly when the stage is a night stage.
		Assert.Equal(GameStateController.instance.isNightMode, NightMode.instance.imgNight.enabled);

		clearWave(game);
		Assert.Equal("Wave Clear", InfoHintController.instance.txt.text);
		game.Seconds(4);
		Assert.Same(ZombieData.endless_presetWaveList[stage0, 1], ZombieWave.instance.waveData);
		Assert.Contains("\"WAVES:2\"", game.Screen());
		clearWave(game);
		game.Seconds(4);
		clearWave(game);
		// After three cleared waves the stage counter is 1 and the black fade animation plays.
		Assert.Equal(1, GameStateController.instance.endlessStage);
		Assert.Equal("Stage End", InfoHintController.instance.txt.text);
		Assert.True(GameStateController.instance.imgEndlessBlack.animation.isPlaying);
		bool night0 = GameStateController.instance.isNightMode;

		game.Seconds(1.1f);
		Assert.Equal("Stage Start", InfoHintController.instance.txt.text);
		Assert.Equal(GameStateController.instance.isNightMode, NightMode.instance.imgNight.enabled);
		// Two night stages in a row must not happen.
		Assert.False(night0 && GameStateController.instance.isNightMode);
		int boxes = 0;
		foreach (BonusBox box in Object.FindObjectsOfType(typeof(BonusBox)))
		{
			if (!box.gameObject.activeSelf) continue;
			boxes++;
			// Every active box carries the stage-1 box health, rounded to an int for comparison.
			Assert.Equal(Mathf.RoundToInt(OthersPropertyData.getG_bonusBoxPropertyByIndex(1).health), box.health);
		}
		Assert.True(boxes > 0);
		game.Seconds(6);
		Assert.Contains("\"WAVES:4\"", game.Screen());
		int stage1 = presetOf(ZombieWave.instance.waveData, 0);
		// The new stage's first wave must come from a different preset row than the first stage.
		Assert.NotEqual(stage0, stage1);
		Assert.True(stage1 >= 0);
		foreach (Zombie z in ZombieListGetter.instance.getAllZombies())
			if (!z.isBonusZombie)
				Assert.Equal(PropertyData.getZombieProperty((int)z.type, z.type2, 1).health, z.property_health);
	}

	static void dieAndGiveUp(Driver game, string price = "1000")
	{
		// An attack equal to the car's full health kills it, which opens the save-me dialog after
		// 1.5 seconds.
		Car.instance.onAttacked(Car.instance.property_health);
		game.Seconds(1.5f);
		Assert.Same(UISureDialog.instance, current());
		// The first offer in a run costs 1000 and the second costs 2000, as the callers pass.
		Assert.Equal(price + " Save Me?", UISureDialog.instance.uiGetter.txtDescribe.text);
		game.Tap("btCancel");
		game.Seconds(6);
		Assert.Same(UIGameFailed.instance, current());
	}

	[Fact]
	public void DeathGoesBySaveMeToTheWavesSurvivedAndANewBestIsSavedAndShownInTheModeSelect()
	{
		Driver game = playEndless();
		game.Seconds(4);
		clearWave(game);
		Car.instance.onAttacked(Car.instance.property_health);
		game.Seconds(1.5f);
		// Money is set just before OK so that the 1000 price can be paid; the car comes back with
		// its heal flag at full health.
		GameData.money = 1000;
		game.Tap("btOk");
		game.Seconds(1);
		Assert.Same(UIPlaying.instance, current());
		Assert.Equal(Car.instance.property_health, Car.instance.healFlag);
		dieAndGiveUp(game, "2000");
		// With one wave cleared and death in the second wave, the count reported is 2.
		Assert.Equal("Waves Survived: 2", UIGameFailed.instance.uiGetter.txtRecordCurrent.text);
		Assert.Equal("Best: 2", UIGameFailed.instance.uiGetter.txtRecordBest.text);
		Assert.True(UIGameFailed.instance.isNewRecord);
		// Prefs are listed as key, tab, value and newline, so this checks the saved best wave
		// count.
		Assert.Contains("endless_g_max_waves\t2\n", game.Prefs());
		game.Tap("btExit");
		game.Seconds(2);
		Assert.Same(UIGameMode.instance, current());
		Assert.Equal("Best: 2 waves", UIGameMode.instance.uiGetter.txtRecordGunner.text);

		// a shorter run keeps the best, without the new-record mark
		game.Tap("btEndless_G");
		game.Seconds(1);
		game.Tap("btPlay");
		game.Seconds(2);
		game.TouchAt(400, 300);
		game.Seconds(2);
		game.Tap("btPlay");
		game.Seconds(4);
		// This run dies in the first wave at the first offer price of 1000, giving 1 wave against
		// the kept best of 2.
		dieAndGiveUp(game);
		Assert.Equal("Waves Survived: 1", UIGameFailed.instance.uiGetter.txtRecordCurrent.text);
		Assert.Equal("Best: 2", UIGameFailed.instance.uiGetter.txtRecordBest.text);
		Assert.False(UIGameFailed.instance.isNewRecord);
		Assert.Contains("endless_g_max_waves\t2\n", game.Prefs());
	}
}
