/*
 * Compound obstacle that moves as one block but hands footprint, reset and hiding to its children.
 * Each child reports when it hides, and the group recycles itself through the creator once every
 * child is hidden.
 */
using UnityEngine;

public class H_RoadBlockGroup : H_RoadBlock
{
	
	public H_RoadBlock[] childRoadBlocks;
	
	void Awake()
	{
		foreach(H_RoadBlock child in childRoadBlocks)
		{
			child.setOwner(this);
		}
	
	}
	
	public void Update()
	{
	
	}
	
	/// <summary>
	/// Children are pulled to local z 0 so they sit at the group's z.
	/// </summary>
	public override void setPos (float z)
	{
		base.setPos (z);
		
		foreach(H_RoadBlock child in childRoadBlocks)
		{
			child.transform.localPosition = new Vector3(child.transform.localPosition.x, child.transform.localPosition.y, 0);
		}
	}
	
	public override void reset()
	{
		foreach(H_RoadBlock child in childRoadBlocks)
		{
			child.reset();
		}
	}
	
	
	public void onChildBlockHide()
	{
		bool ready = true;
		foreach(H_RoadBlock child in childRoadBlocks)
		{
			if(!child.hasHide){
				ready = false;
				break;
			}
		}
		
		
		if(ready){
			MonoInstance<H_RoadBlockCreator>.instance.recycle(this);
		}
	}
	
	public override bool isZposIn(float zPos)
	{		
		foreach(H_RoadBlock child in childRoadBlocks)
		{
			if(child.isZposIn(zPos))
			{
				return true;
			}
		}
		
		return false;
	}
	
	public override Vector2 getZmimMaxPos()
	{		
		// Uses the first child only, so a group needs at least one child.
		return childRoadBlocks[0].getZmimMaxPos();
	}
	
	public override float getZpos ()
	{
		return childRoadBlocks[0].getZpos();
	}
	
}
