/*
 * Dialog offering to buy an item early instead of completing its unlock mission. showDialog stores
 * the mission, the prices and a callback, then opens the dialog; the title text is built once it
 * is shown.
 */
using UnityEngine;

public class P_UIUnlockBuyDialog : UIDialogBase
	{
	public P_UIUnlockBuyDialogGetter uiGetter;

	private int unlockMission ;
	private int price;
	private int oldPrice;
	
	private MyButton.ButtonEvent sureEvent;
	private MyButton.ButtonEvent cancelEvent;

	public static P_UIUnlockBuyDialog instance;
	
	protected void Awake()
	{
		if (instance != null && instance != this)
		{
			Debug.LogWarning(instance.name + " instance should be singleton!");
			return;
		}
		instance = this;
	}
	
	protected void OnDestroy()
	{
		instance = null;
	}
	
	protected override MonoBehaviour internalGetUIGetter()
	{
		return uiGetter;
	}
	
	protected override void internalSetUIGetterNull()
	{
		uiGetter = null;
	}

	protected override void internalCreateUI()
	{
		GameObject uiObject = creator.createUI(transform, prefabName);
		if (uiObject != null)
		{
			uiGetter = uiObject.GetComponent<P_UIUnlockBuyDialogGetter>();
		}
	}
	
	public override void onButtonClick(MyButton bt)
	{
		base.onButtonClick(bt);
		if (bt == uiGetter.btLater)
		{
			if (cancelEvent != null)
			{
				cancelEvent(bt);
			}
			return;
		}
		if (bt == uiGetter.btUnlock_Buy)
		{
			if (sureEvent != null)
			{
				sureEvent(bt);
			}
			return;
		}
	}

	public override void show()
	{
		base.show();
		refreshTitle();
	}
	
	public void showDialog(int _unlockMission, int _price, int _oldPrice, MyButton.ButtonEvent e)
	{
		sureEvent = e;
		
		// Both buttons call back into e, and the handler tells them apart by the button passed to
		// it.
		cancelEvent = e;
		
		unlockMission = _unlockMission;
		price = _price;
		oldPrice = _oldPrice;
		
		MonoInstance<UISwitcher>.instance.changeUI(this);
	}
	
	private void refreshTitle()
	{
		// The title is only written once the UI prefab has been created.
		if (uiGetter != null)
		{
			uiGetter.txtUnlock_BuyTitle.text = "Complete Mission " + unlockMission + " to purchase.\nYou can get it immediately with\n" + price + " (original: " + oldPrice + ")";
		}
	}
}
