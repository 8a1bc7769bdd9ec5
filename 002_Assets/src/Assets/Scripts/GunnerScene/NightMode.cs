/*
 * Colours a full-screen GUITexture to show day, night vision or darkness. The colour can be set at
 * once with setNightState, or faded over lerpTime seconds from a fixed start state to a target
 * state in Update. The texture is disabled whenever the colour's alpha is 0.
 */
using UnityEngine;

/// <summary>
/// 夜场模式：全屏覆盖图的颜色。白天隐藏，夜晚为绿色夜视，黑夜(未开夜视仪)几乎全黑
/// </summary>
public class NightMode : MonoInstance<NightMode> {
	
	public enum State
	{
		DAY,
		NIGHT,
		NIGHT_DARK,
	}
	
	public GUITexture imgNight;
	public Color dayColor = new Color(0f, 0.5f, 0f, 0f);
	public Color nightColor = new Color(0f, 0.5f, 0f, 0.3f);
	public Color nightDarkColor = new Color(0f, 0f, 0f, 0.9f);
	public float lerpTime = 1f;
	
	private State currentState = State.DAY;
	private State targetState;
	private bool isLerp = false;
	private float timeFlag;
	
	public void setNightState(State state){
		currentState = state;
		isLerp = false;
		setColor(getStateColor(state));
	}
	
	//打开夜视仪
	public void startLerpNightDark2Night(){
		startLerp(State.NIGHT_DARK, State.NIGHT);
	}
	
	public void startLerpDay2Night(){
		startLerp(State.DAY, State.NIGHT);
	}
	
	public void startLerpNight2Day(){
		startLerp(State.NIGHT, State.DAY);
	}
	
	void startLerp(State fromState, State toState){
		// The start state is applied first, which also clears isLerp, so isLerp has to be set
		// after it.
		setNightState(fromState);
		targetState = toState;
		timeFlag = 0;
		isLerp = true;
	}
	
	void Update(){
		if(!isLerp){
			return;
		}
		timeFlag += Time.deltaTime;
		// When the fade ends, the colour snaps to the target, which becomes currentState and stops
		// the fade.
		if(timeFlag >= lerpTime){
			setNightState(targetState);
			return;
		}
		// Example: with lerpTime 1, 0.5 s into startLerpDay2Night the alpha is 0.15.
		setColor(Color.Lerp(getStateColor(currentState), getStateColor(targetState), timeFlag / lerpTime));
	}
	
	Color getStateColor(State state){
		switch(state){
		case State.NIGHT:
			return nightColor;
		case State.NIGHT_DARK:
			return nightDarkColor;
		}
		return dayColor;
	}
	
	void setColor(Color color){
		imgNight.color = color;
		// dayColor has alpha 0, so the day state hides the texture completely.
		imgNight.enabled = color.a > 0;
	}
}
