/*
 * Spawns road blocks at distance intervals and tracks the blocks in play. Start registers a
 * repeating distance event whose next distance comes from getCreateSpace, which also picks the
 * type for the next create. Blocks come from and go back to per-type pools in typeCreators,
 * indexed by block.type.
 */
using UnityEngine;
using System.Collections.Generic;

public class H_RoadBlockCreator : MonoInstance<H_RoadBlockCreator>
{
	
	public H_RoadBlockTypeCreator[] typeCreators;
	
	public List<H_RoadBlock> usingList;
	
	public float spaceToCreate;
	int willCreateBlockType;
	
	public Shader transparentShader;
	
	// Use this for initialization
	void Start () 
	{
		//创建第一个
		getCreateSpace();
		
		//这很重要
		MonoInstance<H_Taximeter>.instance.registerDistanceEvent(
			new DistanceEventObject(new DistanceEventObject.DistanceEvent(
				onDistanceToCreate), spaceToCreate, false, new DistanceEventObject.GetNextDistanceMethod(getCreateSpace)
			)
		);
	}
	
	/// <summary>
	/// Returns every active block to its type pool. The list is cleared only after the loop, so it
	/// is not changed while being iterated.
	/// </summary>
	public void reset(){
	
		foreach(H_RoadBlock block in usingList)
		{
			typeCreators[block.type].storedList.Add(block);
			block.gameObject.SetActiveRecursively(false);
		}
		usingList.Clear();
		
	}
	
	float getCreateSpace()
	{
		willCreateBlockType = MonoInstance<H_SectionController>.instance.getCreateRoadBlockType();
		spaceToCreate = MonoInstance<H_SectionController>.instance.getRoadBlockCreateSpace();
		
		return spaceToCreate;

	}
	
	void onDistanceToCreate()
	{
		create();
	}
	
	public void create()
	{
		// A negative type means the section had no usable type list, so nothing spawns this time.
		if(willCreateBlockType < 0){
		
			return;
		}
		
		H_RoadBlock block = typeCreators[willCreateBlockType].create();
		block.gameObject.SetActiveRecursively(true);
		block.reset();
		block.setPos(200);
		
		usingList.Add(block);	
	}
	
	public void recycle(H_RoadBlock block) 
	{
		if(block == null){
		
			return;
		}
	
		block.gameObject.SetActiveRecursively(false);	
		typeCreators[block.type].recycle(block);
		usingList.Remove(block);
	}
	
	public void clearNearCarBlock()
	{
		float endDistance = 30;
		// Walks backwards because recycle removes from usingList. A block goes if either z end
		// lies strictly between 0 and 30.
		for(int i = usingList.Count - 1; i >= 0; i--)
		{
			H_RoadBlock block = usingList[i];
			Vector2 zMinMax = block.getZmimMaxPos();
			
			if((zMinMax.y > 0 && zMinMax.y < endDistance) ||
		       (zMinMax.x > 0 && zMinMax.x < endDistance)){
			
				recycle(block);
			}
		}
	}
	
	
}
