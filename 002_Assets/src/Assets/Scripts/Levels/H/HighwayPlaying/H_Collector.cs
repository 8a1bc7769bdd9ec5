/*
 * Tracks the kill count and a 0..1 collect progress shown by H_UIPlaying. Update adds progress
 * from the taximeter's distance, addAmmoProgress adds directly, and useCollect spends it. Reaching
 * 1 latches isProgressFull and starts the bar flashing, which blocks distance gain until
 * resetProgress, reset, or a useCollect that overdraws it. While the component is disabled both
 * add methods do nothing; reset re-enables it.
 */
using UnityEngine;

public class H_Collector : MonoInstance<H_Collector>
{
	public int totalKilledZombieCount;

	public float progress;

	public bool isProgressFull;

	public Regulator timeRegulator = new Regulator(0.1f);

	public float distanceFactor = 0.001f;

	public float attackZombieFactor = 0.2f;

	public float bonusZombieFactor = 0.1f;

	private void Start()
	{
		H_UIPlaying.instance.refreshKilledZombie(this.totalKilledZombieCount);
		H_UIPlaying.instance.refreshCollectProgress(this.progress);
		// Low quality refreshes the bar every 0.1 s, other levels every 0.03 s.
		if (GameQuality.qualityLevel == QualityLevel.LOW)
		{
			this.timeRegulator.setTimePeriod(0.1f);
		}
		else
		{
			this.timeRegulator.setTimePeriod(0.03f);
		}
	}

	public void resetProgress()
	{
		this.isProgressFull = false;
		this.progress = 0f;
		H_UIPlaying.instance.refreshCollectProgress(this.progress);
		H_UIPlaying.instance.stopFlashProgress();
	}

	public void reset()
	{
		this.isProgressFull = false;
		this.progress = 0f;
		this.totalKilledZombieCount = 0;
		H_UIPlaying.instance.refreshKilledZombie(this.totalKilledZombieCount);
		H_UIPlaying.instance.refreshCollectProgress(this.progress);
		base.enabled = true;
	}

	private void Update()
	{
		if (this.isProgressFull)
		{
			return;
		}
		// E.g. a deltaMove of 50 times distanceFactor 0.001 adds 0.05 progress.
		this.addProgress(MonoInstance<H_Taximeter>.instance.deltaMove * this.distanceFactor);
		if (this.timeRegulator.isReady(Time.deltaTime))
		{
			H_UIPlaying.instance.refreshCollectProgress(this.progress);
		}
	}

	public void onZombieDie(H_Zombie zombie)
	{
		this.totalKilledZombieCount++;
		H_UIPlaying.instance.refreshKilledZombie(this.totalKilledZombieCount);
	}

	public void addAmmoProgress(float deltaProgress)
	{
		if (!base.enabled)
		{
			return;
		}
		this.progress += deltaProgress;
		if (this.progress >= 1f)
		{
			this.progress = 1f;
			// Only the call that first fills the bar starts the flash; later calls just hold it at
			// 1.
			if (!this.isProgressFull)
			{
				H_UIPlaying.instance.refreshCollectProgress(this.progress);
				H_UIPlaying.instance.startFlashProgress();
			}
			this.isProgressFull = true;
		}
		else
		{
			H_UIPlaying.instance.refreshCollectProgress(this.progress);
		}
	}

	public void addProgress(float deltaProgress)
	{
		if (!base.enabled)
		{
			return;
		}
		if (this.isProgressFull)
		{
			return;
		}
		if (MonoInstance<H_GameStateController>.instance.isPauseGameProgress)
		{
			return;
		}
		this.progress += deltaProgress;
		if (this.progress >= 1f)
		{
			this.progress = 1f;
			this.isProgressFull = true;
			H_UIPlaying.instance.refreshCollectProgress(this.progress);
			H_UIPlaying.instance.startFlashProgress();
		}
	}

	public bool useCollect(float deltaProgress)
	{
		// Returns true only when the spend takes progress below zero, which clamps it to 0 and
		// clears the full flag; a smaller spend leaves isProgressFull unchanged.
		bool result = false;
		this.progress -= deltaProgress;
		if (this.progress < 0f)
		{
			this.progress = 0f;
			this.isProgressFull = false;
			result = true;
		}
		H_UIPlaying.instance.refreshCollectProgress(this.progress);
		return result;
	}
}
