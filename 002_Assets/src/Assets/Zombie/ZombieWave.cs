/*
 * Schedules and spawns the groups of zombies that make up one wave, and tracks how many of them
 * are still alive. startWave copies a ZombieWaveData into parallel countdown and index lists.
 * Update ticks those countdowns, and as each one expires, startCreate hands that group to one
 * ZombieCreator, picked by how crowded each car direction already is. onZombieDie, registered with
 * EventManager in Start, counts down the wave total, refreshes the progress bar and tells
 * ZombieLevel when the wave is cleared. A new wave is refused until every pending group of the
 * previous one has launched.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieWave : MonoInstance<ZombieWave>
{
	/// <summary>
	/// Seconds left before each pending group launches; kept parallel to indexList, so entry i of
	/// both lists describes the same group.
	/// </summary>
	public System.Collections.Generic.List<float> startTimeFlagList = new System.Collections.Generic.List<float>();
	/// <summary>
	/// Index into the wave data's per-group arrays for each pending countdown.
	/// </summary>
	public System.Collections.Generic.List<int> indexList = new System.Collections.Generic.List<int>();
	public ZombieCreator[] creatorList;
	public ZombieWaveData waveData;
	/// <summary>
	/// True from startWave until the last pending group has launched.
	/// </summary>
	public bool isCreating;
	/// <summary>
	/// Non-bonus zombies of this wave not yet killed, counting ones not yet spawned.
	/// </summary>
	public int currentWaveAmounts;
	public int currentWaveTotal;
	public int hasCreatedAmounts;
	/// <summary>
	/// Ensures the wave-coming hint is scheduled once per wave, at the first launch.
	/// </summary>
	public bool hasHint;
	
	/// <summary>
	/// Filled only when the camera angle is clamped: the creators whose direction the player can
	/// look toward.
	/// </summary>
	public System.Collections.Generic.List<ZombieCreator> creatorCanLookList;
	public bool waveCreateOver;
	
	void  Start ()
	{
		// Each creator's ID is its position in creatorList.
		for (int i = 0; i < creatorList.Length; i++)
		{
			creatorList[i].ID = i;
		}
		
		EventManager.registerZombieDieEvent(onZombieDie);
		if (MonoInstance<GameStateController>.instance.isClampCameraAngle)
		{
			for (int i = 0; i < creatorList.Length; i++)
			{
				for (int j = 0; j < MonoInstance<GameStateController>.instance.canLookDirections.Length; j++)
				{
					if (creatorList[i].toCarDirection == MonoInstance<GameStateController>.instance.canLookDirections[j])
					{
						creatorCanLookList.Add(creatorList[i]);
						break;
					}
				}
			}
		}
	}
	
	void  Update ()
	{
		if (MonoInstance<GameStateController>.instance.isPauseCreateZombie || MonoInstance<GameStateController>.instance.hasOver)
		{
			return;
		}
		if (isCreating)
		{
			// Walks backwards so RemoveAt does not shift entries still to be visited.
			for (int i = startTimeFlagList.Count - 1; i >= 0; i--)
			{
				startTimeFlagList[i] -= Time.deltaTime;
			
				if (startTimeFlagList[i] < 0)
				{
					startTimeFlagList.RemoveAt(i);
					// indexList[i] is read before indexList.RemoveAt below, so the two lists stay
					// aligned.
					startCreate(indexList[i]);
					indexList.RemoveAt(i);
					
					if (startTimeFlagList.Count == 0)
					{
						isCreating = false;
					}
					if (!hasHint)
					{
						hasHint = true;
						// The hint appears two seconds after the first group of the wave launches.
						Invoke("delayHint", 2f);
					}
				}
			}
		}
	}
	
	void delayHint()
	{
		if (MonoInstance<ZombieLevel>.instance.isFinnalWave)
		{
			MonoInstance<InfoHintController>.instance.showFinalWave();
		}
		else
		{
			// waveIndex is shown plus one, so the first wave reads as wave 1.
			MonoInstance<InfoHintController>.instance.showWaveComing(MonoInstance<ZombieLevel>.instance.waveIndex + 1);
		}
		MonoInstance<AudioController>.instance.play(AudioType.ZOMBIE_WAVE_COMING);
	}
	
	public void  onZombieDie ( Zombie zombie  )
	{
		// Bonus zombies are not part of the wave count.
		if (zombie.isBonusZombie)
		{
			return;
		}
		
		currentWaveAmounts --;
		UIPlaying.instance.refreshWaveProgress(currentWaveTotal, currentWaveAmounts, hasCreatedAmounts);

		// Reaching zero ends the wave, even if groups are still scheduled.
		if(currentWaveAmounts <= 0)
		{
			MonoInstance<ZombieLevel>.instance.onWaveEnd();
		}
	}

	
	public void  startWave ( ZombieWaveData _waveData  )
	{
		// A wave whose groups have not all launched cannot be replaced.
		if (isCreating)
		{
			Debug.LogError("start wave error: has't complete last wave");
			return;
		}
		
		isCreating = true;
		hasHint = false;
		waveData = _waveData;
		startTimeFlagList.Clear();
		indexList.Clear();
		
		// The group count comes from amountsList; startTimeList and zombieTypeList are indexed by
		// the same i.
		for (int i = 0; i < waveData.amountsList.Length; i++)
		{
			startTimeFlagList.Add(waveData.startTimeList[i]);
			indexList.Add(i);
			if (GameController.isLog)
			{
				Debug.Log("#wave# zombie type:" + waveData.zombieTypeList[i] + " ; amounts:" + waveData.amountsList[i] + "; start time:" + waveData.startTimeList[i]);
			}
		}
		
		waveCreateOver = false;
		
		currentWaveTotal = 0;
		// For example, amountsList {5, 3} gives a total of 8 to kill.
		foreach(int amounts in waveData.amountsList)
		{
			currentWaveTotal += amounts;
		}
		
		currentWaveAmounts = currentWaveTotal;
		hasCreatedAmounts = 0;

		UIPlaying.instance.refreshWaveProgress(currentWaveTotal, currentWaveAmounts, hasCreatedAmounts);
	}
	
	private void  startCreate ( int index  )
	{
		if (index < 0 || index > waveData.amountsList.Length - 1)
		{
			Debug.LogError("cteatorId no fit");
			return;
		}		
		// L1 groups spread across directions more loosely than L2 and L3 groups.
		if (waveData.zombieTypeList[index] == (int)ObjectType.ZOMBIE_L1)
		{
			createL1Zombies(index);
		}
		else 
		{
			createL2_3Zombies(index);
		}
	}
	
	public void  onCreatorOver ( int ID  )
	{
		// The wave is only over once no groups are pending and no creator is still spawning.
		if (isCreating)
		{
			return;
		}
		
		foreach(ZombieCreator creator in creatorList)
		{
			if (creator.isCreating)
			{
				return;
			}
		}
		
		waveCreateOver = true;
		isCreating = false;
	}
		
	#region  Create Zombie
	
	private void  createL1Zombies ( int index  )
	{
		// One slot per car direction, indexed by casting CarDirection to int; a lower score means
		// fewer zombies coming from that side.
		int[] carDirectionValueList = new int[4];
		
		// When the camera is clamped, directions the player cannot see start at 1000 so they never
		// get the minimum score; visible ones start at 0.
		if (MonoInstance<GameStateController>.instance.isClampCameraAngle)
		{
			for (int i = 0; i < carDirectionValueList.Length; i++)
			{
				carDirectionValueList[i] = 1000;
			}
			
			for (int i = 0; i < MonoInstance<GameStateController>.instance.canLookDirections.Length; i++)
			{
				carDirectionValueList[(int)MonoInstance<GameStateController>.instance.canLookDirections[i]] = 0;
			}
		}
		
		foreach(Zombie zombie in MonoInstance<ZombieListGetter>.instance.getAllZombies())
		{
			if (zombie.type == ObjectType.ZOMBIE_L1)
			{
				// Live L1 zombies add to the score of the direction their creator faces.
				carDirectionValueList[(int)zombie.creator.toCarDirection] ++;
			}
		}
		
		
		for (int i = 0; i < creatorList.Length; i++)
		{
			// Zombies that creators still have queued count as well.
			carDirectionValueList[(int)creatorList[i].toCarDirection] += creatorList[i].getWillCreateAmounts();
		}
		
		int min = 1000;
		for (int i = 0; i < carDirectionValueList.Length; i++)
		{
			if (carDirectionValueList[i] < min)
			{
				min = carDirectionValueList[i];
			}
		}
		System.Collections.Generic.List<CarDirection> directionList = new System.Collections.Generic.List<CarDirection>();
		for (int i = 0; i < carDirectionValueList.Length; i++)
		{
			// Any direction within 4 of the lowest score qualifies. For example, scores {3, 7, 12,
			// 1000} give min 3 and choose directions 0 and 1.
			if (carDirectionValueList[i] - min < 5)
			{
				directionList.Add((CarDirection)i);
			}
		}
		
		System.Collections.Generic.List<ZombieCreator> creatorListForChoose = new System.Collections.Generic.List<ZombieCreator>();
		for (int i = 0; i < creatorList.Length; i++)
		{
			for (int j = 0;j < directionList.Count; j++)
			{
				if (creatorList[i].toCarDirection == directionList[j])
				{
					creatorListForChoose.Add(creatorList[i]);
					break;
				}
			}
		}
		
		// A random creator facing a qualifying direction receives the whole group: type, sub-type
		// odds, amount and spawn duration.
		creatorListForChoose[Random.Range(0, creatorListForChoose.Count)].createZombies(waveData.zombieTypeList[index], 
		waveData.subZombieProbabilityList[index].ToArray(), waveData.amountsList[index], waveData.totalCreateTimeList[index]);
	}
	
	private void  createL2_3Zombies ( int index  )
	{
		// Same scoring as createL1Zombies, but it counts L2 and L3 zombies together.
		int[] carDirectionValueList = new int[4];
		
		if (MonoInstance<GameStateController>.instance.isClampCameraAngle)
		{
			for (int i = 0; i < carDirectionValueList.Length; i++)
			{
				carDirectionValueList[i] = 1000;
			}
			
			for (int i = 0; i < MonoInstance<GameStateController>.instance.canLookDirections.Length; i++)
			{
				carDirectionValueList[(int)MonoInstance<GameStateController>.instance.canLookDirections[i]] = 0;
			}
		}
		
		foreach(Zombie zombie in MonoInstance<ZombieListGetter>.instance.getAllZombies())
		{
			if (zombie.type == ObjectType.ZOMBIE_L2 || zombie.type ==  ObjectType.ZOMBIE_L3)
			{
				carDirectionValueList[(int)zombie.creator.toCarDirection] ++;
			}
		}
		
		
		for (int i = 0; i < creatorList.Length; i++)
		{
			carDirectionValueList[(int)creatorList[i].toCarDirection] += creatorList[i].getWillCreateAmounts();
		}
		
		int min = 1000;
		for (int i = 0; i < carDirectionValueList.Length; i++)
		{
			if (carDirectionValueList[i] < min)
			{
				min = carDirectionValueList[i];
			}
		}
		System.Collections.Generic.List<CarDirection> directionList = new System.Collections.Generic.List<CarDirection>();
		for (int i = 0; i < carDirectionValueList.Length; i++)
		{
			// Only directions that exactly tie the lowest score qualify.
			if (carDirectionValueList[i] == min)
			{
				directionList.Add((CarDirection)i);
			}
		}
		System.Collections.Generic.List<ZombieCreator> creatorListForChoose = new System.Collections.Generic.List<ZombieCreator>();
		for (int i = 0; i < creatorList.Length; i++)
		{
			for (int j = 0;j < directionList.Count; j++)
			{
				if (creatorList[i].toCarDirection == directionList[j])
				{
					creatorListForChoose.Add(creatorList[i]);
					break;
				}
			}
		}
		
		creatorListForChoose[Random.Range(0, creatorListForChoose.Count)].createZombies(waveData.zombieTypeList[index], 
		waveData.subZombieProbabilityList[index].ToArray(), waveData.amountsList[index], waveData.totalCreateTimeList[index]);
	}

	#endregion
}
