/*
 * Spreads zombies over the car's side so they don't line up in spawn order, and tracks who holds
 * each spot. Start fills two index lists with MathHelper.getRandomNoRepeatNums, and calcNewPos
 * walks through them in a cycle, leaving its result in currentPosIndex and currentPosFactor for
 * the caller to read. There are 11 slots for L1, and each of the 6 L2/L3 spots covers one or two
 * of those slots. canOccupyPos and onQuitPos keep inCarZombieList in step as zombies arrive and
 * leave, and a displaced L1 occupant is made to self-explode.
 */
using UnityEngine;

//为了保证怪物不会在小车上不会顺序排列，记录小车位置

public class ZombieInCarPosHelper : MonoBehaviour {
	
	public const int MAX_IN_CAR_AMOUNTS_L1 = 11;
	public const int MAX_IN_CAR_AMOUNTS_L2_3  = 6;
	
	public CarDirection carDirection;
	
	private int[] randomIndexList_L1 = new int[MAX_IN_CAR_AMOUNTS_L1];
	private int[] randomIndexList_L2_3 = new int[MAX_IN_CAR_AMOUNTS_L2_3];

	private Zombie[] inCarZombieList = new Zombie[MAX_IN_CAR_AMOUNTS_L1];
	
	private int createdIndex_L1 = 0;
	private int createdIndex_L2_3 = 0;
	public int currentPosIndex;
	public float currentPosFactor;

	void Start () {
		MathHelper.getRandomNoRepeatNums(randomIndexList_L1);
		MathHelper.getRandomNoRepeatNums(randomIndexList_L2_3);
	}
	
	/// <summary>
	/// Worked factors: for L1, index 5 gives 5/11 ≈ 0.45. For L2/L3, index 2 gives (2*2+0.5)/11 ≈
	/// 0.41, which is about the middle of L1 slots 4 and 5. Each cursor goes back to 0 after the
	/// last entry, so the order repeats every 11 or 6 calls.
	/// </summary>
	public void calcNewPos(ObjectType type){
		if(type == ObjectType.ZOMBIE_L1){
			currentPosIndex = randomIndexList_L1[createdIndex_L1];
			currentPosFactor = currentPosIndex / (float)MAX_IN_CAR_AMOUNTS_L1;
			
			if(createdIndex_L1 >= randomIndexList_L1.Length - 1){
				createdIndex_L1 = 0;
			}
			else{
				createdIndex_L1++;
			}
		}
		else{
			currentPosIndex = randomIndexList_L2_3[createdIndex_L2_3];
			currentPosFactor = (currentPosIndex * 2 + 0.5f) / (float)MAX_IN_CAR_AMOUNTS_L1;
			
			if(createdIndex_L2_3 >= randomIndexList_L2_3.Length - 1){
				createdIndex_L2_3 = 0;
			}
			else{
				createdIndex_L2_3++;
			}
		}
		
	}
	
	//L2_3 的点对应到 L1
	int[] L2_3_IndexTo_L1(int indexL2_3){
		if(indexL2_3 == MAX_IN_CAR_AMOUNTS_L2_3 - 1){
			return new int[1]{MAX_IN_CAR_AMOUNTS_L1 - 1};
		}
		else{
			return new int[2]{indexL2_3 * 2, indexL2_3 * 2 + 1};
		}
	}
	
	/// <summary>
	/// This clears slot owners only. The calcNewPos cursors keep their place.
	/// </summary>
	public void reset(){
		for(int i = 0;i < inCarZombieList.Length;i++){
			inCarZombieList[i] = null;
		}
	}
	
	/// <summary>
	/// An L1 zombie gets its slot if the slot is empty. If an L1 zombie already holds it, that
	/// zombie loses the slot and starts to self-explode. If a non-L1 zombie holds it, the newcomer
	/// is refused and gets false. An L2/L3 zombie always takes all its mapped slots. Any L1
	/// occupants there are evicted, and the slot is overwritten whoever holds it.
	/// </summary>
	public bool canOccupyPos(Zombie zombie){
		if(zombie.type == ObjectType.ZOMBIE_L1){
			if(inCarZombieList[zombie.inCarPosIndex] == null){
				inCarZombieList[zombie.inCarPosIndex] = zombie;
				zombie.isOccupyCarPos = true;
				return true;
			}
			else{
				var giveUp = willGiveUpOccupy(inCarZombieList[zombie.inCarPosIndex], zombie);
				if(giveUp){
					inCarZombieList[zombie.inCarPosIndex].isOccupyCarPos = false;
					inCarZombieList[zombie.inCarPosIndex] = zombie;
					zombie.isOccupyCarPos = true;
				}	
				return giveUp;	
			}
		}
		else{
			var indexL1 = L2_3_IndexTo_L1(zombie.inCarPosIndex);
			for(int i = 0;i < indexL1.Length;i++){
				if(inCarZombieList[indexL1[i]] != null && willGiveUpOccupy(inCarZombieList[indexL1[i]], zombie)){
					inCarZombieList[indexL1[i]].isOccupyCarPos = false;
				}
				inCarZombieList[indexL1[i]] = zombie;
			}
			//只有L1才会占据位置 ,而L23不会
			return true;
		}
	}
	
	/// <summary>
	/// A slot is cleared only while it still names this zombie, so a zombie that was displaced
	/// earlier can't free a slot its replacement now holds.
	/// </summary>
	public void onQuitPos(Zombie zombie){
		if(zombie.type == ObjectType.ZOMBIE_L1){
			if(inCarZombieList[zombie.inCarPosIndex] == zombie){
				inCarZombieList[zombie.inCarPosIndex] = null;
			}	
		}
		else{
			var indexL1 = L2_3_IndexTo_L1(zombie.inCarPosIndex);
			for(int i = 0;i < indexL1.Length;i++){
				if(inCarZombieList[indexL1[i]] == zombie){
					inCarZombieList[indexL1[i]] = null;
				}
			}
		}
	}
	
	//返回 true 老的，交出位置去自杀
	bool willGiveUpOccupy(Zombie oldZ, Zombie newZ){
		if(oldZ.type != ObjectType.ZOMBIE_L1){
			return false;
		}
		else if(oldZ.willSelfExplode){
			return true;
		}
		else{
			oldZ.willSelfExplode = true;
			oldZ.startSelfExplode();
			return true;
		}
	}
}
