/*
 * Launches the game from a fresh data folder and checks what the main menu shows. LaunchShows… and
 * MusicStays… first run a Driver once to create the save, change GameData, call saveAllData, then
 * launch a second Driver on the same folder so the menu reflects the saved coins and music
 * setting.
 */
using com.offsdk;
using UnityEngine;
using Xunit;

// Job 1: launch into the main menu; jobs 8 and 34 as far as the launch shows them.
public class LaunchTests
{
	static UIBase current() { return MonoInstance<UISwitcher>.instance.getCurrentUI(true); }

	[Fact]
	public void LaunchShowsTheMainMenuWithTheSavedCoinsAndMusicAndAsksForTheMenuAd()
	{
		string data = Setup.NewDataFolder();
		Driver game = new Driver(data);
		game.Seconds(5);
		GameData.money = 1500;
		GameData.saveAllData();

		game = new Driver(data);
		// Before any game time has passed nothing is on screen; the menu appears only after the
		// loading seconds run.
		Assert.Equal("", game.Screen());
		game.Seconds(5);
		string screen = game.Screen();
		foreach (string bt in new[] { "btStoryMode", "btEndlessMode", "btSetting", "btRate", "btMoreGames", "btTimeLimitedOffer" })
			Assert.Contains("button " + bt + " ", screen);
		Assert.Equal("1500", UIHead.instance.uiGetter.txtCoins.text);
		Assert.True(AudioController.instance.audioMenu.isPlaying);
		// Exactly one full-screen ad request has been recorded by the launch.
		Assert.Equal(new[] { "10" }, OffSdkApi.shownFullAds);

		game.Tap("btSetting");
		game.Seconds(1);
		Assert.Same(UISetting.instance, current());
	}

	[Fact]
	public void TheBackKeyOnTheMainMenuOpensTheExitDialogWhoseOkQuits()
	{
		Driver game = new Driver(Setup.NewDataFolder());
		game.Seconds(5);
		game.Key(KeyCode.Escape);
		game.Seconds(1);
		Assert.Same(UIExitGameDialog.instance, current());
		game.Tap("btCancel");
		game.Seconds(1);
		Assert.Same(UIMainMenu.instance, current());

		game.Key(KeyCode.Escape);
		game.Seconds(1);
		game.Tap("btOk");
		// OK on the exit dialog asks the engine to quit rather than switching screens.
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void MusicStaysOffWhenTheSaveSaysSo()
	{
		string data = Setup.NewDataFolder();
		new Driver(data).Seconds(5);
		GameData.isMusicOn = false;
		GameData.saveAllData();

		new Driver(data).Seconds(5);
		Assert.False(AudioController.instance.audioMenu.isPlaying);
	}
}
