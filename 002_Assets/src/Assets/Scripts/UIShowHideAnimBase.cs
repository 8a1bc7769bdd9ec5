/*
 * Base for show/hide transitions: subclasses start an animation, keep state non-NULL while it
 * runs, then raise the matching callback.
 */
using UnityEngine;

public class UIShowHideAnimBase : MonoBehaviour {
	
	public delegate void ShowHideAnimEvent(UIShowHideAnimBase showHideAnim);

	public enum ShowHideAnimState { NULL, SHOWING, HIDING }	
	
	public ShowHideAnimState state = ShowHideAnimState.NULL;

	/// <summary>
	/// Elapsed seconds, used by time-driven subclasses.
	/// </summary>
	public float timeFlag;

	public ShowHideAnimEvent onShowAnimOver;
	public ShowHideAnimEvent onHideAnimOver;
	

	public virtual void startShow() {
		//empty
	}
	
	public virtual void startHide() {
		//empty
	}

	public virtual bool isAnimating() {
		
		if (state != ShowHideAnimState.NULL) {
			return true;
		}
		return false;
	}
	
	
}
