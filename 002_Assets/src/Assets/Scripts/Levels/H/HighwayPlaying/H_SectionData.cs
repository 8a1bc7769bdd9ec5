/*
 * Per-section pacing data: length and safety length, spacing ranges for bonus zombies, road blocks
 * and attack zombies, probability lists for road block and attack zombie types, and car speed.
 * lerp builds a new section between two: scalars and Vector2 fields are interpolated linearly, and
 * the type lists go through MathHelper.lerpProbabilityList.
 */
using UnityEngine;

public class H_SectionData
{
	public float length;

	public float safetyLength;

	public Vector2 bonusZombieSpaceRange;

	public float[] roadBlockTypeList;

	public Vector2 roadBlockSpaceRangeStart;

	public Vector2 roadBlockSpaceRangeEnd;

	public float[] attackZombieTypeList;

	public Vector2 attackZombieSpaceRange;

	public float carSpeed;

	public H_SectionData()
	{
	}

	public H_SectionData(float _length, float _safetyLength, Vector2 _bonusZombieSpaceRange, float[] _roadBlockTypeList, Vector2 _roadBlockSpaceRangeStart, Vector2 _roadBlockSpaceRangeEnd, float[] _attackZombieTypeList, Vector2 _attackZombieSapceRange, float _carSpeed)
	{
		this.length = _length;
		this.safetyLength = _safetyLength;
		this.bonusZombieSpaceRange = _bonusZombieSpaceRange;
		this.roadBlockTypeList = _roadBlockTypeList;
		this.roadBlockSpaceRangeStart = _roadBlockSpaceRangeStart;
		this.roadBlockSpaceRangeEnd = _roadBlockSpaceRangeEnd;
		this.attackZombieTypeList = _attackZombieTypeList;
		this.attackZombieSpaceRange = _attackZombieSapceRange;
		this.carSpeed = _carSpeed;
	}

	public static H_SectionData lerp(H_SectionData _from, H_SectionData _to, float t)
	{
		// Mathf.Lerp and Vector2.Lerp clamp t to 0..1, so e.g. t 0.25 between carSpeed 20 and 40
		// gives 25, and t above 1 gives the _to values. Both inputs must be non-null.
		return new H_SectionData(Mathf.Lerp(_from.length, _to.length, t), Mathf.Lerp(_from.safetyLength, _to.safetyLength, t), Vector2.Lerp(_from.bonusZombieSpaceRange, _to.bonusZombieSpaceRange, t), MathHelper.lerpProbabilityList(_from.roadBlockTypeList, _to.roadBlockTypeList, t), Vector2.Lerp(_from.roadBlockSpaceRangeStart, _to.roadBlockSpaceRangeStart, t), Vector2.Lerp(_from.roadBlockSpaceRangeEnd, _to.roadBlockSpaceRangeEnd, t), MathHelper.lerpProbabilityList(_from.attackZombieTypeList, _to.attackZombieTypeList, t), Vector2.Lerp(_from.attackZombieSpaceRange, _to.attackZombieSpaceRange, t), Mathf.Lerp(_from.carSpeed, _to.carSpeed, t));
	}

	public override string ToString()
	{
		// carSpeed is not included in this text.
		return string.Concat(new object[]
		{
			"H_SectionData{length:",
			this.length,
			" | safetyLength:",
			this.safetyLength,
			" | bonusZombieSpaceRange:",
			this.bonusZombieSpaceRange,
			" | roadBlockTypeList:",
			DebugHelper.arrayToString<float>(this.roadBlockTypeList),
			" | roadBlockSpaceRangeStart:",
			this.roadBlockSpaceRangeStart,
			" | roadBlockSpaceRangeEnd:",
			this.roadBlockSpaceRangeEnd,
			" | attackZombieTypeList:",
			DebugHelper.arrayToString<float>(this.attackZombieTypeList),
			" | attackZombieSapceRange:",
			this.attackZombieSpaceRange,
			"}"
		});
	}
}
