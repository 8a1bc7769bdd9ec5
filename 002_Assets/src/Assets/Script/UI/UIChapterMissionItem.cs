/*
 * Renders one mission tile. setStateView picks the locked, gunner or other texture and sets the
 * number label and the night-mode icon, while setStars shows as many star images as the star
 * count.
 */
using UnityEngine;

public class UIChapterMissionItem : MonoBehaviour {

	public MyButton btMission;
	public GUITexture[] imgStars;
	public Texture texLocked;
	public Texture texGunner;
	public Texture texHighway;
	public GUIText txtNum;
	public GUITexture imgNightMode;

	/// <summary>
	/// -1 matches no state, so the first setStateView always applies; after that, a repeat of the
	/// same state returns early even if isNightMode changed.
	/// </summary>
	private int currentViewState = -1;

	public void setStars(int starCount) {
		for(int i = 0; i<imgStars.Length; ++i) {
			// A count above the array length shows every star; zero or negative shows none.
			if(i<starCount) {
				imgStars[i].enabled = true;
			}
			else {
				imgStars[i].enabled = false;
			}
		}
	}

	public void setStateView(int state, bool isNightMode) {
		if(currentViewState==state) return;
		currentViewState = state;
		if(state == 0) {
			btMission.changeMainTexture(texLocked);
			for(int i = 0; i<imgStars.Length; ++i) {
				imgStars[i].enabled = false;
			}
			txtNum.enabled = false;
		}
		else if(state == 1) {
			btMission.changeMainTexture(texGunner);
			txtNum.enabled = true;
		}
		else {
			btMission.changeMainTexture(texHighway);
			txtNum.enabled = true;
		}
		// night
		if(state==0) {
			imgNightMode.enabled = false;
		}
		else {
			imgNightMode.enabled = isNightMode;
		}
	}
}
