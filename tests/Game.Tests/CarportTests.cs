/*
 * Each test builds a save at mission 20 with the carport and menu tutorials marked done, applies
 * its own money or progress, relaunches, and opens mission 3 from story mode, which lands in the
 * carport scene (level 1). From there it taps or presses Escape through the upgrade, sure, unlock,
 * store and carport views. It then checks the shown models, screen texts, bar widths, money and
 * current types. Several tests start a new Driver on the same folder to show a change was saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 11-15 (and the carport's first-visit tutorial): from the menu through story mode and mission 3 into the carport.
public class CarportTests
{
	/// <summary>
	/// The UI view the switcher currently shows, for comparing with a view's instance.
	/// </summary>
	static UIBase current() { return MonoInstance<UISwitcher>.instance.getCurrentUI(true); }
	static P_UIUpgradeGetter view() { return P_UIUpgrade.instance.uiGetter; }

	// a save at mission 20 with the carport and menu tutorials done, changed by progress, then a launch into the carport
	static Driver toCarport(string data, Action progress)
	{
		new Driver(data).Seconds(5);
		GameData.unlockedMission = 20;
		// The loop marks every tutorial whose enum value lies between CARPORT_ENTER and
		// ENTER_MODE_SELECT, so it depends on the enum's order.
		for (int t = (int)TutorialType.CARPORT_ENTER; t <= (int)TutorialType.ENTER_MODE_SELECT; t++) GameData.tutorialCompleteList[t] = true;
		// progress runs after the defaults above, so it can override them, for example reopening
		// the carport tutorials.
		progress();
		// Saving before the second Driver is what makes the changes survive the relaunch below.
		GameData.saveAllData();

		Driver game = new Driver(data);
		game.Seconds(5);
		game.Tap("btStoryMode");
		game.Seconds(1);
		game.TouchAt(400, 288);	// mission 3 of the first chapter
		game.Seconds(3);
		// Level 1 is the carport scene, reached through mission 3 once its tutorials are done.
		Assert.Equal(1, Application.loadedLevel);
		return game;
	}

	static void open(Driver game, string bt) { game.Tap(bt); game.Seconds(1); }

	/// <summary>
	/// The row names of the upgrade view, top to bottom.
	/// </summary>
	static string[] rows() { return view().upgradeItems.Select(i => i.txtName.text).ToArray(); }
	/// <summary>
	/// Bar widths grow by 60 per level: 2 gives 120, 4 gives 240 and 5 gives 300.
	/// </summary>
	static float[] bars() { return view().upgradeItems.Select(i => i.imgLevelProgress.pixelInset.width).ToArray(); }

	[Fact]
	public void EnteringShowsTheCurrentCarGunAndHeavyWeaponAndCountsWhatCanBeBought()
	{
		Driver game = toCarport(Setup.NewDataFolder(), () => {
			GameData.money = 1234;
			GameData.boughtCarList[1] = true;
			GameData.currentCarType = 1;
			GameData.boughtGunList[1] = true;
			GameData.currentGunType = 1;
			GameData.boughtRocketList[0] = true;
		});
		P_GameStateController carport = P_GameStateController.instance;
		// Shown objects are named by type plus one: car type 1 is Car_2 and rocket type 0 is
		// Rocket_1.
		Assert.Equal("Car_2", carport.carSwitcher.currentShow.name);
		Assert.True(carport.carSwitcher.currentShow.activeInHierarchy);
		Assert.Equal("Gun_2", carport.gunSwitcher.currentShow.name);
		Assert.Equal("Rocket_1", carport.rocketSwitcher.currentShow.name);
		// The weapon holder is parented to the holder point of the car being shown, so guns follow
		// the car that is shown.
		Assert.Same(carport.carSwitcher.currentShow.GetComponent<P_WeaponHolderPointGetter>().holderPoint, carport.carSwitcher.weaponHolder.parent);
		Assert.InRange(P_TransformCamera.instance.transform.localPosition.z, -6.6f, -6.4f);

		// mission 20 reached: no car (the SUV waits for mission 25), the Shotgun (20), the Flamethrower (15)
		string screen = game.Screen();
		// Screen lines are matched by element name, position and text; a count that is not drawn
		// is absent from the screen.
		Assert.Contains("txtCoins (640,446,0,0) \"1234\"", screen);
		Assert.DoesNotContain("txtCanBuyNum_Car", screen);
		Assert.Contains("txtCanBuyNum_Gun (368,96,0,0) \"1\"", screen);
		Assert.Contains("txtCanBuyNum_Rocket (528,96,0,0) \"1\"", screen);
	}

	[Fact]
	public void TheUpgradeViewsShowNamesPricesLocksPropertyBarsAndStars()
	{
		Driver game = toCarport(Setup.NewDataFolder(), () => {
			GameData.carLevelList[0, 0] = 2;
			GameData.gunLevelList[0, 2] = 3;
			GameData.boughtRocketList[0] = true;
		});
		open(game, "btUpgradeCar");
		Assert.Equal("Pickup", view().txtName.text);
		Assert.Equal(new[] { "Durability", "Gravity", "Alerter", "Nitro Cap." }, rows());
		// Car level 2 on the first row gives 120.
		Assert.Equal(new[] { 120f, 0f, 0f, 60f }, bars());
		open(game, "btNext");
		Assert.Equal("Jeep", view().txtName.text);
		Assert.Equal("10000", view().txtPrice.text);
		// A car that has not been bought shows its price and buy button in place of the property
		// bars.
		Assert.True(view().ojBuy.activeSelf);
		Assert.False(view().ojPropertyBar.activeSelf);
		open(game, "btNext");
		Assert.Equal("SUV", view().txtName.text);
		// The SUV is still locked at mission 20, so it shows unlock instead of buy.
		Assert.True(view().btUnlock.gameObject.activeSelf);
		Assert.False(view().ojBuy.activeSelf);
		Assert.Equal("Car_3", P_GameStateController.instance.carSwitcher.currentShow.name);
		game.Key(KeyCode.Escape);
		game.Seconds(1);
		// Browsing swaps the model shown, and leaving the view brings back the current car.
		Assert.Equal("Car_1", P_GameStateController.instance.carSwitcher.currentShow.name);

		open(game, "btUpgradeGun");
		Assert.Equal("Machine Gun", view().txtName.text);
		Assert.Equal(new[] { "Mag.Size", "Power", "Fire Rate", "Accuracy" }, rows());
		// The level set at column 2 of the gun levels shows on the second row, Power: 3 levels
		// give 180.
		Assert.Equal(new[] { 0f, 180f, 0f, 0f }, bars());
		game.Key(KeyCode.Escape);
		game.Seconds(1);

		open(game, "btUpgradeRocket");
		Assert.Equal(3, view().imgStarsPower.Count(s => s.enabled));
		Assert.Equal(4, view().imgStarsRange.Count(s => s.enabled));
		// From the first heavy weapon, btLast lands on Shock Wave.
		open(game, "btLast");
		Assert.Equal("Shock Wave", view().txtName.text);
		Assert.Equal(5, view().imgStarsPower.Count(s => s.enabled));
		Assert.Equal(3, view().imgStarsRange.Count(s => s.enabled));
	}

	[Fact]
	public void BuyingAnUnlockedGunBehindTheSureDialogMakesItCurrentOnLeavingAndIsSaved()
	{
		string data = Setup.NewDataFolder();
		Driver game = toCarport(data, () => GameData.money = 10000);
		open(game, "btUpgradeGun");
		open(game, "btNext");
		open(game, "btBuy");
		Assert.Equal("Sure to Buy?", UISureDialog.instance.uiGetter.txtDescribe.text);
		open(game, "btOk");
		// 10000 minus 2000 left means this gun cost 8000.
		Assert.Equal(2000, GameData.money);
		Assert.True(GameData.boughtGunList[1]);
		Assert.Equal("2000", UIHead.instance.uiGetter.txtCoins.text);
		Assert.Equal(new[] { "Mag.Size", "Power", "Fire Rate", "Accuracy" }, rows());
		// Buying does not switch guns yet; the current gun changes only when the view is left.
		Assert.Equal(0, GameController.gunType);
		open(game, "btBack");
		Assert.Same(P_UICarport.instance, current());
		Assert.Equal(1, GameController.gunType);

		new Driver(data).Seconds(5);
		Assert.Equal(2000, GameData.money);
		Assert.True(GameData.boughtGunList[1]);
		Assert.Equal(1, GameData.currentGunType);
	}

	[Fact]
	public void ALockedCarIsBoughtEarlyWithTheSurchargeOrLeftForLater()
	{
		Driver game = toCarport(Setup.NewDataFolder(), () => GameData.money = 35000);
		open(game, "btUpgradeCar");
		open(game, "btNext");
		open(game, "btNext");
		open(game, "btUnlock");
		// The early price is 30000 against the listed 20000; with 35000 the player can afford it.
		Assert.Equal("Complete Mission 25 to purchase.\nYou can get it immediately with\n30000 (original: 20000)",
			P_UIUnlockBuyDialog.instance.uiGetter.txtUnlock_BuyTitle.text);
		open(game, "btLater");
		// Later closes only the dialog and buys nothing.
		Assert.Same(P_UIUpgrade.instance, current());
		Assert.False(GameData.boughtCarList[2]);

		open(game, "btUnlock");
		open(game, "btUnlock_Buy");
		// 35000 minus the 30000 early price.
		Assert.Equal(5000, GameData.money);
		Assert.True(GameData.boughtCarList[2]);
		Assert.Equal(new[] { "Durability", "Gravity", "Alerter", "Nitro Cap." }, rows());
		game.Key(KeyCode.Escape);
		game.Seconds(1);
		// Leaving the view makes the car just bought the current one.
		Assert.Equal(2, GameController.carType);
	}

	[Fact]
	public void UpgradingAPropertyCostsTheTablePriceAndStopsAtLevelFive()
	{
		string data = Setup.NewDataFolder();
		Driver game = toCarport(data, () => { GameData.money = 5000; GameData.carLevelList[0, 0] = 4; });
		open(game, "btUpgradeCar");
		Assert.Equal(240f, bars()[0]);
		open(game, "btUpgrade0");
		// The price comes from the table at car 0, current level 4, property 0.
		Assert.Equal(GameController.carUpgradePriceList[0, 4, 0] + " Upgrade?", UISureDialog.instance.uiGetter.txtDescribe.text);
		open(game, "btOk");
		Assert.Equal(5000 - GameController.carUpgradePriceList[0, 4, 0], GameData.money);
		Assert.Equal(5, GameData.carLevelList[0, 0]);
		Assert.Equal(300f, bars()[0]);

		// At level 5 the button opens no dialog and takes no money.
		open(game, "btUpgrade0");
		Assert.Same(P_UIUpgrade.instance, current());
		Assert.Equal(5000 - GameController.carUpgradePriceList[0, 4, 0], GameData.money);

		// the home button saves what the view has not saved yet
		game.Focus(false);
		new Driver(data).Seconds(5);
		Assert.Equal(5, GameData.carLevelList[0, 0]);
	}

	[Fact]
	public void TooLittleMoneyOpensTheStoreAndChangesNothing()
	{
		Driver game = toCarport(Setup.NewDataFolder(), () => GameData.money = 100);
		open(game, "btUpgradeCar");
		open(game, "btUpgrade1");
		// 100 coins cannot pay the upgrade, so the store opens and the level stays at 0.
		open(game, "btOk");
		Assert.Same(UIStore.instance, current());
		Assert.Equal(100, GameData.money);
		Assert.Equal(0, GameData.carLevelList[0, 1]);
		game.Key(KeyCode.Escape);
		game.Seconds(1);
		// Escape from the store returns to the view it was opened from.
		Assert.Same(P_UIUpgrade.instance, current());

		open(game, "btNext");
		open(game, "btBuy");
		open(game, "btOk");
		Assert.Same(UIStore.instance, current());
		Assert.False(GameData.boughtCarList[1]);

		// a coin pack the pay SDK charges goes to the carport's money
		com.off.OffPaySdk2.OffPayApi.allowNextChargeForTest();
		game.Tap("btBuy4");
		// The credit is added to the 100 already held.
		Assert.Equal(100 + Platform.COINS_ADD[4], GameData.money);
		Assert.Equal(GameData.money.ToString(), UIHead.instance.uiGetter.txtCoins.text);
	}

	[Fact]
	public void DragOrbitsAndPinchZoomsTheCamera()
	{
		Driver game = toCarport(Setup.NewDataFolder(), () => { });
		Transform holder = P_TransformCamera.instance.cameraHolder, cam = P_TransformCamera.instance.transform;
		Vector3 angles = holder.eulerAngles;
		// Dragging right and down turns the holder by more than 30 degrees about y and lowers its
		// x angle.
		game.Drag(200, 200, 600, 260, 10);
		game.Seconds(2);
		Assert.True(holder.eulerAngles.y > angles.y + 30);
		Assert.True(holder.eulerAngles.x < angles.x);

		float z = cam.localPosition.z;
		game.Pinch(400, 240, 300, 100, 10);
		game.Seconds(2);
		// The first pinch moves the camera back by more than one unit.
		Assert.True(cam.localPosition.z < z - 1);
		game.Pinch(400, 240, 100, 400, 10);
		game.Seconds(2);
		// The second pinch ends at -5 to one decimal place.
		Assert.Equal(-5f, cam.localPosition.z, 1);
	}

	[Fact]
	public void PlayGoesThroughLoadingToTheMissionsScene()
	{
		Driver game = toCarport(Setup.NewDataFolder(), () => { });
		List<string> log = new List<string>();
		Action<string> was = Engine.log;
		// log.Add replaces the logger outright, so these lines are not printed, unlike in logOf.
		Engine.log = log.Add;
		try
		{
			game.Tap("btPlay");
			game.Seconds(2);
		}
		finally { Engine.log = was; }
		// mission 3 is a gunner mission: Loading asks for scene 3 (its scene comes with its own issue)
		int loading = log.IndexOf("[scene] load 2 Loading");
		Assert.True(loading >= 0);
		// Only lines after the Loading entry count, so the order Loading then scene 3 is checked.
		Assert.Contains(log.Skip(loading + 1), l => l.StartsWith("[scene] load 3") || l.StartsWith("Error: Level 3 couldn't be loaded"));
	}

	[Fact]
	public void BackLeavesTheUpgradeViewThenTheCarportForTheMenu()
	{
		Driver game = toCarport(Setup.NewDataFolder(), () => { });
		open(game, "btUpgradeRocket");
		game.Key(KeyCode.Escape);
		game.Seconds(1);
		Assert.Same(P_UICarport.instance, current());
		game.Key(KeyCode.Escape);
		game.Seconds(2);
		// A second Escape leaves the carport for the menu scene, level 0.
		Assert.Equal(0, Application.loadedLevel);

		game = toCarport(Setup.NewDataFolder(), () => { });
		game.Tap("btBack");
		game.Seconds(2);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void TheFirstVisitShowsTheGarageAndGivesTheFirstHeavyWeapon()
	{
		Driver game = toCarport(Setup.NewDataFolder(), () => {
			// Reopening the carport tutorials after toCarport marked them done makes this launch
			// the first visit.
			for (int t = (int)TutorialType.CARPORT_ENTER; t <= (int)TutorialType.CARPORT_PLAY; t++) GameData.tutorialCompleteList[t] = false;
		});
		Assert.Equal(TutorialType.CARPORT_ENTER, TutorialController.instance.currentTutorialType);
		game.Tap("btPlay");	// any touch goes on
		game.Seconds(2);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(TutorialType.ROCKET_VIEW_ENTER, TutorialController.instance.currentTutorialType);
		open(game, "btUpgradeGun");
		// During the tutorial the gun button does nothing; only the heavy weapon button goes on.
		Assert.Same(P_UICarport.instance, current());
		game.Tap("btUpgradeRocket");
		game.Seconds(2);
		// The tutorial gives exactly the first heavy weapon's price, so buying it leaves 0.
		Assert.Equal(GameController.rocketPriceList[0], GameData.money);
		game.Tap("btBuy");
		game.Seconds(2);
		Assert.True(GameData.boughtRocketList[0]);
		Assert.Equal(0, GameData.money);
		game.Tap("btBack");
		game.Seconds(3);
		Assert.Equal(TutorialType.CARPORT_PLAY, TutorialController.instance.currentTutorialType);
		game.Tap("btPlay");
		game.Seconds(2);
		// Play in the last tutorial step loads mission 3's scene and marks CARPORT_PLAY done.
		Assert.Equal(3, Application.loadedLevel);
		Assert.True(GameData.tutorialCompleteList[(int)TutorialType.CARPORT_PLAY]);
	}
}
