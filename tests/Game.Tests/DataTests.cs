/*
 * Checks that the game's tables come from a fresh data folder. They cover gunner levels and
 * endless preset waves, highway levels, zombie properties and endless sections, and gun, rocket,
 * car and zombie properties scaled by upgrade levels. They also cover car weights read under a
 * comma-decimal culture, and item and bonus box properties. The constructor builds a Driver over a
 * new folder, and xUnit makes a new instance for each fact, so every test reads its own copy.
 */
using UnityEngine;
using Xunit;

// Job 33: levels, zombies, cars, guns, heavy weapons, items and boxes are read from the data files.
public class DataTests
{
	public DataTests() { new Driver(Setup.NewDataFolder()); }

	[Fact]
	public void GunnerLevelsAndEndlessStagesComeFromTheLevelFiles()
	{
		ZombieLevelData level = ZombieData.getLevelData(0);
		Assert.NotEmpty(level.waveDataList);
		Assert.Equal(level.waveDataList.Length, level.waveStartTimeList.Length);
		Assert.Equal(level.levelTaskIndexList.Length, level.levelTaskConditionList.Length);
		Assert.Equal(3, level.presetCountList.Length);
		// A high index such as 500 must give the very same object as index 9, not a new or missing
		// entry.
		Assert.Same(ZombieData.getLevelData(9), ZombieData.getLevelData(500));

		// The endless preset table is parsed here before being read. Its first dimension is the
		// stage row and its second the wave, as presetOf in the endless gunner tests reads it.
		DataParser.parseEndless_Gunner();
		Assert.True(ZombieData.endless_presetWaveList.GetLength(0) > 1);
		Assert.True(ZombieData.endless_presetWaveList[0, 0].amountsList[0] > 0);
	}

	[Fact]
	public void HighwayLevelsZombiesAndEndlessSectionsComeFromTheirFiles()
	{
		H_LevelData level = H_Data.getLevelData(0);
		Assert.NotEmpty(level.sectionList);
		Assert.True(level.sectionList[0].length > 0);
		Assert.True(H_Data.getZombieProperty(0).health > 0);

		DataParser.parseEndless_Highway();
		Assert.True(H_Data.getEndlessSections(1).Count > 0);
	}

	[Fact]
	public void WeaponCarAndZombieTablesFollowTheUpgradeLevels()
	{
		WeaponProperty gun0 = GameController.getGunProperty(0);
		// gun0 was read before slot 2 of gun 0 is raised to 5, so the second lookup must reflect
		// the new upgrade level with higher damage.
		GameData.gunLevelList[0, 2] = 5;
		Assert.True(GameController.getGunProperty(0).damage > gun0.damage);
		Assert.True(GameController.getRocketProperty(GreatWeaponType.LASER).damage > 0);

		CarProperty car = PropertyData.getAllCarProperty(0, new int[] { 0, 0, 0 });
		// The array holds per-part upgrade levels, and raising the first from 0 to 5 must raise
		// the car's health.
		Assert.True(PropertyData.getAllCarProperty(0, new int[] { 5, 0, 0 }).health > car.health);

		ZombieProperty zombie = PropertyData.getZombieProperty((int)ObjectType.ZOMBIE_L1, NorType.FAT);
		Assert.True(zombie.health > 0);
		Assert.Equal(5, zombie.bonusProbabilityList.Length);
	}

	[Fact]
	public void TheFilesReadTheSameOnADeviceWithACommaDecimalLocale()
	{
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// This is a clone of the current culture with comma decimals and dot grouping. The car
		// weight must still read as 3.5, and the finally restores the culture for later tests.
		System.Globalization.CultureInfo comma = (System.Globalization.CultureInfo)culture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		System.Globalization.CultureInfo.CurrentCulture = comma;
		try
		{
			Assert.Equal(3.5f, DataParser.parseCar()[0, 1].H_weight);
		}
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void ItemAndBoxPropertiesComeFromTheOthersFile()
	{
		Assert.True(OthersPropertyData.getCareerHandGrenadeProperty().damage > 0);
		Assert.True(OthersPropertyData.getCareerLandmineProperty().damageRadius > 0);
		Assert.Equal(5, OthersPropertyData.getCareerG_bonusBoxProperty().bonusWeightList.Length);
		Assert.NotNull(OthersPropertyData.getH_bonusBoxPropertyByIndex(99).bonusCountRangeList);
	}
}
