/*
 * Shows a dialog through UISwitcher and, when OK is pressed, passes the click to the callback
 * stored by showDialog. Each time the dialog hides, it adds 1000 to GameData.money, saves, and
 * refreshes the money display. With the Unity Ads flag set, it also updates the ads button.
 */
using UnityEngine;

public class P_UIVideoCheckDialog : UIDialogBase
{
	public P_UIVideoCheckDialogGetter uiGetter;
	
	private MyButton.ButtonEvent cancelEvent;
	
	public static P_UIVideoCheckDialog instance;
	
	// Use this for initialization
    protected void Awake() {
		if (instance != null && instance != this) {
			Debug.LogWarning(instance.name + " instance should be singleton!");
			return;
		}
		instance = this;

	}
	
	protected void OnDestroy() {
		instance = null;
	}
	
	protected override MonoBehaviour internalGetUIGetter ()
	{
		return uiGetter;
	}
	
	protected override void internalSetUIGetterNull ()
	{
		uiGetter = null;
	}
	
	/// <summary>
	/// Creates nothing, so uiGetter must already be assigned for onButtonClick to work.
	/// </summary>
	protected override void internalCreateUI() {

	}
	
	public override void onButtonClick (MyButton bt)
	{
		base.onButtonClick (bt);
		if (bt == uiGetter.btOk && cancelEvent!=null) {
			cancelEvent(bt);
		} 
		else
		{
			return;
		}
	}
	
	public override void show ()
	{
		base.show ();

	}
	
	public void showDialog(MyButton.ButtonEvent e) {
		cancelEvent = e;
		MonoInstance<UISwitcher>.instance.changeUI(this);
	}
	
	public override void hide ()
	{
		
		base.hide ();
		GameData.money += 1000;
		GameData.saveAllData();
		
		UIHead.instance.refreshMoney(GameData.money);
		
		if (GameController.isUnityAds)
		{	
			UIHead.instance.ResetUnityAdsBtn(Platform.checkAdsCanShow());
		}
	}
}
