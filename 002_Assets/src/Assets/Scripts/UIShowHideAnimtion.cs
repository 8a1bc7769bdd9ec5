/*
 * Plays named clips on an Animation component for show and hide, polls isPlaying each frame to
 * detect the end, then clears state and raises the matching callback.
 */
using UnityEngine;

public class UIShowHideAnimtion : UIShowHideAnimBase {
	
	public Animation animationHolder;
	
	public string strShowAnim = "ui_show";
	public string strHideAnim = "ui_hide";

	public override void startShow() {

		// When the clip is missing, the transition completes at once so listeners still get their
		// callback.
		if (animationHolder[strShowAnim] != null) {
			state = ShowHideAnimState.SHOWING;
			animationHolder.Play(strShowAnim);
		}
		else {
			onAnimShowOver();
		}
	}
	
	public override void startHide() {

		if (animationHolder[strHideAnim] != null) {
			state = ShowHideAnimState.HIDING;
			animationHolder.Play(strHideAnim);
		}
		else {
			onAnimHideOver();
		}
	}

	void Update() {
		
		if (state == ShowHideAnimState.SHOWING){
			
			if (!animationHolder.isPlaying) {
				onAnimShowOver();
			}
		}
		else if (state == ShowHideAnimState.HIDING) {
			
			if (!animationHolder.isPlaying) {
				onAnimHideOver();
			}
		}
		
	}

	public void onAnimShowOver() {

		state = ShowHideAnimState.NULL;
		if (onShowAnimOver != null) {
			onShowAnimOver(this);
		}
	}

	public void onAnimHideOver() {
		
		state = ShowHideAnimState.NULL;
		if (onHideAnimOver != null) {
			onHideAnimOver(this);
		}
	}
}
