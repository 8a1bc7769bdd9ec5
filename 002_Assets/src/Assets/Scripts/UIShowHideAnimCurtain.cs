/*
 * Fades a GUITexture curtain over animTime seconds: startShow goes from the cover colour to
 * transparent and then disables the curtain, while startHide goes from transparent to cover and
 * leaves it enabled.
 */
using UnityEngine;

public class UIShowHideAnimCurtain : UIShowHideAnimBase {
		
	public GUITexture curtain;
	
	public Color allCoverColor = new Color(1f, 1f, 1f, 0.5f);
	public Color allTransparentColor = new Color(1f, 1f, 1f, 0f);
	
	public float animTime = 1f; 

	void Update() {
		
		if (state == ShowHideAnimState.SHOWING) {
			
			timeFlag += Time.deltaTime;
			curtain.color = Color.Lerp(allCoverColor, allTransparentColor, timeFlag / animTime);
			// Lerp clamps its factor at 1; the end fires on the first frame past animTime, e.g.
			// animTime 1 with 0.4 s frames ends at 1.2.
			if (timeFlag > animTime) {	
				
				state = ShowHideAnimState.NULL;
				if (onShowAnimOver != null) {
					onShowAnimOver(this);
				}
				curtain.enabled = false;
			}
		}
		else if (state == ShowHideAnimState.HIDING) {
			
			timeFlag += Time.deltaTime;			
			curtain.color = Color.Lerp(allTransparentColor, allCoverColor, timeFlag / animTime);
			
			if (timeFlag > animTime) {

				state = ShowHideAnimState.NULL;
				if (onHideAnimOver != null) {
					onHideAnimOver(this);
				}
			}
		}
		
	}

	public override void startShow() {
		
		curtain.color = allCoverColor;
		curtain.enabled = true;		
		
		timeFlag = 0;
		state = ShowHideAnimState.SHOWING;
	}

	public override void startHide() {	
	
		curtain.color = allTransparentColor;
		curtain.enabled = true;
		
		timeFlag = 0;
		state = ShowHideAnimState.HIDING;
	}
	
}
