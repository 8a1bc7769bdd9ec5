/*
 * Tracks the optional tasks of a gunner level across 14 slots, where a slot index equals the
 * TaskType value. init marks the level's slots and their targets, and only the first call takes
 * effect. onStartGame resets progress, gameplay events add to counters or set "it happened" marks,
 * and onEndGame adds the hit rate and checks the "never did" tasks. Every getter lists the active
 * slots in slot order, so names, conditions, progress and completion flags line up by position.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskSystem : MonoInstance<TaskSystem>{

	const int TASK_AMOUNTS = 14;
	
	bool hasInit = false;
	
	/// <summary>
	/// Indexed by slot, which onCompleteTask takes from the TaskType value. Both name arrays must
	/// stay in that order.
	/// </summary>
	static string[] taskNameList_Long = new string[] {"No zombie self-explodes", "Hit rate greater than (%)", 
		"Zombies killed by headshot", "Zombies killed by gun", "Zombies killed by rocket",
		"Zombies killed by flame", "Zombies killed by laser", "Zombies killed by \nelectricity",
		"Zombies killed by shock wave", "Zombies killed by hand \ngrenade", "Zombies killed by landmine",
		"No heavy weapon used", "No health bag used", "No hand grenade or landmine \nused"};
	
	static string[] taskNameList = new string[] {"No self-explode", "Hit rate", 
		"Headshot kills", "Gun kills", "Rocket kills",
		"Flame kills", "Laser kills", "Electricity kills",
		"Shock wave kills", "Hand grenade kills", "Landmine kills",
		"No heavy weapon", "No health bag", "No item"};

	bool[] currentTaskFlags = new bool[TASK_AMOUNTS];	
	bool[] currentTaskCompleteFlags = new bool[TASK_AMOUNTS];
	
	float[] taskConditions = new float[TASK_AMOUNTS];
	/// <summary>
	/// Holds each slot's progress. Counting tasks add to it; "no" tasks use it as a mark that is 0
	/// until the event happens and 1 after.
	/// </summary>
	float[] taskConditionFlags = new float[TASK_AMOUNTS];
	
	public void init(int[] levelTaskIndexList, float[] levelTaskConditionList)
	{
		// Later init calls are ignored, so the first level set-up lasts for the life of this
		// object.
		if(hasInit){
			return;
		}
		hasInit = true;
		
		// A null index list still counts as initialised; the getters then return empty arrays.
		if(levelTaskIndexList == null)
		{
			return;
		}
		
		// Indices and targets are paired by position, and the loop length comes from the condition
		// list.
		for(int i = 0; i < levelTaskConditionList.Length; i++)
		{
			int taskIndex = levelTaskIndexList[i];
			currentTaskFlags[taskIndex] = true;
			taskConditions[taskIndex] = levelTaskConditionList[i];
			taskConditionFlags[taskIndex] = 0;
		}
	}

	public string[] getCurrentTaskLongNames()
	{
		return getTaskNamesImp(taskNameList_Long);
	}
	
	public string[] getCurrentTaskShortNames()
	{
		return getTaskNamesImp(taskNameList);
	}
	
	/// <summary>
	/// Returns null before init, which the callers then receive.
	/// </summary>
	string[] getTaskNamesImp(string[] taskNameList)
	{
		if(!hasInit)
		{
			Debug.LogError("hasn't init");
			return null;
		}
		
		List<string> strList = new List<string>();
		for(int i = 0; i < currentTaskFlags.Length; i++)
		{
			if(currentTaskFlags[i])
			{
				strList.Add(taskNameList[i]);
			}
		}
		
		return strList.ToArray();
	}
	
	public string[] getCurrentTaskConditons()
	{
		if(!hasInit)
		{
			Debug.LogError("hasn't init");
			return null;
		}
		
		List<string> strList = new List<string>();
		for(int i = 0; i < currentTaskFlags.Length; i++)
		{
			if(currentTaskFlags[i])
			{
				// A target below 0.01, such as 0 for the "no" tasks, gives an empty string, so no
				// number is shown for it.
				if(taskConditions[i] < 0.01f)
				{
					strList.Add(string.Empty);
				}else{
					strList.Add(Mathf.RoundToInt(taskConditions[i]).ToString());
				}
			}
		}
		
		return strList.ToArray();
	}
	
	public string[] getCurrentTaskProgressStrs()
	{
		if(!hasInit)
		{
			Debug.LogError("hasn't init");
			return null;
		}
		
		List<string> strList = new List<string>();
		for(int i = 0; i < currentTaskFlags.Length; i++)
		{
			if(currentTaskFlags[i])
			{
				if(taskConditions[i] < 0.01f)
				{
					strList.Add(string.Empty);
				}else{
					float progress = taskConditionFlags[i];
					// Progress is capped at the target, so 12 kills against a target of 10 shows
					// "10/10".
					if(progress > taskConditions[i])
					{
						progress = taskConditions[i];
					}
					strList.Add(Mathf.RoundToInt(progress)
			                    + "/" + Mathf.RoundToInt(taskConditions[i]).ToString());
				}
			}
		}
		
		return strList.ToArray();
	}
	
	public bool[] getCurrentTaskCompleteFlags()
	{
		if(!hasInit)
		{
			Debug.LogError("hasn't init");
			return null;
		}
		
		List<bool> boolList = new List<bool>();
		for(int i = 0; i < currentTaskFlags.Length; i++)
		{
			if(currentTaskFlags[i])
			{
				if(currentTaskCompleteFlags[i]){
					boolList.Add(true);
				}else{
					boolList.Add(false);
				}
			}
		}
		
		return boolList.ToArray();
	}
	
	public int getCurrentCompleteCount()
	{
		if(!hasInit)
		{
			Debug.LogError("hasn't init");
			return 0;
		}
		
		int completeCount = 0;
		for(int i = 0; i < currentTaskFlags.Length; i++)
		{
			if(currentTaskFlags[i] && currentTaskCompleteFlags[i])
			{
				completeCount++;
			}
		}
		
		return completeCount;
	}
	
	void onCompleteTask(TaskType type)
	{
		currentTaskCompleteFlags[(int)type] = true;
		UIPlaying.instance.showTaskHint(taskNameList[(int)type]);
		if(GameController.isLog){
			
			Debug.LogWarning("Task complete:" + type);

		}
	}
	
	bool isCurrentTask(TaskType type)
	{
		return 	currentTaskFlags[(int)type];
	}
	
	bool isTaskComplete(TaskType type)
	{
		return 	currentTaskCompleteFlags[(int)type];
	}
	
	/// <summary>
	/// Progress keeps growing after completion, but the task completes and shows its hint only
	/// once.
	/// </summary>
	void checkCollectedTask(TaskType type, float deltaConditon)
	{
		int index = (int)type;
		if(isCurrentTask(type))//currentTask
		{
			taskConditionFlags[index] += deltaConditon;
			if(!isTaskComplete(type) && taskConditionFlags[index] >= taskConditions[index])
			{
				onCompleteTask(type);
			}
		}
	}
	
	/// <summary>
	/// A "no" task completes only if none of the event methods set its mark during this game.
	/// </summary>
	void checkAllGameNoTask(TaskType type)//这一局有没有干这个事
	{
		int index = (int)type;
		if(isCurrentTask(type) && taskConditionFlags[index] < 0.1f)
		{
			onCompleteTask(type);
		}
	}
	
	/// <summary>
	/// Only active slots are reset; this must run before each attempt, or the previous game's
	/// counts and marks carry over.
	/// </summary>
	public void onStartGame()
	{
		for(int i = 0; i < currentTaskFlags.Length; i++)
		{
			if(currentTaskFlags[i])
			{
				currentTaskCompleteFlags[i] = false;
				taskConditionFlags[i] = 0;
			}
		}
	}
	
	public void onEndGame()
	{
		//命中率 百分比
		checkCollectedTask(TaskType.HIT_RATE_GREATER, MonoInstance<GameStateController>.instance.getHitRate() * 100);
		checkAllGameNoTask(TaskType.NO_ZOMBIE_SELF_EXPLODE);
		checkAllGameNoTask(TaskType.NO_USE_GREAT_WEAPON);
		checkAllGameNoTask(TaskType.NO_USE_HEALT_BAG);
		checkAllGameNoTask(TaskType.NO_USE_ITEM);
	}
	
	public void onZombieDie(ZombieDieType dieType, bool isBonus)
	{
		// Each listed kill type adds 1 to its counter, and other die types are ignored.
		switch(dieType)
		{
		case ZombieDieType.HIT_HEAD:
			checkCollectedTask(TaskType.HIT_HEAD_KILLED, 1);
			break;
		case ZombieDieType.GUN:
			checkCollectedTask(TaskType.GUN_KILLED, 1);
			break;
		case ZombieDieType.ROCKET:
			checkCollectedTask(TaskType.ROCKET_KILLED, 1);
			break;
		case ZombieDieType.FLAME:
			checkCollectedTask(TaskType.FLAME_KILLED, 1);
			break;
		case ZombieDieType.LASER:
			checkCollectedTask(TaskType.LASER_KILLED, 1);
			break;
		case ZombieDieType.ELECTRICITY:
			checkCollectedTask(TaskType.ELECTRICITY_KILLED, 1);
			break;
		case ZombieDieType.SHOCKWAVE:
			checkCollectedTask(TaskType.SHOCKWAVE_KILLED, 1);
			break;
		case ZombieDieType.HAND_GREADE:
			checkCollectedTask(TaskType.HAND_GREADE_KILLED, 1);
			break;
		case ZombieDieType.LAND_MINE:
			checkCollectedTask(TaskType.LAND_MINE_KILLED, 1);
			break;
		}
	}
	
	public void onZombieSelfExplode()
	{
		// The mark is set to 1, so the "no" task fails at onEndGame however often the event
		// happens.
		taskConditionFlags[(int)TaskType.NO_ZOMBIE_SELF_EXPLODE] = 1;
	}
	
	public void onUseGreatWeapon()
	{
		taskConditionFlags[(int)TaskType.NO_USE_GREAT_WEAPON] = 1;
	}
	
	public void onUseItem(ItemType type)
	{
		// The health bag only breaks the no-health-bag task; any other item breaks the no-item
		// task.
		if(type == ItemType.HEALTH_BAG)
		{
			taskConditionFlags[(int)TaskType.NO_USE_HEALT_BAG] = 1;
		}else{
			taskConditionFlags[(int)TaskType.NO_USE_ITEM] = 1;
		}
	}
}
