/*
 * Confirmation dialog singleton: showSureDialog switches to it, sets the text and stores a
 * callback. Every later button click is forwarded to that callback, which decides what OK and
 * Cancel do.
 */
using UnityEngine;

public class UISureDialog : UIDialogBase {

	public UISureDialogGetter uiGetter;
	public static new UISureDialog instance;
	
	/// <summary>
	/// Replaced on each showSureDialog call; a click with none stored is not forwarded.
	/// </summary>
	MyButton.ButtonEvent btEvent;

	protected void Awake(){

		if (instance != null && instance != this) {
			Debug.LogWarning(instance.name + " instance should be singleton!");
			return;
		}
		instance = this;
	}
	

	protected void OnDestroy() {
		instance = null;
	}
	

	protected override MonoBehaviour internalGetUIGetter(){
		return uiGetter;
	}
	

	protected override void internalSetUIGetterNull() {
		uiGetter = null;
	}
	

	protected override void internalCreateUI() {
		
		GameObject uiObj = creator.createUI(transform, prefabName);
		
		if (uiObj != null) {
			uiGetter = uiObj.GetComponent<UISureDialogGetter>();
		}
	}
	
	public override void hide() {
		base.hide();
	}

	public override void onButtonClick(MyButton bt) {
		base.onButtonClick(bt);
		
		if (btEvent != null) {
			btEvent(bt);
		}
	}

	public void showSureDialog(string strDescribe, MyButton.ButtonEvent e, bool _isDialog) {
		
		// Stored before changeUI, so the switch sees the requested dialog mode.
		isDialog = _isDialog;
		
		MonoInstance<UISwitcher>.instance.changeUI(this);
		
		uiGetter.txtDescribe.text = strDescribe;
		
		btEvent = e;
		
	}
	
}
