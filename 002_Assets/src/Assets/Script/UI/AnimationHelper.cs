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

	public float playAnimQueue(List<Animation> _animQueue, List<string> _animNameQueue)
	{
		animQueue = _animQueue;
		animNameQueue = _animNameQueue;
		isAnim = true;
		timeDelayList.Clear();
		float num = 0f;
		timeDelayList.Add(0f);
		for (int i = 1; i < animQueue.Count; i++)
		{
			num += animQueue[i - 1][animNameQueue[i - 1]].length;
			timeDelayList.Add(num);
			if (GameController.isLog)
			{
				Debug.Log("delay:" + num);
			}
		}
		int index = animQueue.Count - 1;
		return num + animQueue[index][animNameQueue[index]].length;
	}

	public void playAnimQueue(List<Animation> _animQueue, List<string> _animNameQueue, List<float> _timeDelayList)
	{
		animQueue = _animQueue;
		animNameQueue = _animNameQueue;
		timeDelayList = _timeDelayList;
		isAnim = true;
	}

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
		for (int num = animQueue.Count - 1; num >= 0; num--)
		{
			if (timeDelayList[num] < 0f)
			{
				if (animQueue[num].IsPlaying(animNameQueue[num]))
				{
					continue;
				}
				animQueue.RemoveAt(num);
				animNameQueue.RemoveAt(num);
				timeDelayList.RemoveAt(num);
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
				timeDelayList[num] -= deltaTime;
				if (timeDelayList[num] < 0f)
				{
					timeDelayList[num] = -1f;
					animQueue[num].Play(animNameQueue[num]);
					if (onAnimStart != null)
					{
						onAnimStart(animQueue[num][animNameQueue[num]]);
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
