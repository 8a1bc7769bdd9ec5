/*
 * Pool for one block type. create reuses a random stored block, or, when none is stored,
 * instantiates the next prefab index from willCreateOrderList, refilling that list from MathHelper
 * whenever it is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class H_RoadBlockTypeCreator : MonoBehaviour
{
	
	public List<H_RoadBlock> storedList;
	
	public GameObject[] prefabList;
	
	/// <summary>
	/// the order of the creation
	/// </summary>
	public List<int> willCreateOrderList = new List<int>();

	public H_RoadBlock create()
	{
		H_RoadBlock block = null;
		if(storedList.Count == 0)
		{
			if(willCreateOrderList.Count == 0)
			{
				//制造一组新的出场顺序
				randomCreateOrder();
			}
				
			GameObject obj = Instantiate(prefabList[willCreateOrderList[0]]) as GameObject;
			block = obj.GetComponent<H_RoadBlock>();
			willCreateOrderList.RemoveAt(0);
			
			obj.transform.parent = transform;
			
		}else{
		
			int randomIndex = Random.Range(0, storedList.Count);
			block = storedList[randomIndex];
			storedList.RemoveAt(randomIndex);
		}
		return block;
	}

	public void recycle(H_RoadBlock block)
	{
		// Ignores null and blocks already stored, so recycling a block twice does not put it in
		// the pool twice.
		if(block == null || storedList.Contains(block))
		{
			return;
		}
		
		storedList.Add(block);
	}
	
	void randomCreateOrder()
	{
		int[] randoms = MathHelper.getRandomNoRepeatNums(prefabList.Length);
		for(int i = 0; i < randoms.Length; i++)
		{
			willCreateOrderList.Add(randoms[i]);
		}
	}


}
