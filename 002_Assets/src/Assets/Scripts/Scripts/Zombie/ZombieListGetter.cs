/*
 * Gives other code lists of live zombies. It keeps currentZombies up to date from birth and death
 * events. Each query rescans every factory's usingList, including the bonus factory, and skips
 * objects with no Zombie component or that have died. Range and sort use the squared length of
 * getPos(), which is the distance from the world origin.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZombieListGetter : MonoInstance<ZombieListGetter> {
	public FactoryZombie[] zombieFactoryList;
	public FactoryPresetObject bonusZombieFactory;
	
	public List<Zombie> currentZombies = new List<Zombie>();
	
	public void reset(){
		currentZombies.Clear();
	}
	
	void Start(){
		// Registers handlers for zombie birth and death events.
		EventManager.registerZombieBirthEvent(onZombieBirth);
		EventManager.registerZombieDieEvent(onZombieDie);
	}
	
	public void onZombieBirth(Zombie zombie){
		currentZombies.Add(zombie);
	}
	
	/// <summary>
	/// Bonus zombies are not removed on death. They stay in currentZombies until reset.
	/// </summary>
	public void onZombieDie(Zombie zombie){
		if(!zombie.isBonusZombie){
			currentZombies.Remove(zombie);
		}
	}
	
	public Zombie[] getAllZombies(){
		List<Zombie> ret = new List<Zombie>();
		Zombie z;
		
		foreach(var factory in zombieFactoryList){
			for(int i = 0;i < factory.usingList.Count;i++){
				z = factory.usingList[i].GetComponent<Zombie>();
				if(z != null && !z.hasDead){
					ret.Add(z);
				}
			}
		}
		
		for(int i = 0;i < bonusZombieFactory.usingList.Count;i++){
			z = bonusZombieFactory.usingList[i].GetComponent<Zombie>();
			if(z != null && !z.hasDead){
				ret.Add(z);
			}
		}
		
		return ret.ToArray();
	}
	
	public Zombie[] getVisibleZombies(){
		List<Zombie> ret = new List<Zombie>();
		Zombie z;
		
		foreach(var factory in zombieFactoryList){
			foreach(var go in factory.usingList){
				z = go.GetComponent<Zombie>();
				if(z != null && !z.hasDead && z.isVisible){
					ret.Add(z);
				}
			}
		}
		
		for(int i = 0;i < bonusZombieFactory.usingList.Count;i++){
			z = bonusZombieFactory.usingList[i].GetComponent<Zombie>();
			if(z != null && !z.hasDead && z.isVisible){
				ret.Add(z);
			}
		}
		
		return ret.ToArray();
	}
	
	public Zombie[] getRangeZombies(float distance){
		List<Zombie> ret = new List<Zombie>();
		Zombie z;
		
		// Squared distances are compared so no square root is needed. For example, 5 becomes 25,
		// and a zombie at 4.9 (24.01) counts while one exactly at 5 doesn't.
		float distanceSqr = distance * distance;
		
		foreach(var factory in zombieFactoryList){
			foreach(var go in factory.usingList){
				z = go.GetComponent<Zombie>();
				if(z != null && !z.hasDead){
					if(z.getPos().sqrMagnitude < distanceSqr){
						ret.Add(z);
					}
				}
			}
		}
		
		for(int i = 0;i < bonusZombieFactory.usingList.Count;i++){
			z = bonusZombieFactory.usingList[i].GetComponent<Zombie>();
			if(z != null && !z.hasDead){
				if(z.getPos().sqrMagnitude < distanceSqr){
					ret.Add(z);
				}
			}
		}
		
		return ret.ToArray();
	}
	
	/// <summary>
	/// Selection sort in place, nearest first. Each pass finds the smallest remaining distance and
	/// swaps it into position i. Arrays with 0 or 1 items are left unchanged.
	/// </summary>
	public void sortZombiesByDistance(Zombie[] zombies){//简单选择排序
		int index;
		Zombie tmp;
		for(int i = 0;i < zombies.Length - 1;i++){
			index = i;
			for(int j = i + 1;j < zombies.Length;j++){
				if(zombies[index].getPos().sqrMagnitude > zombies[j].getPos().sqrMagnitude){
					index = j;
				}
			}
			if(index != i){
				tmp = zombies[i];
				zombies[i] = zombies[index];
				zombies[index] = tmp;
			}
		}
	}
}
