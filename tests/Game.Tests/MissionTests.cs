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
		GameController.completeCurrentMission(2);
		Assert.Equal(1, GameController.getUnlockedMission());
		Assert.Equal(1, GameController.getCareerLevel());

		GameController.setCareerLevel(0);
		GameController.completeCurrentMission(1);
		Assert.Equal(2, GameController.getMissionStar(0));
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
		GameData.unlockedMission = 1;
		GameController.completeCurrentMission(3);
		Assert.True(GameController.isRocketCarportUnlocked());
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
		GameController.completeCurrentMission(3);
		Assert.Equal(79, GameController.getCareerLevel());
		Assert.Equal(79, GameController.getUnlockedMission());
	}
}
