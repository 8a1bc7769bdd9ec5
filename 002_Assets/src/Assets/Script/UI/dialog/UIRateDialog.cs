/*
 * Handles the rate prompt that UIChapter opens. Both buttons return to the previous UI; Rate also
 * marks every rate flag, saves and calls Platform.rating.
 */
using UnityEngine;

public class UIRateDialog : UIDialogBase {

	
	public UIRateDialogGetter uiGetter;
	
	// ------------
	//   singleton
	// ------------
	public static UIRateDialog instance;
	protected void Awake() {
		if(instance!=null && instance!=this) {
			Debug.LogWarning(instance.name+" instance should be singleton!");
		}
		else {
			instance = this;
		}
	}

	protected void OnDestroy() {
		instance = null;
	}

	
	protected override MonoBehaviour internalGetUIGetter() {
		return uiGetter;
	}

	protected override void internalSetUIGetterNull() {
		uiGetter = null;
	}
	protected override void internalCreateUI() {
		GameObject obj = creator.createUI(transform, prefabName);
		if(obj!=null) uiGetter = obj.GetComponent<UIRateDialogGetter>();
	}

	public override void onButtonClick(MyButton bt) {
		base.onButtonClick(bt);
		if(bt==uiGetter.btRate) {
			MonoInstance<UISwitcher>.instance.backToLastUI();
			// With every flag set, UIChapter's per-chapter check always finds its entry marked and
			// never opens this dialog again.
			for(int i=0;i<GameData.hasMissionRateList.Length; ++i) {
				GameData.hasMissionRateList[i] = true;
			}
			GameData.saveAllData();
			Platform.rating();
		}
		else if(bt==uiGetter.btLater) {
			// Later leaves the other flags untouched, so later chapter ends can still ask.
			MonoInstance<UISwitcher>.instance.backToLastUI();
		}
	}
}
