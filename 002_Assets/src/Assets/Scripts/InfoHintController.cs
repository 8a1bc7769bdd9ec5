/*
 * Shows one transient text hint at a time. Each show method sets the text and duration, re-enables
 * this component and the GUIText, restarts the timer, and starts an animation sped up or slowed to
 * last that duration. Update hides the text and disables the component once the timer passes
 * hintTime. A new show call replaces any hint still on screen and restarts its timing.
 */
using UnityEngine;

public class InfoHintController : MonoInstance<InfoHintController> {
	public float hintTime = 2f;

	private float timeFlag;

	public MyText mText;

	private string animName = "ui_info_hint";
	private string animName2 = "ui_info_hint2";
	public GUIText  txt;
	
	public AnimationState animState;
	public AnimationState animState2;
	private float animLength = 2f;

	void Start(){
		mText.setAlpha(0);
		animState = animation[animName];
		animState2 = animation[animName2];
	}

	void Update(){
		timeFlag += Time.deltaTime;
		// Disabling the component stops Update, so the timer is frozen until a show method enables
		// it again.
		if( timeFlag > hintTime ){
			enabled = false;
			txt.enabled = false;
		}
	}

	private void playAnim( float time ){
		// Playback speed stretches a clip of animLength seconds to the requested time; for
		// example, 2 / 1 gives speed 2 for showStageStart, and 2 / 1.5 gives about 1.33 for
		// showStageEnd.
		animState.speed = animLength / time;
		animState.time = 0;
		animation.Play(  );
	}

	private void playAnim2( float time ){
		animState2.speed = animLength / time;
		animState2.time = 0;
		animation.Play( animName2 );
	}


	public void showWaveComing( int wave ){
		hintTime = 2;
		enabled = true;
		txt.enabled = true;
		timeFlag = 0;
		txt.text = "Wave "+ wave;

		playAnim(hintTime);
	}

	public void showFinalWave( ){
		hintTime = 2;
		enabled = true;
		txt.enabled = true;
		timeFlag = 0;
		txt.text =  "Final Wave";
		
		playAnim(hintTime);
	}
	
	public void showWaveEnd(  ){
		hintTime = 2;
		enabled = true;
		txt.enabled = true;
		timeFlag = 0;
		txt.text ="Wave Clear";
		
		playAnim(hintTime);
	}

	public void showStageEnd( ){
		hintTime = 1.5f;
		enabled = true;
		txt.enabled = true;
		timeFlag = 0;
		txt.text = "Stage End";
		
		playAnim(hintTime);
	}

	public void showStageStart(){
		hintTime = 1;
		enabled = true;
		txt.enabled = true;
		timeFlag = 0;
		txt.text = "Stage Start";
		
		playAnim(hintTime);
	}

	/// <summary>
	/// Unlike the fixed hints, the duration comes from the caller and the second animation is
	/// played.
	/// </summary>
	public void showTxt( string text , float _hintTime){
		hintTime = _hintTime;
		enabled = true;
		enabled = true;
		txt.enabled = true;
		
		timeFlag = 0;
		txt.text = text;
		
		playAnim2(hintTime);
	}
}
