/*
 * Plays career mission 1 of the Gunner from the menu. It checks the intro and prepare screens,
 * aiming by drag, firing and reload, head hits, and winning with rewards and unlocks. It also
 * checks losing with the save-me offer, pause, the item store dialog and the lottery.
 * enterMission, playMission and aimAt are shared with the weapons tests. aimAt turns the camera by
 * drags computed from the angles to a point, and shootNearest and winMission build on it to kill
 * zombies through the fire button.
 */
using UnityEngine;
using Xunit;

// The Gunner career mission (jobs 16, 17, 21-23), played from the menu: chapter, mission 1, Loading, Gunner.
public class GunnerTests
{
	static UIBase current() { return MonoInstance<UISwitcher>.instance.getCurrentUI(true); }

	/// <summary>Menu, chapter, mission 1 into the Gunner scene (a returning player: the tutorials are done).</summary>
	internal static Driver enterMission(string data = null)
	{
		// A caller may pass an existing data folder to keep its saved state; otherwise a new one
		// is made.
		Driver game = new Driver(data ?? Setup.NewDataFolder());
		game.Seconds(5);
		for (int i = 0; i < GameData.tutorialCompleteList.Length; i++) GameData.tutorialCompleteList[i] = true;
		game.Tap("btStoryMode");
		game.Seconds(1);
		game.Tap("btMission");
		game.Seconds(1);
		// The mission must load the Gunner scene, index 3.
		Assert.Equal(3, Application.loadedLevel);
		return game;
	}

	internal static Driver playMission(string data = null)
	{
		Driver game = enterMission(data);
		// A touch skips the car-in intro, and Play on the prepare screen starts the waves.
		game.TouchAt(400, 300);
		game.Seconds(2);
		game.Tap("btPlay");
		game.Seconds(1);
		return game;
	}

	/// <summary>Turns the camera by drags on the screen until its centre looks at p.</summary>
	internal static void aimAt(Driver game, Vector3 p)
	{
		CameraController cam = CameraController.instance;
		// Up to six rounds. Each measures the remaining angle afresh, so drag rounding or
		// sensitivity error is corrected by the next round; the loop returns early once both
		// errors are under 0.3 degrees.
		for (int i = 0; i < 6; i++)
		{
			Vector3 d = p - Camera.main.transform.position;
			// Yaw is atan2 of x over z in degrees, and pitch is minus the elevation, since a
			// positive x angle looks down. Example: a point 1 up and 1 ahead gives pitch -45.
			float yaw = (float)(System.Math.Atan2(d.x, d.z) * 180 / System.Math.PI), pitch = (float)(-System.Math.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * 180 / System.Math.PI);
			float dYaw = delta(cam.transform.eulerAngles.y, yaw), dPitch = delta(cam.transform.eulerAngles.x, pitch);
			if (Mathf.Abs(dYaw) < 0.3f && Mathf.Abs(dPitch) < 0.3f) return;
			// The drag uses one step per 8 degrees of the larger error, at least one, so a 20
			// degree turn uses 3 steps.
			int n = 1 + (int)(Mathf.Max(Mathf.Abs(dYaw), Mathf.Abs(dPitch)) / 8);
			// Degrees become pixels by dividing by the camera's sensitivity and scaling by
			// Screen.dpi; screen y runs against pitch, hence the minus.
			float dx = dYaw / cam.rotateSensitivity_X * Screen.dpi, dy = -dPitch / cam.rotateSensitivity_Y * Screen.dpi;
			game.Drag(400, 240, 400 + dx, 240 + dy, n);
		}
	}

	/// <summary>
	/// Gives the signed shortest turn in [-180, 180), adding 540 to keep C#'s negative remainder in
	/// range. Example: from 350 to 10, -340 % 360 = -340, +540 = 200, % 360 = 200, -180 = 20.
	/// </summary>
	static float delta(float from, float to) { return ((to - from) % 360 + 540) % 360 - 180; }

	static Zombie nearest()
	{
		Zombie best = null;
		foreach (Zombie z in ZombieListGetter.instance.getAllZombies())
			if (!z.isBonusZombie && (best == null || z.getPos().sqrMagnitude < best.getPos().sqrMagnitude)) best = z;
		return best;
	}

	/// <summary>Aims at the nearest walking zombie's body (or head) and fires until it dies.</summary>
	static Zombie shootNearest(Driver game, float height, int frames = 6)
	{
		Zombie z = nearest();
		if (z == null) return null;
		// Up to 20 aim-and-fire rounds. With frames 0 nothing is held, so half a second passes
		// instead.
		for (int i = 0; i < 20 && !z.hasDead; i++)
		{
			aimAt(game, z.getPos() + Vector3.up * height);
			game.Hold("btFire", frames);
			if (frames == 0) game.Seconds(0.5f);
		}
		return z;
	}

	[Fact]
	public void CarInSkipsByTapThenPrepareShowsTheLevelTasksAndPlayStartsTheWaves()
	{
		Driver game = enterMission();
		Assert.Same(UICarIn.instance, current());
		game.TouchAt(400, 300);
		game.Seconds(2);
		Assert.Same(UIPrepare.instance, current());
		string screen = game.Screen();
		Assert.Contains("\"Mission 1\"", screen);
		Assert.Contains("\"Zombies killed by gun\"", screen);
		// The first task's target count, 10, must be on the prepare screen.
		Assert.Contains("\"10\"", screen);
		// Waves must not be ready to start before Play.
		Assert.False(ZombieLevel.instance.readyToStartWave);

		game.Tap("btPlay");
		game.Seconds(8);
		Assert.Same(UIPlaying.instance, current());
		Assert.Contains("\"WAVES:1/2\"", game.Screen());
		Assert.True(ZombieWave.instance.hasCreatedAmounts > 0);
		Assert.Equal("Wave 1", InfoHintController.instance.txt.text);
	}

	[Fact]
	public void AimByDragFireByTheGunsRateReloadAndKillsCountedOnScreen()
	{
		Driver game = playMission();
		game.Seconds(7);
		float yaw = CameraController.instance.transform.eulerAngles.y;
		game.Drag(400, 240, 440, 240, 4);
		Assert.NotEqual(yaw, CameraController.instance.transform.eulerAngles.y);

		GunEmitter gun = (GunEmitter)WeaponController.instance.gunEmitter;
		game.Hold("btFire", 30);
		// Thirty frames of holding fire must spend 4 to 6 rounds of the 100-round magazine.
		Assert.InRange(gun.currentMagazineCount, 94, 96);
		// The ammo bar is 160 pixels wide for a full magazine of 100, so 95 rounds give 152
		// pixels.
		Assert.Equal(160f * gun.currentMagazineCount / 100, UIPlaying.instance.uiGetter.imgAmmoProgress.pixelInset.width, 3);
		game.Tap("btReload");
		Assert.Equal(EmitterState.LOADING, gun.state);
		// The reload must finish within 2.2 seconds and refill to 100.
		game.Seconds(2.2f);
		Assert.Equal(100, gun.currentMagazineCount);

		Assert.True(shootNearest(game, 0.8f).hasDead);
		Assert.True(shootNearest(game, 0.8f).hasDead);
		int killed = GameStateController.instance.killed;
		Assert.True(killed >= 2);
		// The kill count label is matched with its name and screen rect as the Driver lists it.
		Assert.Contains("text txtKilled (720,446,0,0) \"" + killed + "\"", game.Screen());
		Assert.True(GameStateController.instance.shootHitCount > 0);

		// Holding for 600 frames empties the magazine, so the gun is reloading and the fire button
		// is disabled.
		game.Hold("btFire", 30 * 20);
		Assert.Equal(EmitterState.LOADING, gun.state);
		Assert.Equal(ButtonState.Disable, UIPlaying.instance.uiGetter.btFire.state);
	}

	[Fact]
	public void AHitAboveTheHeadPointDoesDoubleDamageAndAHeadKillLeavesTheBodyDying()
	{
		Driver game = playMission();
		game.Seconds(7);
		Zombie z = nearest();
		float health = z.healthFlag;
		// A hit just below the head point costs the plain 0.5. Just above, it doubles to 1.0, so
		// the total loss is 1.5.
		z.onShoot(z.headPoint.position - Vector3.up * 0.1f, 0.5f);
		Assert.Equal(health - 0.5f, z.healthFlag, 3);
		z.onShoot(z.headPoint.position + Vector3.up * 0.1f, 0.5f);
		Assert.Equal(health - 1.5f, z.healthFlag, 3);
		// A head hit worth the full original health kills. The head is scaled to zero while the
		// body goes into its die state.
		z.onShoot(z.headPoint.position + Vector3.up * 0.1f, health);
		Assert.True(z.hasDead);
		Assert.Equal(Vector3.zero, z.headPoint.localScale);
		Assert.True(z.stateMachine.isInState(ZombieStateDie.getInstance()));
		Assert.True(UIPlaying.instance.uiGetter.imgHeadKill.animation.isPlaying);
		Assert.Equal(1, GameStateController.instance.killed);
	}

	static Driver winMission(string data = null)
	{
		Driver game = playMission(data);
		// Up to 600 rounds: shoot the nearest zombie, or wait half a second when none walk, until
		// the game is over.
		for (int i = 0; i < 600 && !GameStateController.instance.hasOver; i++)
		{
			if (shootNearest(game, 0.8f) == null) game.Seconds(0.5f);
		}
		return game;
	}

	[Fact]
	public void WinningTheLastWaveSavesTheRewardsStarsAndUnlocksTheNextMission()
	{
		Driver game = winMission();
		Assert.True(GameStateController.instance.isVictory);
		Assert.Equal("Mission Complete Bonus\n " + GameController.missionBonusList[0], InfoHintController.instance.txt.text);
		game.Seconds(4);
		Assert.Same(UIGameComplete.instance, current());
		int money = GameStateController.instance.moneyAdd;
		Assert.True(money >= GameController.missionBonusList[0]);
		Assert.Equal(money, GameData.money);
		// Stars are one for the win plus one per completed task.
		Assert.Equal(1 + TaskSystem.instance.getCurrentCompleteCount(), GameController.getMissionStar(0));
		// Winning mission 1 raises the unlocked mission count to 1.
		Assert.Equal(1, GameController.getUnlockedMission());
		Assert.Equal("MISSION 1\nCOMPLETE", UIGameComplete.instance.uiGetter.txtTitle.text);
		game.Seconds(6);
		Assert.Equal(GameStateController.instance.killed.ToString(), UIGameComplete.instance.uiGetter.txtKilled.text);
		Assert.Equal("+" + money, UIGameComplete.instance.uiGetter.txtMoney.text);
		// The money total must also be written to prefs.
		Assert.Contains("money\t" + money + "\n", game.Prefs());

		game.Tap("btRetry");
		game.Seconds(3);
		Assert.Equal(3, Application.loadedLevel);
		// Retry reloads the Gunner scene at the same career level 0.
		Assert.Equal(0, GameController.getCareerLevel());
	}

	static void waitForDeath(Driver game)
	{
		// Waits up to 200 seconds for the zombies to end the game, then 1.5 seconds for the
		// dialog.
		for (int i = 0; i < 200 && !GameStateController.instance.hasOver; i++) game.Seconds(1);
		Assert.False(GameStateController.instance.isVictory);
		game.Seconds(1.5f);
	}

	[Fact]
	public void LosingOffersSaveMeForCoinsThenGivingUpShowsTheFailedScreen()
	{
		Driver game = playMission();
		waitForDeath(game);
		Assert.Same(UISureDialog.instance, current());
		Assert.Equal("1000 Save Me?", UISureDialog.instance.uiGetter.txtDescribe.text);
		// The dialog stops time with a time scale of 0, and the car's heal flag is 0.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(0f, Car.instance.healFlag);

		// With too little money, OK opens the store, and Escape there returns to the save-me
		// dialog.
		game.Tap("btOk");
		game.Seconds(0.5f);
		Assert.Same(UIStore.instance, current());
		game.Key(KeyCode.Escape);
		game.Seconds(0.5f);
		Assert.Same(UISureDialog.instance, current());

		// 1500 covers the 1000 price and leaves 500. The car is healed and time resumes at once.
		GameData.money = 1500;
		game.Tap("btOk");
		Assert.Equal(Car.instance.property_health, Car.instance.healFlag);
		Assert.Equal(500, GameData.money);
		Assert.Equal(1f, Time.timeScale);
		game.Seconds(1);
		Assert.Same(UIPlaying.instance, current());

		Car.instance.onAttacked(Car.instance.property_health);
		game.Seconds(1.5f);
		// The second offer in the same run costs 2000.
		Assert.Equal("2000 Save Me?", UISureDialog.instance.uiGetter.txtDescribe.text);
		game.Tap("btCancel");
		game.Seconds(5);
		Assert.Same(UIGameFailed.instance, current());
		Assert.Equal(GameStateController.instance.killed.ToString(), UIGameFailed.instance.uiGetter.txtKilled.text);
		// The saved money is the 500 left plus what the run earned.
		Assert.Contains("money\t" + (500 + GameStateController.instance.moneyAdd) + "\n", game.Prefs());
		game.Tap("btContinue");
		game.Seconds(2);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void PauseByButtonBackKeyAndFocusLossResumesOrOpensOptionsOrQuits()
	{
		Driver game = playMission();
		game.Tap("btPause");
		game.Seconds(0.5f);
		Assert.Same(UIPause.instance, current());
		Assert.Equal(0f, Time.timeScale);
		game.Tap("btResume");
		game.Seconds(0.5f);
		Assert.Same(UIPlaying.instance, current());
		Assert.Equal(1f, Time.timeScale);

		// Escape toggles the pause screen on and off, with time running again afterwards.
		game.Key(KeyCode.Escape);
		game.Seconds(0.5f);
		Assert.Same(UIPause.instance, current());
		game.Key(KeyCode.Escape);
		game.Seconds(0.5f);
		Assert.Same(UIPlaying.instance, current());
		Assert.Equal(1f, Time.timeScale);

		// Losing focus also pauses the game.
		game.Focus(false);
		game.Seconds(0.5f);
		Assert.Same(UIPause.instance, current());
		game.Tap("btOption");
		game.Seconds(0.5f);
		Assert.Same(UISetting.instance, current());
		// Options opened from pause show the gunner settings.
		Assert.Equal(UISetting.ShowState.GUNNER_SETTING, UISetting.instance.showState);
		game.Key(KeyCode.Escape);
		game.Seconds(0.5f);
		Assert.Same(UIPause.instance, current());
		game.Tap("btQuit");
		game.Seconds(2);
		Assert.Equal(0, Application.loadedLevel);
		// Quitting to the menu restores the time scale to 1.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void WithoutHealthBagsTheItemStoreDialogPausesAndSellsThemForCoins()
	{
		Driver game = playMission();
		GameData.healthBags = 0;
		// Refreshes the count label so that it matches the zero bags set directly.
		UIPlaying.instance.refreshHealthBagNum(0);
		game.Tap("btHealthBag");
		game.Seconds(0.5f);
		Assert.Same(UIItemStoreDialog.instance, current());
		Assert.Equal(0f, Time.timeScale);
		// The health bag price label reads 500.
		Assert.Contains("text txtItemPrice0 (200,216,0,0) \"500\"", game.Screen());

		// With no money, buying leads to the no-cash dialog, and Cancel returns to the item
		// dialog.
		game.Tap("btItemBuy0");
		game.Seconds(0.5f);
		Assert.Equal("No cash, want more?", UISureDialog.instance.uiGetter.txtDescribe.text);
		game.Tap("btCancel");
		game.Seconds(0.5f);
		Assert.Same(UIItemStoreDialog.instance, current());

		GameData.money = 600;
		game.Tap("btItemBuy0");
		// 600 - 500 leaves 100 and adds one bag to the label.
		Assert.Equal(100, GameData.money);
		Assert.Equal(1, GameData.healthBags);
		Assert.Equal("x1", UIPlaying.instance.uiGetter.txtHealthBagNum.text);
		game.Tap("btItemCancel");
		game.Seconds(0.5f);
		Assert.Same(UIPlaying.instance, current());
		Assert.Equal(1f, Time.timeScale);

		// Thirty damage, then a bag restores full health and uses up the last bag.
		Car.instance.onAttacked(30);
		game.Tap("btHealthBag");
		Assert.Equal(Car.instance.property_health, Car.instance.healFlag);
		Assert.Equal(0, GameData.healthBags);

		// no cash: the store over the dialog and back leave the head bar, whose store button opens the store
		game.Tap("btHealthBag");
		game.Seconds(0.5f);
		game.Tap("btItemBuy0");
		game.Seconds(0.5f);
		game.Tap("btOk");
		game.Seconds(0.5f);
		game.Tap("btBack");
		game.Seconds(0.5f);
		Assert.Same(UIItemStoreDialog.instance, current());
		game.Tap("btStore");
		game.Seconds(1);
		Assert.Same(UIStore.instance, current());
		Assert.False(MonoInstance<UISwitcher>.instance.isUIChanging);
		// The store opened from the head bar lists its buy buttons.
		Assert.Contains("button btBuy0 ", game.Screen());
	}

	[Fact]
	public void TheLotteryFromTheResultScreenSpinsByAFlickAndPaysTheRewardAtTheStopAngle()
	{
		Driver game = winMission();
		game.Seconds(10);
		// This winning run must end with three stars, and the result screen leaves two lottery
		// turns.
		Assert.Equal(3, GameController.getMissionStar(0));
		int count = GameData.remainRotateTableCount;
		Assert.Equal(2, count);
		int money = GameData.money, bags = GameData.healthBags, grenades = GameData.handGrenades, mines = GameData.landmines;
		game.Tap("btLottery");
		game.Seconds(1);
		Assert.Same(UILottery.instance, current());
		Assert.Contains("\"Time remains:\n" + count + "\"", game.Screen());

		// A short 20 pixel drag is no flick and spends no turn, while the long four-step drag
		// spins the table and spends one.
		game.Drag(560, 240, 540, 250, 2);
		game.Seconds(1);
		Assert.Equal(count, GameData.remainRotateTableCount);
		game.Drag(620, 240, 400, 460, 4);
		Assert.Equal(count - 1, GameData.remainRotateTableCount);
		game.Seconds(12);
		// Each spin pays one kind of reward, so the sum of the changes in money, bags, grenades
		// and mines must be one of the listed amounts.
		int got = GameData.money - money + GameData.healthBags - bags + GameData.handGrenades - grenades + GameData.landmines - mines;
		Assert.Contains(got, UILottery.bonusNumList);
		Assert.Equal(ButtonState.Normal, UILottery.instance.uiGetter.btClaim.state);
		Assert.Contains("money\t" + GameData.money + "\n", game.Prefs());
		game.Tap("btClaim");
		// After a claim, Once More stays disabled while turns remain. After the last claim it is
		// enabled, and buying a turn costs 3600, taking 4000 to 400.
		Assert.Equal(ButtonState.Disable, UILottery.instance.uiGetter.btOnceMore.state);
		game.Seconds(1);
		game.Drag(620, 240, 400, 460, 4);
		game.Seconds(12);
		game.Tap("btClaim");
		Assert.Equal(0, GameData.remainRotateTableCount);
		Assert.Equal(ButtonState.Normal, UILottery.instance.uiGetter.btOnceMore.state);
		GameData.money = 4000;
		game.Tap("btOnceMore");
		Assert.Equal(400, GameData.money);
		Assert.Equal(1, GameData.remainRotateTableCount);

		// a quarter turn in one frame inside the table's radius turns it 45 degrees that way round, and back again
		RotateTable table = UILottery.instance.uiGetter.rotateTable;
		Vector2 c = table.sceenCenter;
		float start = table.tableHolder.localEulerAngles.y;
		// Touches go straight into Input as finger 0, one frame each, so the table sees exact
		// positions at 40 pixels from its centre.
		turnTable(game, TouchPhase.Began, c + new Vector2(40, 0));
		turnTable(game, TouchPhase.Moved, c + new Vector2(0, 40));
		float turned = delta(start, table.tableHolder.localEulerAngles.y);
		Assert.Equal(45f, Mathf.Abs(turned), 2);
		turnTable(game, TouchPhase.Moved, c + new Vector2(40, 0));
		// Moving back to the start point must undo exactly the angle just turned.
		Assert.Equal(-turned, delta(start + turned, table.tableHolder.localEulerAngles.y), 2);
		turnTable(game, TouchPhase.Ended, c + new Vector2(40, 0));
		// An Ended touch after these small moves must not spend the remaining turn.
		Assert.Equal(1, GameData.remainRotateTableCount);
	}

	static void turnTable(Driver game, TouchPhase phase, Vector2 p)
	{
		Input.AddTouch(new UnityEngine.Touch { fingerId = 0, position = p, phase = phase });
		game.Frames(1);
	}
}
