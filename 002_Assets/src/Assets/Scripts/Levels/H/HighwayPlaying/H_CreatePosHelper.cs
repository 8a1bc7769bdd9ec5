/*
 * Static helpers that pick a random spawn x at a given z on the open ground of the road blocks in
 * H_RoadBlockCreator.usingList. getRandomXPos samples the containing block's spare range, or
 * blends neighbouring ranges in gaps and within 50 units of the ends. Otherwise it falls back to
 * ±ROAD_SIDE. getOneSideRandomXPos keeps to one half of a spare range, or returns ±ONE_SIDE_OFFSET
 * outside any block.
 */
using System;
using UnityEngine;

public class H_CreatePosHelper
{
	public const float ROAD_BLOCK_CREATE_ZPOS = 200f;

	public const float ZOMBIE_CREATE_ZPOS = 150f;

	public const float BONUS_BOX_CREATE_ZPOS = 200f;

	public const float ROAD_SIDE = 8f;

	public const float ONE_SIDE_OFFSET = 11f;

	public const float RANGE_SCALE = 0.8f;

	public static float getRandomXPos(float zPos)
	{
		if (MonoInstance<H_RoadBlockCreator>.instance.usingList.Count == 0)
		{
			return UnityEngine.Random.Range(-ROAD_SIDE, ROAD_SIDE);
		}
		float result = 0f;
		H_RoadBlock foundBlock = null;
		foreach (H_RoadBlock block in MonoInstance<H_RoadBlockCreator>.instance.usingList)
		{
			if (block.isZposIn(zPos))
			{
				foundBlock = block;
				break;
			}
		}
		// Takes the first block whose z is beyond zPos as the next one and treats the entry before
		// it as the previous block, which relies on usingList being in increasing z.
		if (foundBlock == null)
		{
			int nextIndex = -1;
			for (int i = 0; i < MonoInstance<H_RoadBlockCreator>.instance.usingList.Count; i++)
			{
				if (MonoInstance<H_RoadBlockCreator>.instance.usingList[i].getZpos() > zPos)
				{
					nextIndex = i;
					break;
				}
			}
			Vector2 zRange;
			Vector2 fromXRange;
			Vector2 toXRange;
			// After the last block the range blends from that block's strip to full road width
			// over 50 units; before the first block it blends from full width into its strip.
			if (nextIndex == -1)
			{
				H_RoadBlock lastBlock = MonoInstance<H_RoadBlockCreator>.instance.usingList[MonoInstance<H_RoadBlockCreator>.instance.usingList.Count - 1];
				float rangeEnd = lastBlock.getZmimMaxPos().y + 50f;
				if (zPos > rangeEnd)
				{
					result = UnityEngine.Random.Range(-ROAD_SIDE, ROAD_SIDE);
					return result;
				}
				zRange = new Vector2(lastBlock.getZmimMaxPos().y, rangeEnd);
				fromXRange = lastBlock.xRectSpareGroundList[lastBlock.randomXRectIndex];
				toXRange = new Vector2(-ROAD_SIDE, ROAD_SIDE);
			}
			else if (nextIndex == 0)
			{
				H_RoadBlock firstBlock = MonoInstance<H_RoadBlockCreator>.instance.usingList[0];
				float rangeStart = firstBlock.getZmimMaxPos().x - 50f;
				if (zPos < rangeStart)
				{
					result = UnityEngine.Random.Range(-ROAD_SIDE, ROAD_SIDE);
					return result;
				}
				zRange = new Vector2(rangeStart, firstBlock.getZmimMaxPos().x);
				fromXRange = new Vector2(-ROAD_SIDE, ROAD_SIDE);
				toXRange = firstBlock.xRectSpareGroundList[firstBlock.randomXRectIndex];
			}
			else
			{
				H_RoadBlock nextBlock = MonoInstance<H_RoadBlockCreator>.instance.usingList[nextIndex];
				H_RoadBlock prevBlock = MonoInstance<H_RoadBlockCreator>.instance.usingList[nextIndex - 1];
				zRange = new Vector2(prevBlock.getZmimMaxPos().y, nextBlock.getZmimMaxPos().x);
				fromXRange = prevBlock.xRectSpareGroundList[prevBlock.randomXRectIndex];
				toXRange = nextBlock.xRectSpareGroundList[nextBlock.randomXRectIndex];
			}
			// t is the fraction of the gap covered, e.g. z 130 in a gap from 100 to 150 gives 0.6.
			// The blended range then goes through MathHelper.scaleRange with RANGE_SCALE before
			// sampling.
			float value = Mathf.Clamp01((zPos - zRange.x) / (zRange.y - zRange.x));
			Vector2 blockSpaceScaleRange = Vector2.Lerp(fromXRange, toXRange, value);
			blockSpaceScaleRange = MathHelper.scaleRange(blockSpaceScaleRange, RANGE_SCALE);
			result = UnityEngine.Random.Range(blockSpaceScaleRange.x, blockSpaceScaleRange.y);
			return result;
		}
		else
		{
			int randomBlockIndex = UnityEngine.Random.Range(0, foundBlock.xRectSpareGroundList.Length);
			randomBlockIndex = foundBlock.randomXRectIndex;
			// Inside a block, its randomXRectIndex picks the strip, the same one the gap blending
			// uses for that block.
			Vector2 blockSpaceScaleRange2 = foundBlock.xRectSpareGroundList[randomBlockIndex];
			blockSpaceScaleRange2 = MathHelper.scaleRange(blockSpaceScaleRange2, RANGE_SCALE);
			result = UnityEngine.Random.Range(blockSpaceScaleRange2.x, blockSpaceScaleRange2.y);
			return result;
		}
	}

	public static float getOneSideRandomXPos(float zPos, bool isLeft)
	{
		H_RoadBlock foundBlock = null;
		foreach (H_RoadBlock block in MonoInstance<H_RoadBlockCreator>.instance.usingList)
		{
			if (block.isZposIn(zPos))
			{
				foundBlock = block;
				break;
			}
		}
		if (foundBlock == null)
		{
			if (isLeft)
			{
				return -ONE_SIDE_OFFSET;
			}
			return ONE_SIDE_OFFSET;
		}
		else
		{
			int randomBlockIndex = UnityEngine.Random.Range(0, foundBlock.xRectSpareGroundList.Length);
			Vector2 spareRange = foundBlock.xRectSpareGroundList[randomBlockIndex];
			if (isLeft)
			{
				// Left samples the lower half of the spare range and right the upper half, e.g.
				// range (-6, 2) gives -6..-2 or -2..2.
				return UnityEngine.Random.Range(spareRange.x, (spareRange.x + spareRange.y) * 0.5f);
			}
			return UnityEngine.Random.Range((spareRange.x + spareRange.y) * 0.5f, spareRange.y);
		}
	}
}
