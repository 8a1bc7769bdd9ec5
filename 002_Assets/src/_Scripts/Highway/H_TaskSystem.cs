/*
 * Tracks the level's optional tasks in eleven fixed slots indexed by H_TaskType, and reports their
 * names, targets, progress and completion for display. init marks the chosen slots and their
 * targets once, and onStartGame clears progress. Game events add to counters or set flags, and
 * onEndGame completes the tasks that require never doing something. Completing a task sets its
 * flag and shows a hint with its short name.
 */
using UnityEngine;
using System.Collections.Generic;

public class H_TaskSystem : MonoInstance<H_TaskSystem>{

	const int TASK_AMOUNTS = 11;
	
	bool hasInit = false;
	
	static string[] taskNameList_Long = new string[] {"Continuous distance without \ncrash", "Zombies hit by vehicle", 
		"Zombies scraped off", "Zombies throwed away due to \ncrash", "Zombies killed by shooting",
		"Zombies throwed away by \nsprint", "Bonus zombies killed", "No Nitro used", "No shooting",
		"Zombies carried at the same \ntime", "No repair pack used"};
	
	static string[] taskNameList = new string[] {"Safe drive", "Hit zombies", 
		"Scraped zombies", "Throwed in crash", "Shooted zombies",
		"Throwed by sprint", "Total kill", "No Nitro", "No shooting",
		"Carried zombies", "No repair"};

	/// <summary>
	/// Which slots belong to this level, and which of those are done. Every getter walks the slots
	/// in order and skips inactive ones, so the returned arrays line up with each other.
	/// </summary>
	bool[] currentTaskFlags = new bool[TASK_AMOUNTS];	
	bool[] currentTaskCompleteFlags = new bool[TASK_AMOUNTS];
	
	float[] taskConditions = new float[TASK_AMOUNTS];
	/// <summary>
	/// Per-slot progress: a running total for counted tasks, 1 once the forbidden action happened
	/// for the no-use tasks, and the current crash-free distance.
	/// </summary>
	float[] taskConditionFlags = new float[TASK_AMOUNTS];
	
	/// <summary>
	/// Best crash-free distance so far in this game.
	/// </summary>
	float maxDistanceNoCollision = 0;
	
	public void init(int[] levelTaskIndexList, float[] levelTaskConditionList)
	{
		// Only the first call counts. A null index list still marks the system as initialised,
		// with no tasks.
		if(hasInit){
			return;
		}
		hasInit = true;
		
		if(levelTaskIndexList == null)
		{
			return;
		}
		
		
		// The loop length follows the condition list, so the index list must be at least as long.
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
				// A target under 0.01 has no number to show, so it gives an empty string.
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
					
					// Slot 0 shows the best streak rather than the current one, capped at the
					// target.
					if(i == 0)//distance需要特殊计算
					{
						float disFlag = taskConditionFlags[i];
						if(disFlag > maxDistanceNoCollision)
						{
							maxDistanceNoCollision = disFlag;
						}
						
						if(maxDistanceNoCollision > taskConditions[i])
						{
							maxDistanceNoCollision = taskConditions[i];
						}
						
						if(!currentTaskCompleteFlags[i])
						{
							int maxDisIntVal = Mathf.RoundToInt(maxDistanceNoCollision);
							int conditionIntVal = Mathf.RoundToInt(taskConditions[i]);
							
							
							// Until completion the shown value stops one short of the target:
							// 999.7 of 1000 shows 999/1000 rather than rounding up to full.
							maxDisIntVal = Mathf.Clamp(maxDisIntVal, 0, conditionIntVal  - 1);
							strList.Add(maxDisIntVal +
				                    "/" + conditionIntVal);
						}else
						{
							strList.Add(Mathf.RoundToInt(taskConditions[i])
				                    + "/" + Mathf.RoundToInt(taskConditions[i]).ToString());
						}
					}else
					{
						float progress = taskConditionFlags[i];
						if(progress > taskConditions[i])
						{
							progress = taskConditions[i];
						}
						strList.Add(Mathf.RoundToInt(progress)
				                    + "/" + Mathf.RoundToInt(taskConditions[i]).ToString());
					}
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
	
	
	
	
	void onCompleteTask(H_TaskType type)
	{
		currentTaskCompleteFlags[(int)type] = true;
		H_UIPlaying.instance.showTaskHint(taskNameList[(int)type]);
		if(GameController.isLog){
			
			Debug.LogWarning("H_Task complete:" + type);

		}
	}
	
	bool isCurrentTask(H_TaskType type)
	{
		return 	currentTaskFlags[(int)type];
	}
	
	bool isTaskComplete(H_TaskType type)
	{
		return 	currentTaskCompleteFlags[(int)type];
	}
	
	void checkCollectedTask(H_TaskType type, float deltaConditon)
	{
		int index = (int)type;
		if(isCurrentTask(type))//currentTask
		{
			taskConditionFlags[index] += deltaConditon;
			// Fires at most once per game, because the completed check comes first.
			if(!isTaskComplete(type) && taskConditionFlags[index] >= taskConditions[index])
			{
				onCompleteTask(type);
			}
		}
	}
	
	void checkAllGameNoTask(H_TaskType type)//这一局有没有干这个事
	{
		int index = (int)type;
		// Completes only if the forbidden action never set the flag to 1 during the game.
		if(isCurrentTask(type) && taskConditionFlags[index] < 0.1f)
		{
			onCompleteTask(type);
		}
	}
	
	public void onStartGame()
	{
		maxDistanceNoCollision = 0;
		for(int i = 0; i < currentTaskFlags.Length; i++)
		{
			if(currentTaskFlags[i])
			{
				// Only active slots are cleared; inactive ones keep their defaults.
				currentTaskCompleteFlags[i] = false;
				taskConditionFlags[i] = 0;
			}
		}
	}
	
	public void onEndGame()
	{
		checkAllGameNoTask(H_TaskType.NO_SPEED_UP);
		checkAllGameNoTask(H_TaskType.NO_SHOOT);
		checkAllGameNoTask(H_TaskType.NO_USE_HEALTH_BAG);
	}
	
	public void onZombieDie(H_ZombieDieType dieType, bool isBonus)
	{
		switch(dieType)
		{
		case H_ZombieDieType.CAR_COLLIDE:
			checkCollectedTask(H_TaskType.COLLIDE_KILLED, 1);
			break;
		case H_ZombieDieType.RUB:
			checkCollectedTask(H_TaskType.RUB_KILLED, 1);
			break;
		case H_ZombieDieType.CRASH_THROW:
			checkCollectedTask(H_TaskType.CRASH_THROW_KILLED, 1);
			break;
		case H_ZombieDieType.SHOOT:
			checkCollectedTask(H_TaskType.SHOOT_KILLED, 1);
			break;
		case H_ZombieDieType.SPEED_UP_THROW:
			checkCollectedTask(H_TaskType.SPEEDUP_THROW_KILLED, 1);
			break;
		}
		// Bonus kills count on top of the counter for the kind of death.
		if(isBonus){
			checkCollectedTask(H_TaskType.BONUS_KILLED, 1);
		}
	}
	
	public void onDistanceUpdate(float deltaDistance)
	{
		checkCollectedTask(H_TaskType.DISTANCE_NO_COLLISION, deltaDistance);
	}
	
	public void onCarCollide()
	{
		// A crash ends the streak: the best so far is kept and the counter restarts. Once the task
		// is complete, the counter is left alone.
		if(isCurrentTask(H_TaskType.DISTANCE_NO_COLLISION) && !isTaskComplete(H_TaskType.DISTANCE_NO_COLLISION))
		{
			float distanceFlagNow = taskConditionFlags[(int)H_TaskType.DISTANCE_NO_COLLISION];
			if(distanceFlagNow > maxDistanceNoCollision)
			{
				maxDistanceNoCollision = distanceFlagNow;
			}
			taskConditionFlags[(int)H_TaskType.DISTANCE_NO_COLLISION] = 0;
		}
	}
	
	public void onUseSpeedUp()
	{
		// Set whether or not the task is active; it is read only at the end of the game.
		taskConditionFlags[(int)H_TaskType.NO_SPEED_UP] = 1;
	}
	
	public void onShoot()
	{
		taskConditionFlags[(int)H_TaskType.NO_SHOOT] = 1;
	}
	
	public void onZombieCatch(int currentHangedCount)
	{
		if(currentHangedCount <= 0)
		{
			return;
		}
		
		if(isCurrentTask(H_TaskType.CARRIED_ZOMBIES))
		{
			int index = (int)H_TaskType.CARRIED_ZOMBIES;
			// Records the most zombies held at once. The extra 0.01 keeps the float at or above an
			// integer target, so 3 held against a target of 3 stores 3.01.
			if(Mathf.RoundToInt(taskConditionFlags[index]) < currentHangedCount)
			{
				taskConditionFlags[index] = currentHangedCount + 0.01f;// 修复浮点误差
				if(!isTaskComplete(H_TaskType.CARRIED_ZOMBIES) && 
					taskConditionFlags[index] >= taskConditions[index])
				{
					onCompleteTask(H_TaskType.CARRIED_ZOMBIES);
				}
			}
		}

	}
	
	public void onUseHealthBag()
	{
		taskConditionFlags[(int)H_TaskType.NO_USE_HEALTH_BAG] = 1;
	}


}
