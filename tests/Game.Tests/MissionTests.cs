/*
 * Covers GameController's career progress and the store's coin purchase. Each test starts a Driver
 * on a fresh data folder and works on shared static state. The career tests set the career level
 * or unlocked mission, then call completeCurrentMission with a star count. The first test also
 * saves and starts a second Driver on the same folder to check that stars, unlocks and level
 * reload. StoreTests taps through to the store and expects coins only after the pay bridge's test
 * hook allows a charge.
 */
using Xunit;

// The career rules of GameController and the save they leave behind (jobs 21, 34).
public class MissionTests
{
	[Fact]
	public void CompletingAMissionKeepsTheBestStarsUnlocksTheNextAndSurvivesANewRun()
	{
		string data = Setup.NewDataFolder();
		new Driver(data);
		GameController.init();
		GameController.setCareerLevel(0);
		// Completing mission 0 with 2 stars moves both the unlocked mission and the career level
		// from 0 to 1.
		GameController.completeCurrentMission(2);
		Assert.Equal(1, GameController.getUnlockedMission());
		Assert.Equal(1, GameController.getCareerLevel());

		GameController.setCareerLevel(0);
		// Replaying mission 0 with only 1 star must keep the earlier 2 stars, since the best
		// result is kept.
		GameController.completeCurrentMission(1);
		Assert.Equal(2, GameController.getMissionStar(0));
		// The save is written before the second Driver reads the same folder, so the reload checks
		// what was stored.
		GameData.saveAllData();

		new Driver(data);
		GameController.init();
		Assert.Equal(2, GameController.getMissionStar(0));
		Assert.Equal(1, GameController.getUnlockedMission());
		Assert.Equal(1, GameController.getCareerLevel());
	}

	[Fact]
	public void UnlocksFollowTheMissionTables()
	{
		new Driver(Setup.NewDataFolder());
		GameController.init();
		Assert.False(GameController.isRocketCarportUnlocked());
		GameController.setCareerLevel(1);
		// The unlocked mission is written straight into GameData so that it equals the career
		// level before completing.
		GameData.unlockedMission = 1;
		GameController.completeCurrentMission(3);
		Assert.True(GameController.isRocketCarportUnlocked());
		// The end-game hint text must contain the first rocket's name.
		Assert.Contains(GameController.rocketNameList[0], GameController.endGameUnlockHint);
		Assert.True(GameController.isMissionGunner(2));
		Assert.False(GameController.isMissionGunner(1));
	}

	[Fact]
	public void TheLastMissionStaysCurrent()
	{
		new Driver(Setup.NewDataFolder());
		GameController.init();
		GameController.setCareerLevel(79);
		GameData.unlockedMission = 79;
		Assert.True(GameController.isFinnalMission());
		// Completing mission 79 leaves the level and the unlock at 79 rather than moving past it.
		GameController.completeCurrentMission(3);
		Assert.Equal(79, GameController.getCareerLevel());
		Assert.Equal(79, GameController.getUnlockedMission());
	}
}

// GameController.buyMoney through the pay bridge: coins only when the pay SDK answers paid (job 4).
public class StoreTests
{
	[Fact]
	public void ACoinPackIsCreditedOnlyWhenThePaySdkAnswersPaid()
	{
		Driver game = new Driver(Setup.NewDataFolder());
		game.Seconds(5);
		game.Tap("btStoryMode");
		game.Seconds(1);
		game.Tap("btStore");
		game.Seconds(1);
		game.Tap("btBuy1");
		// With no charge allowed, the first tap credits nothing.
		Assert.Equal(0, GameData.money);

		// One charge is allowed here, and the second tap credits COINS_ADD[1]; the third tap
		// leaves money unchanged, so the allowance covers a single charge.
		com.off.OffPaySdk2.OffPayApi.allowNextChargeForTest();
		game.Tap("btBuy1");
		Assert.Equal(Platform.COINS_ADD[1], GameData.money);
		// The header's coin text must show the new amount as well.
		Assert.Equal(Platform.COINS_ADD[1].ToString(), UIHead.instance.uiGetter.txtCoins.text);

		game.Tap("btBuy1");
		Assert.Equal(Platform.COINS_ADD[1], GameData.money);
	}
}
