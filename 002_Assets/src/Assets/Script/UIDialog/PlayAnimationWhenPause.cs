/*
 * Moves registered legacy Animation states forward by real elapsed time while Time.timeScale is 0,
 * so animations can play during a pause. playAnimation rewinds a state and registers it, and
 * stopAnimation rewinds it and drops it. Update removes states that were disabled elsewhere, and
 * clamps and drops non-looping states that have finished.
 */
using UnityEngine;
using System.Collections.Generic;

// 游戏暂停(Time.timeScale == 0)时按真实时间推进登记的动画
public class PlayAnimationWhenPause : MonoInstance<PlayAnimationWhenPause>
{
	private List<AnimationState> stateList = new List<AnimationState>();
	private float lastRealTime;

	void Start()
	{
		lastRealTime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float realTime = Time.realtimeSinceStartup;
		// lastRealTime is refreshed even while the game is running. Without this, the first paused
		// frame would get one large step covering all the time since the last pause.
		float deltaTime = realTime - lastRealTime;
		lastRealTime = realTime;
		if(Time.timeScale != 0)
		{
			return;
		}

		// The loop runs backwards because entries are removed during it.
		for(int i = stateList.Count - 1; i >= 0; i--)
		{
			AnimationState state = stateList[i];
			if(!state.enabled)
			{
				stateList.RemoveAt(i);
				continue;
			}
			state.time += deltaTime;
			// Loop and PingPong clips are never ended here; they run until stopAnimation is called
			// or they are disabled. For example, a 0.5 s Once clip is pinned at 0.5 and disabled
			// on the first paused frame where its time reaches 0.5.
			if(state.time >= state.length && state.clip.wrapMode != WrapMode.Loop && state.clip.wrapMode != WrapMode.PingPong)
			{
				state.time = state.length;
				state.enabled = false;
				stateList.RemoveAt(i);
			}
		}
	}

	public void playAnimation(AnimationState state)
	{
		state.time = 0;
		state.weight = 1;
		state.enabled = true;
		// Registering twice would advance the state twice per frame, so a state that is already
		// listed is only rewound.
		if(!stateList.Contains(state))
		{
			stateList.Add(state);
		}
	}

	public void stopAnimation(AnimationState state)
	{
		state.enabled = false;
		state.time = 0;
		stateList.Remove(state);
	}
}
