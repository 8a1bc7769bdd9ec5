/*
 * Singleton set of finger ids held by on-screen controls. A lock adds an id only once, and
 * isTouchLocked lets other touch handling skip held fingers.
 */
using UnityEngine;
using System.Collections.Generic;

// 记录被按钮占用的手指，被占用的手指不再用于转动视角
public class TouchHelper : MonoInstance<TouchHelper>
{
	private List<int> lockedFingerIdList = new List<int>();

	public void lockTouch(int fingerId)
	{
		if(!lockedFingerIdList.Contains(fingerId))
			lockedFingerIdList.Add(fingerId);
	}

	public void releaseTouch(int fingerId)
	{
		// Removing an id that is not held does nothing.
		lockedFingerIdList.Remove(fingerId);
	}

	public bool isTouchLocked(int fingerId)
	{
		return lockedFingerIdList.Contains(fingerId);
	}
}
