/*
 * Plays mission 1 with a chosen heavy weapon. It checks the rocket, flame, laser, electricity and
 * shock wave, the grenade and landmine items, the preset bonus objects and their drops, night
 * vision on a night mission, and the level tasks. play sets tutorials, unlocks and the rocket type
 * before the menu taps. placeAhead moves live zombies to fixed distances along the camera's flat
 * forward direction and sends them away, so range and radius checks do not depend on where zombies
 * spawned. Aiming comes from GunnerTests.aimAt.
 */
using UnityEngine;
using Xunit;

// The Gunner mission's heavy weapons, items, drops, bonus objects, tasks and night (jobs 18-20, 24, 25).
public class GunnerWeaponsTests
{
	/// <summary>A returning player (tutorials done, rocket and items unlocked) with heavy weapon rocketType plays mission 1 from the menu.</summary>
	static Driver play(int rocketType)
	{
		Driver game = new Driver(Setup.NewDataFolder());
		game.Seconds(5);
		for (int i = 0; i < GameData.tutorialCompleteList.Length; i++) GameData.tutorialCompleteList[i] = true;
		GameData.unlockedMission = 4;
		// The rocket type picks which emitter btRocket selects. The emitter indexes used below are
		// 0 rocket, 1 flame, 2 electricity, 3 laser and 4 shock wave.
		GameController.rocketType = rocketType;
		game.Tap("btStoryMode");
		game.Seconds(1);
		game.Tap("btMission");
		game.Seconds(1);
		Assert.Equal(3, Application.loadedLevel);
		game.TouchAt(400, 300);
		game.Seconds(2);
		game.Tap("btPlay");
		game.Seconds(1);
		return game;
	}

	/// <summary>Waits for the first walking zombie.</summary>
	static Zombie firstZombie(Driver game)
	{
		// Waits up to 40 half-second steps, 20 seconds in all, and returns null if no walking
		// zombie appears.
		for (int i = 0; i < 40; i++)
		{
			foreach (Zombie z in ZombieListGetter.instance.getAllZombies())
				if (!z.isBonusZombie && !z.hasDead) return z;
			game.Seconds(0.5f);
		}
		return null;
	}

	/// <summary>Puts walking zombies (from the far ones) at these distances ahead of the camera, walking away by the game's own path.</summary>
	static Zombie[] placeAhead(Driver game, params float[] distances)
	{
		Vector3 f = CameraController.instance.transform.forward;
		// Flattens forward onto the ground plane and normalizes it, so the given distances are
		// horizontal metres from the origin.
		f = new Vector3(f.x, 0, f.z).normalized;
		System.Collections.Generic.List<Zombie> list = new System.Collections.Generic.List<Zombie>();
		for (int i = 0; i < 40 && list.Count < distances.Length; i++)
		{
			game.Seconds(0.5f);
			list.Clear();
			foreach (Zombie z in ZombieListGetter.instance.getAllZombies())
				if (!z.isBonusZombie && !z.hasDead && z.getPos().magnitude > 20 && list.Count < distances.Length) list.Add(z);
		}
		for (int i = 0; i < distances.Length; i++)
		{
			// Each zombie is placed at f times its distance from the origin, walking on to f times
			// 40.
			list[i].transform.position = f * distances[i];
			list[i].setPath(new Vector3[] { f * 40 });
		}
		return list.ToArray();
	}

	[Fact]
	public void TheRocketExplodesWhereItHitsUsesItsAmmoSaysNoAmmoWhenOutAndTheGunComesBack()
	{
		Driver game = play((int)GreatWeaponType.ROCKET);
		game.Tap("btRocket");
		RocketEmitter rocket = (RocketEmitter)WeaponController.instance.greatWeaponEmitters[0];
		Assert.Same(rocket, WeaponController.instance.emitterInput.emitter);
		Zombie z = firstZombie(game);
		GunnerTests.aimAt(game, z.getPos() + Vector3.up);
		game.Tap("btFire");
		Assert.Equal(EmitterState.LOADING, rocket.state);
		Assert.Equal(ButtonState.Disable, UIPlaying.instance.uiGetter.btFire.state);
		// One rocket of a full 10 leaves 9, so the bar is 144 of its 160 pixels.
		Assert.Equal(160f * 9 / 10, UIPlaying.instance.uiGetter.imgAmmoProgress.pixelInset.width, 3);
		game.Seconds(1.5f);
		Assert.Equal(ZombieDieType.ROCKET, z.dieType);
		Assert.Equal(1, GameStateController.instance.killed);
		Assert.Equal(EmitterState.NULL, rocket.state);
		// (the kill may drop ammo)
		for (int i = 0; i < 12 && InfoHintController.instance.txt.text != "No Ammo."; i++)
		{
			game.Tap("btFire");
			game.Seconds(1.1f);
		}
		Assert.Equal("No Ammo.", InfoHintController.instance.txt.text);
		Assert.Equal(ButtonState.Disable, UIPlaying.instance.uiGetter.btFire.state);
		Assert.Equal(0f, UIPlaying.instance.uiGetter.imgAmmoProgress.pixelInset.width);

		// Switching back to the gun brings back a full bar and an enabled fire button.
		game.Tap("btGun");
		Assert.Same(WeaponController.instance.gunEmitter, WeaponController.instance.emitterInput.emitter);
		Assert.Equal(ButtonState.Normal, UIPlaying.instance.uiGetter.btFire.state);
		Assert.Equal(160f, UIPlaying.instance.uiGetter.imgAmmoProgress.pixelInset.width, 3);
	}

	[Fact]
	public void TheFlameBurnsZombiesAlongItsRangeWhileHeldItsSecondsRunOutAndItRefillsFromTheAmounts()
	{
		Driver game = play((int)GreatWeaponType.FLAME);
		game.Tap("btRocket");
		FlameEmitter flame = (FlameEmitter)WeaponController.instance.greatWeaponEmitters[1];
		Assert.Same(flame, WeaponController.instance.emitterInput.emitter);
		Assert.True(AttackRange.instance.renderer.enabled);
		// The range ring is scaled to twice the attack range, its diameter.
		Assert.Equal(Vector3.one * flame.property_attackRange * 2, AttackRange.instance.transform.localScale);
		// One zombie stands 5 metres away inside the flame and one 3 metres past its range.
		Zombie[] zs = placeAhead(game, 5, flame.property_attackRange + 3);
		Zombie near = zs[0], far = zs[1];
		float farHealth = far.healthFlag;
		game.Hold("btFire", 15);
		Assert.True(near.hasDead);
		Assert.Equal(1, GameStateController.instance.killed);
		Assert.Equal(farHealth, far.healthFlag);
		// The second bar, the flame's remaining seconds, drops from 160 to between 140 and 146
		// after 15 frames.
		Assert.InRange(UIPlaying.instance.uiGetter.imgAmmo2Progress.pixelInset.width, 140f, 146f);

		game.Seconds(2); // (a dropped ammo, landing on the button, would end the hold)
		// Holding for 150 frames uses up the flame's seconds. The reload refills them and takes
		// one amount from the first bar, leaving 9 of 10.
		game.Hold("btFire", 30 * 5);
		Assert.Equal(EmitterState.LOADING, flame.state);
		Assert.Equal(0f, UIPlaying.instance.uiGetter.imgAmmo2Progress.pixelInset.width);
		game.Seconds(2.1f);
		Assert.Equal(EmitterState.NULL, flame.state);
		Assert.Equal(160f, UIPlaying.instance.uiGetter.imgAmmo2Progress.pixelInset.width);
		Assert.Equal(160f * 9 / 10, UIPlaying.instance.uiGetter.imgAmmoProgress.pixelInset.width, 3);

		// the flame's sound stopped with the fire stays off when the sound is switched off and on again
		game.Hold("btFire", 5);
		Assert.False(AudioController.instance.audioFlameFire.isPlaying);
		game.Tap("btPause");
		game.Seconds(1);
		game.Tap("btOption");
		game.Seconds(1);
		// Two taps turn the sound off and on again.
		game.Tap("btSound");
		game.Tap("btSound");
		Assert.True(GameData.isSoundOn);
		Assert.False(AudioController.instance.audioFlameFire.isPlaying);
	}

	[Fact]
	public void TheLaserBurnsTheZombieItPointsAtWhileHeldAndReloadSpendsAnAmount()
	{
		Driver game = play((int)GreatWeaponType.LASER);
		game.Tap("btRocket");
		LaserEmitter laser = (LaserEmitter)WeaponController.instance.greatWeaponEmitters[3];
		Assert.Same(laser, WeaponController.instance.emitterInput.emitter);
		Zombie z = placeAhead(game, 10)[0];
		GunnerTests.aimAt(game, z.getPos() + Vector3.up);
		// Three held frames are enough for the laser beam to show.
		game.Hold("btFire", 3);
		Assert.True(laser.laser.gameObject.activeSelf);
		game.Hold("btFire", 15);
		Assert.True(z.hasDead);
		Assert.Equal(1, GameStateController.instance.killed);
		game.Seconds(0.5f);
		// Half a second after release the beam is hidden, and its seconds bar is part spent.
		Assert.False(laser.laser.gameObject.activeSelf);
		Assert.InRange(UIPlaying.instance.uiGetter.imgAmmo2Progress.pixelInset.width, 130f, 150f);

		// A reload refills the seconds bar and spends one amount, leaving 9 of 10.
		game.Tap("btReload");
		Assert.Equal(EmitterState.LOADING, laser.state);
		game.Seconds(2.1f);
		Assert.Equal(160f, UIPlaying.instance.uiGetter.imgAmmo2Progress.pixelInset.width);
		Assert.Equal(160f * 9 / 10, UIPlaying.instance.uiGetter.imgAmmoProgress.pixelInset.width, 3);
	}

	[Fact]
	public void ElectricityStrikesTheNearestVisibleZombiesInItsRangeOnly()
	{
		Driver game = play((int)GreatWeaponType.ELECTRICITY);
		game.Tap("btRocket");
		ElectricityEmitter emitter = (ElectricityEmitter)WeaponController.instance.greatWeaponEmitters[2];
		Assert.Same(emitter, WeaponController.instance.emitterInput.emitter);
		// With no zombie in range, fire only shows a hint and the emitter stays idle.
		game.Tap("btFire");
		Assert.Equal("No Available Target", InfoHintController.instance.txt.text);
		Assert.Equal(EmitterState.NULL, emitter.state);

		// Two zombies stand inside the range and the third 4 metres past it.
		Zombie[] zs = placeAhead(game, 5, 8, emitter.property_attackRange + 4);
		Zombie a = zs[0], b = zs[1], c = zs[2];
		game.Frames(2);
		float health = c.healthFlag;
		game.Tap("btFire");
		Assert.True(a.hasDead && b.hasDead);
		Assert.Equal(health, c.healthFlag);
		// The first bolt targets the nearest zombie; the third bolt stays hidden because only two
		// were hit.
		Assert.Equal(a.transform, emitter.electricity[0].target);
		Assert.True(emitter.electricity[1].gameObject.activeSelf);
		Assert.False(emitter.electricity[2].gameObject.activeSelf);
		Assert.Equal(EmitterState.LOADING, emitter.state);
		Assert.Equal(160f * 9 / 10, UIPlaying.instance.uiGetter.imgAmmoProgress.pixelInset.width, 3);
		game.Seconds(1);
		Assert.False(emitter.electricity[0].gameObject.activeSelf);
	}

	[Fact]
	public void TheShockWaveRingGrowsOutToItsRadiusMakingTheZombiesItReachesDizzy()
	{
		Driver game = play((int)GreatWeaponType.SHOCK_WAVE);
		game.Tap("btRocket");
		ShockWaveEmitter emitter = (ShockWaveEmitter)WeaponController.instance.greatWeaponEmitters[4];
		ShockWave wave = emitter.shockWave;
		// Two zombies stand within the damage radius and one 3 metres past it. a gets 100 health
		// so it survives the hit.
		Zombie[] zs = placeAhead(game, 6, 8, emitter.property_damageRadius + 3);
		Zombie a = zs[0], b = zs[1], c = zs[2];
		a.healthFlag = 100; // a sturdy one
		float health = c.healthFlag;
		game.Tap("btFire");
		game.Frames(1);
		Assert.True(wave.isShocking);
		Assert.True(wave.renderer.enabled);
		float scale = wave.transform.localScale.x;
		Assert.False(a.hasDead);
		// The ring must keep growing from frame to frame.
		game.Frames(3);
		Assert.True(wave.transform.localScale.x > scale);
		game.Seconds(0.3f);
		Assert.True(a.stateMachine.isInState(ZombieStateDizzy.getInstance()));
		// a loses exactly the emitter's damage and is dizzy, while b dies.
		Assert.Equal(100 - emitter.property_damage, a.healthFlag);
		Assert.True(b.hasDead);
		game.Seconds(1);
		Assert.False(wave.isShocking);
		Assert.False(wave.renderer.enabled);
		Assert.Equal(health, c.healthFlag);

		// ammo picked up while it reloads leaves fire off till the reload is over
		game.Seconds(1);
		game.Tap("btFire");
		Assert.Equal(EmitterState.LOADING, emitter.state);
		// An ammo pickup during the reload must not enable fire until loadingTime has passed.
		WeaponController.instance.addAmmo(1);
		Assert.Equal(ButtonState.Disable, UIPlaying.instance.uiGetter.btFire.state);
		game.Seconds(emitter.loadingTime + 0.1f);
		Assert.Equal(EmitterState.NULL, emitter.state);
		Assert.Equal(ButtonState.Normal, UIPlaying.instance.uiGetter.btFire.state);
	}

	/// <summary>
	/// Projects a world point to screen pixels to use as a drag end.
	/// </summary>
	static Vector3 screenOf(Vector3 p) { return Camera.main.WorldToScreenPoint(p); }

	[Fact]
	public void AHandGrenadeDraggedOntoTheZombiesExplodesThereAndCountsDown()
	{
		Driver game = play(0);
		Assert.Equal("x1", UIPlaying.instance.uiGetter.txtHandGrenadeNum.text);
		// Two zombies stand close together at 8 and 9 metres, and one at 16 metres lies outside
		// the blast.
		Zombie[] zs = placeAhead(game, 8, 9, 16);
		float health = zs[2].healthFlag;
		Vector2 bt = game.Center("btHandGrenade");
		Vector3 p = screenOf(zs[0].getPos() + Vector3.up);
		// Drags from the grenade button to just above the first zombie's screen point.
		game.Drag(bt.x, bt.y, p.x, p.y, 6);
		Assert.True(zs[0].hasDead && zs[1].hasDead);
		Assert.Equal(ZombieDieType.HAND_GREADE, zs[1].dieType);
		Assert.Equal(health, zs[2].healthFlag);
		Assert.Equal(0, GameData.handGrenades);
		// With a count of zero the label shows "+" in place of a number.
		Assert.Equal("+", UIPlaying.instance.uiGetter.txtHandGrenadeNum.text);
		Assert.False(GameObject.Find("HandGrenadeSetter").GetComponent<HandGrenadeSetter>().target.gameObject.activeSelf);

		// With no grenades left, the same drag opens the item store dialog.
		game.Drag(bt.x, bt.y, p.x, p.y, 6);
		game.Seconds(0.5f);
		Assert.Same(UIItemStoreDialog.instance, MonoInstance<UISwitcher>.instance.getCurrentUI(true));
	}

	[Fact]
	public void ALandmineDraggedToAValidPlaceLiesThereTillAZombieStepsOnIt()
	{
		Driver game = play(0);
		Vector3 f = CameraController.instance.transform.forward;
		f = new Vector3(f.x, 0, f.z).normalized;
		Vector2 bt = game.Center("btLandmine");
		// A point 10 metres up in the sky is no valid place, so the mine stays in stock and none
		// is placed.
		Vector3 sky = screenOf(Camera.main.transform.position + f * 10 + Vector3.up * 10);
		game.Drag(bt.x, bt.y, sky.x, sky.y, 6);
		Assert.Equal(1, GameData.landmines);
		FactoryBase mines = GameObject.Find("Factories").transform.Find("landmine").GetComponent<FactoryBase>();
		Assert.Empty(mines.usingList);

		// The ground point 8 metres ahead is valid, so the mine lies 8 metres from the origin
		// horizontally.
		Vector3 p = screenOf(f * 8);
		game.Drag(bt.x, bt.y, p.x, p.y, 6);
		Assert.Equal(0, GameData.landmines);
		Assert.Equal("+", UIPlaying.instance.uiGetter.txtLandmineNum.text);
		Landmine mine = mines.usingList[0].GetComponent<Landmine>();
		Assert.Equal(8f, new Vector2(mine.transform.position.x, mine.transform.position.z).magnitude, 1);
		Assert.True(mine.collider.enabled);

		Zombie z = placeAhead(game, 12)[0];
		// The path towards 2 metres ahead makes the zombie walk over the mine at 8 metres; the
		// wait lasts up to 12 seconds.
		z.setPath(new Vector3[] { f * 2 });
		for (int i = 0; i < 60 && mines.usingList.Count > 0; i++) game.Seconds(0.2f);
		Assert.Empty(mines.usingList);
		Assert.True(z.hasDead);
		Assert.Equal(ZombieDieType.LAND_MINE, z.dieType);
	}

	/// <summary>
	/// Finds a pool by its child name under the Factories object.
	/// </summary>
	static FactoryBase factory(string name) { return GameObject.Find("Factories").transform.Find(name).GetComponent<FactoryBase>(); }

	[Fact]
	public void TheLevelsPresetsArePlacedAndABrokenBonusBoxDropsHintsThatFlyToTheirButtonsAndAddUp()
	{
		Driver game = play(0);
		// mission 1 presets {1,1,0}: one bonus zombie, one bonus box, no oil box, each on a preset place
		FactoryBase boxes = factory("bonusBox"), bonusZombies = factory("bonusZombie");
		Assert.Single(bonusZombies.usingList);
		Assert.Single(boxes.usingList);
		Assert.Empty(factory("oilBox").usingList);
		// The preset places that boxes and bonus zombies must occupy.
		Transform[] places = PresetObjectController.instance.presetPosList;
		Assert.Contains(places, t => t.position == boxes.usingList[0].transform.position);
		Zombie bonusZombie = bonusZombies.usingList[0].GetComponent<Zombie>();
		Assert.Contains(places, t => t.position == bonusZombie.getPos());
		Assert.True(bonusZombie.isBonusZombie && bonusZombie.stateMachine.isInState(ZombieStateBonusIdle.getInstance()));

		GameObject box = boxes.usingList[0];
		GunnerTests.aimAt(game, box.transform.position);
		Vector2 bt = game.Center("btHandGrenade");
		Vector3 p = screenOf(box.transform.position + Vector3.up * 0.5f);
		// The grenade dragged onto the box breaks it, and the box leaves the pool.
		game.Drag(bt.x, bt.y, p.x, p.y, 6);
		Assert.Empty(boxes.usingList);
		int[] got = new int[5];
		foreach (UIBonusHint hint in Object.FindObjectsOfType(typeof(UIBonusHint)))
		{
			// Each hint's text loses its first character before parsing, so it adds its amount to
			// the slot of its bonus type. Slot 0 is money, 1 health bags, 2 grenades and 3
			// landmines.
			got[(int)hint.bonusType] += int.Parse(hint.txtAdd.text.Substring(1));
			if (hint.bonusType == BonusType.HEALTH_BAG) Assert.Equal((Vector2)UIPlaying.instance.uiGetter.btHealthBag.transform.position, hint.targetPos);
		}
		Assert.True(got[0] + got[1] + got[2] + got[3] + got[4] > 0);
		// Money is added at once, while item counts change only after the hints have flown, 1.5
		// seconds later.
		Assert.Equal(got[0], GameStateController.instance.moneyAdd);
		game.Seconds(1.5f);
		Assert.Empty(Object.FindObjectsOfType(typeof(UIBonusHint)));
		Assert.Equal(got[1], GameStateController.instance.healthBagsAdd);
		// Bags and mines start at 1. The grenade used on the box leaves 0, so its label shows "+"
		// unless the drop added some.
		Assert.Equal("x" + (1 + got[1]), UIPlaying.instance.uiGetter.txtHealthBagNum.text);
		Assert.Equal(got[2] > 0 ? "x" + got[2] : "+", UIPlaying.instance.uiGetter.txtHandGrenadeNum.text);
		Assert.Equal("x" + (1 + got[3]), UIPlaying.instance.uiGetter.txtLandmineNum.text);
	}

	[Fact]
	public void ANightMissionStartsDarkAndNightVisionBeforePlayLightsItForPlay()
	{
		Driver game = new Driver(Setup.NewDataFolder());
		game.Seconds(5);
		// Every tutorial is done except the two night-vision ones, so they run on this mission.
		for (int i = 0; i < GameData.tutorialCompleteList.Length; i++) GameData.tutorialCompleteList[i] = i != (int)TutorialType.HINT_NIGHT_VISION && i != (int)TutorialType.OPEN_NIGHT_VISION;
		GameData.unlockedMission = 8;
		game.Tap("btStoryMode");
		game.Seconds(1);
		// Touches the centre of the ninth mission button's screen rect.
		Rect r = UIChapter.instance.uiGetter.missionItems[8].btMission.guiTexture.GetScreenRect();
		game.TouchAt(r.x + r.width / 2, r.y + r.height / 2);	// mission 9, the chapter's night gunner mission
		game.Seconds(3);
		// This mission goes first to scene 1, whose Play loads the Gunner scene 3.
		Assert.Equal(1, Application.loadedLevel);
		game.Tap("btPlay");
		game.Seconds(3);
		Assert.Equal(3, Application.loadedLevel);
		Assert.True(GameStateController.instance.isNightMode);
		Assert.Same(UIPrepare.instance, MonoInstance<UISwitcher>.instance.getCurrentUI(true));
		// Until night vision is switched on, the overlay uses the dark night colour, and only the
		// night vision button is offered.
		Assert.Equal(NightMode.instance.nightDarkColor, NightMode.instance.imgNight.color);
		Assert.True(NightMode.instance.imgNight.enabled);
		string screen = game.Screen();
		Assert.Contains("btNightVision", screen);
		Assert.DoesNotContain("btPlay", screen);
		Assert.Equal(TutorialType.HINT_NIGHT_VISION, TutorialController.instance.currentTutorialType);
		// A touch moves the tutorial from the hint step to the open step.
		game.TouchAt(400, 300);
		game.Seconds(1.5f);
		Assert.Equal(TutorialType.OPEN_NIGHT_VISION, TutorialController.instance.currentTutorialType);

		game.Tap("btNightVision");
		game.Seconds(1.5f);
		// Night vision lightens the overlay to the night colour and completes its tutorial; Play
		// keeps that colour.
		Assert.Equal(NightMode.instance.nightColor, NightMode.instance.imgNight.color);
		Assert.True(GameData.tutorialCompleteList[(int)TutorialType.OPEN_NIGHT_VISION]);
		game.Tap("btPlay");
		game.Seconds(1);
		Assert.Same(UIPlaying.instance, MonoInstance<UISwitcher>.instance.getCurrentUI(true));
		Assert.Equal(NightMode.instance.nightColor, NightMode.instance.imgNight.color);
	}

	/// <summary>Brings a walking zombie 6 m ahead and shoots its body with the gun till it dies.</summary>
	static bool gunKill(Driver game)
	{
		foreach (Zombie z in ZombieListGetter.instance.getAllZombies())
			if (!z.isBonusZombie && !z.hasDead)
			{
				Vector3 f = CameraController.instance.transform.forward;
				f = new Vector3(f.x, 0, f.z).normalized;
				// Moves the zombie 6 metres ahead and sends it away, then aims 0.8 metres up and
				// fires up to 10 four-frame bursts.
				z.transform.position = f * 6;
				z.setPath(new Vector3[] { f * 40 });
				GunnerTests.aimAt(game, z.getPos() + Vector3.up * 0.8f);
				for (int i = 0; i < 10 && !z.hasDead; i++) game.Hold("btFire", 4);
				// Returns true once a zombie was tried, even if it still lives.
				return true;
			}
		return false;
	}

	[Fact]
	public void TheLevelsTasksAreTrackedInPlayShownWhenDoneAndGiveTheStars()
	{
		Driver game = play(0);
		// mission 1: "Zombies killed by gun" 10, "No health bag used"
		for (int i = 0; i < 100 && TaskSystem.instance.getCurrentCompleteCount() == 0; i++)
			if (!gunKill(game)) game.Seconds(0.5f);
		// Only the gun-kill task is done so far, and the hint names it.
		Assert.Equal(new bool[] { true, false }, TaskSystem.instance.getCurrentTaskCompleteFlags());
		Assert.Equal("Gun kills", UIPlaying.instance.uiGetter.txtTaskHint.text);
		Assert.True(UIPlaying.instance.uiGetter.txtTaskHint.gameObject.activeInHierarchy);
		Assert.Equal("10/10", TaskSystem.instance.getCurrentTaskProgressStrs()[0]);

		// Damage followed by a bag breaks the no-health-bag task for the rest of the run.
		Car.instance.onAttacked(30);
		game.Tap("btHealthBag");
		Assert.Equal(0, GameData.healthBags);
		for (int i = 0; i < 200 && !GameStateController.instance.hasOver; i++)
			if (!gunKill(game)) game.Seconds(0.5f);
		Assert.True(GameStateController.instance.isVictory);
		game.Seconds(4);
		Assert.Equal(new bool[] { true, false }, TaskSystem.instance.getCurrentTaskCompleteFlags());
		// Two stars: one for the win and one for the single done task.
		Assert.Equal(2, GameController.getMissionStar(0));
		UIGameCompleteGetter view = UIGameComplete.instance.uiGetter;
		// On the result screen the first task sits at index 1 and the second at index 2, each with
		// its star texture.
		Assert.Equal("Gun kills 10/10", view.txtTaskNames[1].text);
		Assert.Equal(view.texStarEnable, view.imgTaskStars[1].texture);
		Assert.Equal("No health bag ", view.txtTaskNames[2].text);
		Assert.Equal(view.texStarDisable, view.imgTaskStars[2].texture);
	}
}
