/*
 * Drives one upgrade row: a name label, a level bar whose pixelInset width scales with the level
 * out of five, and an upgrade button that switches between an active texture and a blocked one.
 */
using UnityEngine;

public class P_UIUpgradeItem : MonoBehaviour {
	private const int LEVEL_COUNT = 5;
	
	public MyButton btUpgrade;
	
	public GUIText txtName;
	
	public GUITexture imgLevelProgress;
	
	public Texture texUpgraded;
	public Texture texUnUpgraded;
	
	private float levleProgressMaxLength;
	
	private bool isInit = false;
	 
	/// <summary>
	/// Runs lazily, so a refreshLevelProgress call made before Start still records the full bar
	/// width before shrinking it.
	/// </summary>
	private void init() {
		if (isInit) {
			return;
		}
		isInit = true;
		levleProgressMaxLength = imgLevelProgress.pixelInset.width;
	}
	// Use this for initialization
	void Start () {
		init();
		
	}
	
	public void setName(string name) {
		txtName.text = name;
	}
	
	public void refreshLevelProgress(int level) {
		init();
		// For example, level 3 with a full width of 200 px gives 120 px, and level 0 gives no
		// width.
		float factor = level / (float)LEVEL_COUNT;
		imgLevelProgress.pixelInset = new Rect(imgLevelProgress.pixelInset.x, imgLevelProgress.pixelInset.y,
			levleProgressMaxLength * factor, imgLevelProgress.pixelInset.height);
	}
	
	public void setIsUpgraded(bool enable) {
		if (enable) {
			btUpgrade.changeMainTexture(texUpgraded);
			btUpgrade.isExtraIgnoreInput = false;
		} else {
			btUpgrade.changeMainTexture(texUnUpgraded);
			btUpgrade.isExtraIgnoreInput = true;
		}
	}
}
