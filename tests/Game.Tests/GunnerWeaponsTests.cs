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

	/// <summary>Turns the camera by drags on the screen until its centre looks at p.</summary>
	static void aimAt(Driver game, Vector3 p)
	{
		CameraController cam = CameraController.instance;
		for (int i = 0; i < 6; i++)
		{
			Vector3 d = p - Camera.main.transform.position;
			float yaw = (float)(System.Math.Atan2(d.x, d.z) * 180 / System.Math.PI), pitch = (float)(-System.Math.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * 180 / System.Math.PI);
			float dYaw = delta(cam.transform.eulerAngles.y, yaw), dPitch = delta(cam.transform.eulerAngles.x, pitch);
			if (Mathf.Abs(dYaw) < 0.3f && Mathf.Abs(dPitch) < 0.3f) return;
			int n = 1 + (int)(Mathf.Max(Mathf.Abs(dYaw), Mathf.Abs(dPitch)) / 8);
			float dx = dYaw / cam.rotateSensitivity_X * Screen.dpi, dy = -dPitch / cam.rotateSensitivity_Y * Screen.dpi;
			game.Drag(400, 240, 400 + dx, 240 + dy, n);
		}
	}

	static float delta(float from, float to) { return ((to - from) % 360 + 540) % 360 - 180; }

	/// <summary>Waits for the first walking zombie.</summary>
	static Zombie firstZombie(Driver game)
	{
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
		aimAt(game, z.getPos() + Vector3.up);
		game.Tap("btFire");
		Assert.Equal(EmitterState.LOADING, rocket.state);
		Assert.Equal(ButtonState.Disable, UIPlaying.instance.uiGetter.btFire.state);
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
		Assert.Equal(Vector3.one * flame.property_attackRange * 2, AttackRange.instance.transform.localScale);
		Zombie[] zs = placeAhead(game, 5, flame.property_attackRange + 3);
		Zombie near = zs[0], far = zs[1];
		float farHealth = far.healthFlag;
		game.Hold("btFire", 15);
		Assert.True(near.hasDead);
		Assert.Equal(1, GameStateController.instance.killed);
		Assert.Equal(farHealth, far.healthFlag);
		Assert.InRange(UIPlaying.instance.uiGetter.imgAmmo2Progress.pixelInset.width, 140f, 146f);

		game.Seconds(2); // (a dropped ammo, landing on the button, would end the hold)
		game.Hold("btFire", 30 * 5);
		Assert.Equal(EmitterState.LOADING, flame.state);
		Assert.Equal(0f, UIPlaying.instance.uiGetter.imgAmmo2Progress.pixelInset.width);
		game.Seconds(2.1f);
		Assert.Equal(EmitterState.NULL, flame.state);
		Assert.Equal(160f, UIPlaying.instance.uiGetter.imgAmmo2Progress.pixelInset.width);
		Assert.Equal(160f * 9 / 10, UIPlaying.instance.uiGetter.imgAmmoProgress.pixelInset.width, 3);
	}

	[Fact]
	public void TheLaserBurnsTheZombieItPointsAtWhileHeldAndReloadSpendsAnAmount()
	{
		Driver game = play((int)GreatWeaponType.LASER);
		game.Tap("btRocket");
		LaserEmitter laser = (LaserEmitter)WeaponController.instance.greatWeaponEmitters[3];
		Assert.Same(laser, WeaponController.instance.emitterInput.emitter);
		Zombie z = placeAhead(game, 10)[0];
		aimAt(game, z.getPos() + Vector3.up);
		game.Hold("btFire", 3);
		Assert.True(laser.laser.gameObject.activeSelf);
		game.Hold("btFire", 15);
		Assert.True(z.hasDead);
		Assert.Equal(1, GameStateController.instance.killed);
		game.Seconds(0.5f);
		Assert.False(laser.laser.gameObject.activeSelf);
		Assert.InRange(UIPlaying.instance.uiGetter.imgAmmo2Progress.pixelInset.width, 130f, 150f);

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
		game.Tap("btFire");
		Assert.Equal("No Available Target", InfoHintController.instance.txt.text);
		Assert.Equal(EmitterState.NULL, emitter.state);

		Zombie[] zs = placeAhead(game, 5, 8, emitter.property_attackRange + 4);
		Zombie a = zs[0], b = zs[1], c = zs[2];
		game.Frames(2);
		float health = c.healthFlag;
		game.Tap("btFire");
		Assert.True(a.hasDead && b.hasDead);
		Assert.Equal(health, c.healthFlag);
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
		game.Frames(3);
		Assert.True(wave.transform.localScale.x > scale);
		game.Seconds(0.3f);
		Assert.True(a.stateMachine.isInState(ZombieStateDizzy.getInstance()));
		Assert.Equal(100 - emitter.property_damage, a.healthFlag);
		Assert.True(b.hasDead);
		game.Seconds(1);
		Assert.False(wave.isShocking);
		Assert.False(wave.renderer.enabled);
		Assert.Equal(health, c.healthFlag);
	}
}
