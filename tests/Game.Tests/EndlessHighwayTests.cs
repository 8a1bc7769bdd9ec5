/*
 * Plays the endless highway from the menu. It checks that stages switch their section lists, car
 * speed, and zombie and bonus box strength, and that one stage in three is night with a lerped
 * light. It also checks the distance record and kilometre marks, what death saves, and how stages
 * wrap past the last one. startEndless sets the player state through MenuTests.launch, then taps
 * through to scene 4. endStage jumps the section controller to the end of the last section, so one
 * frame ends the stage.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The endless highway (issue 12): stages of sections, day and night, the kilometre marks, the record, death.
public class EndlessHighwayTests
{
	static UIBase current() { return MonoInstance<UISwitcher>.instance.getCurrentUI(true); }
	/// <summary>
	/// Shorthand for the highway state controller singleton used throughout.
	/// </summary>
	static H_GameStateController controller { get { return H_GameStateController.instance; } }

	/// <summary>The endless highway picked in the endless mode select and started from the carport, for a player past the
	/// tutorials with the given best distance; the run is driving when it returns.</summary>
	static Driver startEndless(string data, int best)
	{
		Driver game = MenuTests.launch(data, () =>
		{
			for (int i = 0; i < GameData.tutorialCompleteList.Length; i++) GameData.tutorialCompleteList[i] = true;
			GameData.hasPassHighwayTutorial = true;
			GameData.unlockedMission = 10;
			// The best distance is preset so that record checks have a known value to pass or not
			// pass.
			GameData.endless_H_max_distance = best;
		});
		game.Tap("btEndlessMode");
		game.Seconds(1);
		game.Tap("btEndless_H");
		game.Seconds(2);
		game.Tap("btPlay");
		game.Seconds(3);
		// The endless highway must load scene index 4.
		Assert.Equal(4, Application.loadedLevel);
		Assert.True(controller.isEndless);
		game.Tap("btPlay");
		game.Seconds(2);
		return game;
	}

	/// <summary>Drives to the end of the current stage's last section.</summary>
	static void endStage(Driver game)
	{
		H_SectionController sections = H_SectionController.instance;
		// Sets the index to the last section of the stage's list and the distance to that
		// section's full length, so the next frame sees the stage finished.
		sections.currentSectionIndex = sections.endless_sectionsData.Count - 1;
		sections.distanceFlag = sections.currentSection.length;
		game.Frames(1);
	}

	[Fact]
	public void EachStageDrivesItsOwnSectionsWithZombiesAndBoxesOfThatStage()
	{
		Driver game = startEndless(Setup.NewDataFolder(), 0);
		Assert.Same(H_Data.getEndlessSections(0)[0], H_SectionController.instance.currentSection);
		// The car starts at the carSpeed of the first section of stage 0.
		Assert.Equal(H_Data.getEndlessSections(0)[0].carSpeed, H_Car.speed);

		endStage(game);
		Assert.Equal(1, controller.endlessStage);
		Assert.Same(H_Data.getEndlessSections(1)[0], H_SectionController.instance.currentSection);
		game.Seconds(2);
		// The speed is checked only after two seconds, once the car has taken stage 1's first
		// section speed.
		Assert.Equal(H_Data.getEndlessSections(1)[0].carSpeed, H_Car.speed);

		// Clears the road so that every zombie seen after six seconds was made in stage 1. Its
		// health must match the stage-1 entry and differ from stage 0's.
		H_ZombieCreator.instance.destroyAll();
		game.Seconds(6);
		H_Zombie zombie = H_ZombieCreator.instance.usingAttackZombieList.Concat(H_ZombieCreator.instance.usingBonusZombieList).First();
		Assert.Equal(H_Data.getZombieProperty(zombie.type, 1).health, zombie.property_health);
		Assert.NotEqual(H_Data.getZombieProperty(zombie.type, 0).health, zombie.property_health);
		// Setting the box distance flag to 2000 brings a box on the next frame. Its count range
		// must be stage 1's and not stage 0's.
		H_Taximeter.instance.distanceCreateBonusBoxFlag = 2000;
		game.Frames(1);
		Assert.Equal(OthersPropertyData.getH_bonusBoxPropertyByIndex(1).bonusCountRangeList[0], H_Taximeter.instance.bounsBox.bonusCountRangeList[0]);
		Assert.NotEqual(OthersPropertyData.getH_bonusBoxPropertyByIndex(0).bonusCountRangeList[0], H_Taximeter.instance.bounsBox.bonusCountRangeList[0]);
	}

	[Fact]
	public void OneStageInThreeIsNightAndTheLightLerpsWhenTheStageChanges()
	{
		Driver game = startEndless(Setup.NewDataFolder(), 0);
		GUITexture night = NightMode.instance.imgNight;
		bool[] nights = new bool[3];
		for (int stage = 0; stage < 3; stage++)
		{
			nights[stage] = controller.isNightMode;
			// The mid-change light is checked only when night differs from the previous stage.
			// Half a second in, the overlay alpha must sit strictly inside 0.01 to 0.29, that is,
			// part way through the lerp.
			if (stage > 0 && nights[stage] != nights[stage - 1])
			{
				game.Seconds(0.5f);
				Assert.InRange(night.color.a, 0.01f, 0.29f);
			}
			game.Seconds(1);
			// After a further second the overlay colour must equal the exact night or day colour,
			// with the image enabled only at night.
			Assert.Equal(nights[stage] ? NightMode.instance.nightColor : NightMode.instance.dayColor, night.color);
			Assert.Equal(nights[stage], night.enabled);
			endStage(game);
		}
		// Of the three stages driven, exactly one is night.
		Assert.Equal(1, nights.Count(n => n));
	}

	[Fact]
	public void PassingTheBestShowsTheNewRecordAndEveryThousandMetresAMarkIsShown()
	{
		Driver game = startEndless(Setup.NewDataFolder(), 100);
		Assert.DoesNotContain("New Record!", game.Screen());
		game.Seconds(3);
		// Three seconds of driving must pass the preset best of 100 metres before the record text
		// appears.
		Assert.True(H_Taximeter.instance.distance > 100);
		Assert.Contains("New Record!", game.Screen());

		// 995 is 5 metres short of the first kilometre, so half a second later the notice and the
		// 1KM hint must show. 1995 likewise gives 2KM.
		H_Taximeter.instance.distance = 995;
		game.Seconds(0.5f);
		Assert.True(H_Taximeter.instance.ojTaxiemeterNotice.active);
		Assert.Equal("1KM", H_UIPlaying.instance.uiGetter.txtDistanceHint.text);
		Assert.True(H_UIPlaying.instance.uiGetter.ojDistanceHint.active);
		H_Taximeter.instance.distance = 1995;
		game.Seconds(0.5f);
		Assert.Equal("2KM", H_UIPlaying.instance.uiGetter.txtDistanceHint.text);
	}

	[Fact]
	public void DeathOffersSaveMeThenTheFailedScreenGivesDistanceAndBestWhichTheModeSelectShows()
	{
		string data = Setup.NewDataFolder();
		Driver game = startEndless(data, 50);
		game.Seconds(3);
		// Putting the car straight into its die state starts the death flow without driving into
		// zombies.
		H_Car.instance.stateMachine.changeState(H_CarStateDie.getInstance());
		game.Seconds(3);
		Assert.Same(UISureDialog.instance, current());
		Assert.Equal("1000 Save Me?", UISureDialog.instance.uiGetter.txtDescribe.text);

		game.Tap("btCancel");
		game.Seconds(6);
		Assert.Same(UIGameFailed.instance, current());
		// The distance truncated to an int becomes the saved best. distance2Str formats it the
		// same way for the Distance and Best labels.
		int distance = (int)H_Taximeter.instance.distance;
		string best = H_UIPlaying.distance2Str(distance);
		Assert.Equal(distance, GameData.endless_H_max_distance);
		Assert.Contains("\"Distance:" + best + "\"", game.Screen());
		Assert.Contains("\"Best: " + best + "\"", game.Screen());

		game.Tap("btExit");
		game.Seconds(3);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Same(UIGameMode.instance, current());
		Assert.Contains("\"Best: " + best + "\"", game.Screen());
		// A new Driver on the same data folder must read back the same best distance.
		new Driver(data).Seconds(1);
		Assert.Equal(distance, GameData.endless_H_max_distance);
	}

	[Fact]
	public void PastTheLastStageTheLastTwoStagesTakeTurns()
	{
		Driver game = startEndless(Setup.NewDataFolder(), 0);
		// Index of the last endless stage in the data list.
		int last = H_Data.endless_DataList.Length - 1;
		while (controller.endlessStage <= last) endStage(game);
		Assert.Same(H_Data.getEndlessSections(last - 1)[0], H_SectionController.instance.currentSection);
		endStage(game);
		Assert.Same(H_Data.getEndlessSections(last)[0], H_SectionController.instance.currentSection);
		endStage(game);
		Assert.Same(H_Data.getEndlessSections(last - 1)[0], H_SectionController.instance.currentSection);
	}

	[Fact]
	public void AShortRunKeepsTheBestWithoutTheRecordMarksAndRestartDrivesAFreshRun()
	{
		Driver game = startEndless(Setup.NewDataFolder(), 5000);
		game.Seconds(3);
		Assert.DoesNotContain("New Record!", game.Screen());
		H_Car.instance.stateMachine.changeState(H_CarStateDie.getInstance());
		game.Seconds(3);
		// Escape on the save-me dialog declines it, reaching the failed screen as Cancel does.
		game.Key(KeyCode.Escape);
		game.Seconds(6);
		Assert.Same(UIGameFailed.instance, current());
		Assert.False(UIGameFailed.instance.isNewRecord);
		Assert.Equal(5000, GameData.endless_H_max_distance);
		// A best of 5000 metres is shown as 5.00KM, and the unbeaten best stays saved.
		Assert.Contains("\"Best: 5.00KM\"", game.Screen());

		// Restart leads back through the carport, and its Play starts a new endless run at stage 0
		// with stage 0's first section.
		game.Tap("btRestart");
		game.Seconds(3);
		game.Tap("btPlay");
		game.Seconds(3);
		Assert.Equal(4, Application.loadedLevel);
		Assert.True(controller.isEndless);
		Assert.Equal(0, controller.endlessStage);
		Assert.Same(H_Data.getEndlessSections(0)[0], H_SectionController.instance.currentSection);
	}
}
