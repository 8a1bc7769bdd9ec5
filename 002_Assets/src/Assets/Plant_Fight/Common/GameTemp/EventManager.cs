/*
 * Holds static callback lists for zombie birth and death. Register adds a callback once, and
 * handle calls each callback in registration order. Awake clears both lists, so anything
 * registered before a new instance wakes is dropped.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventManager : MonoBehaviour {

	public delegate void ZombieEvent(Zombie zombie);								//僵尸事件
	public static List<ZombieEvent> eventZombieBirthList = new List<ZombieEvent>();	//僵尸诞生事件列表
	public static List<ZombieEvent> eventZombieDieList = new List<ZombieEvent>();	//僵尸死亡事件列表

	void Awake ()
	{
		clear();
	}

	public static void clear()
	{
		eventZombieBirthList.Clear();
		eventZombieDieList.Clear();
	}

	public static void registerZombieBirthEvent(ZombieEvent zombieEvent)
	{
		if (eventZombieBirthList == null)
		{
			eventZombieBirthList = new List<ZombieEvent>();
		}
		// Contains compares delegates by value, so registering the same method on the same object
		// twice has no effect.
		if (!eventZombieBirthList.Contains(zombieEvent))
		{
			eventZombieBirthList.Add(zombieEvent);
		}
	}

	public static void registerZombieDieEvent(ZombieEvent zombieEvent)
	{
		if (eventZombieDieList == null)
		{
			eventZombieDieList = new List<ZombieEvent>();
		}
		if (!eventZombieDieList.Contains(zombieEvent))
		{
			eventZombieDieList.Add(zombieEvent);
		}
	}
	
	public static void handleZombieBirthEvent(Zombie zombie)
	{
		if (eventZombieBirthList != null)
		{
			// A callback that registers into this same list during the loop changes it
			// mid-enumeration, which makes List enumeration throw.
			foreach (ZombieEvent zombieEvent in eventZombieBirthList)
			{
				zombieEvent(zombie);
			}
		}
	}

	public static void handleZombieDieEvent(Zombie zombie)
	{
		if (eventZombieDieList != null)
		{
			foreach (ZombieEvent zombieEvent in eventZombieDieList)
			{
				zombieEvent(zombie);
			}
		}
	}

}
