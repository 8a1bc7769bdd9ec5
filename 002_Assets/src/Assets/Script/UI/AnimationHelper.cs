/*
 * Starts legacy Animation clips after set delays and reports when each one starts and when all
 * have finished. Three parallel lists hold the Animation, its clip name and its remaining delay at
 * matching indices. A play method fills the lists, and the owner must call update every frame to
 * count the delays down, start the clips and remove finished entries. Both callbacks are optional.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimationHelper
{
	public delegate void OnAimationStart(AnimationState anim);

	public delegate void OnAnimationAllEnd();

	private OnAnimationAllEnd onAnimAllEnd;

	private OnAimationStart onAnimStart;

	private List<Animation> animQueue = new List<Animation>();

	private List<string> animNameQueue = new List<string>();

	private List<float> timeDelayList = new List<float>();

	private bool isAnim;

	public AnimationHelper()
	{
	}

	public AnimationHelper(OnAimationStart _onAnimStart, OnAnimationAllEnd _onAnimAllEnd)
	{
		onAnimStart = _onAnimStart;
		onAnimAllEnd = _onAnimAllEnd;
	}

	/// <summary>
	/// Chains the clips back to back, so each delay is the sum of the lengths of all earlier clips,
	/// and it returns the time the last one ends. Example: lengths 0.5, 1.0 and 0.3 give delays 0,
	/// 0.5 and 1.5, and a return value of 1.8. The queue needs at least one entry.
	/// </summary>
	public float playAnimQueue(List<Animation> _animQueue, List<string> _animNameQueue)
	{
		animQueue = _animQueue;
		animNameQueue = _animNameQueue;
		isAnim = true;
		timeDelayList.Clear();
		float delay = 0f;
		timeDelayList.Add(0f);
		for (int i = 1; i < animQueue.Count; i++)
		{
			delay += animQueue[i - 1][animNameQueue[i - 1]].length;
			timeDelayList.Add(delay);
			if (GameController.isLog)
			{
				Debug.Log("delay:" + delay);
			}
		}
		int index = animQueue.Count - 1;
		return delay + animQueue[index][animNameQueue[index]].length;
	}

	public void playAnimQueue(List<Animation> _animQueue, List<string> _animNameQueue, List<float> _timeDelayList)
	{
		animQueue = _animQueue;
		animNameQueue = _animNameQueue;
		timeDelayList = _timeDelayList;
		isAnim = true;
	}

	/// <summary>
	/// Appends entries to the running queue, and the three lists must be the same length.
	/// </summary>
	public void addPlayAnimQueue(List<Animation> addAnimQueue, List<string> addAnimNameQueue, List<float> addTimeDelayList)
	{
		for (int i = 0; i < addAnimQueue.Count; i++)
		{
			animQueue.Add(addAnimQueue[i]);
			animNameQueue.Add(addAnimNameQueue[i]);
			timeDelayList.Add(addTimeDelayList[i]);
		}
	}

	public void update(float deltaTime)
	{
		if (!isAnim)
		{
			return;
		}
		// Walks the queue backwards so RemoveAt does not shift entries that have not been visited
		// yet.
		for (int i = animQueue.Count - 1; i >= 0; i--)
		{
			// A negative delay marks a clip that has already started, and it is removed once that
			// clip stops playing.
			if (timeDelayList[i] < 0f)
			{
				if (animQueue[i].IsPlaying(animNameQueue[i]))
				{
					continue;
				}
				animQueue.RemoveAt(i);
				animNameQueue.RemoveAt(i);
				timeDelayList.RemoveAt(i);
				if (animQueue.Count == 0)
				{
					isAnim = false;
					if (onAnimAllEnd != null)
					{
						onAnimAllEnd();
					}
				}
			}
			else
			{
				timeDelayList[i] -= deltaTime;
				if (timeDelayList[i] < 0f)
				{
					// Pinning the delay at -1 stops the clip from being started again on later
					// frames.
					timeDelayList[i] = -1f;
					animQueue[i].Play(animNameQueue[i]);
					if (onAnimStart != null)
					{
						onAnimStart(animQueue[i][animNameQueue[i]]);
					}
				}
			}
		}
	}

	public void clear()
	{
		animQueue.Clear();
		animNameQueue.Clear();
		timeDelayList.Clear();
		isAnim = false;
	}
}
