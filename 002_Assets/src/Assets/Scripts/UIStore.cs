/*
 * Coin store screen with one static instance. Buy buttons map by index to GameController.buyMoney,
 * and the amount labels are filled from Platform.COINS_ADD at init. Showing refreshes the money
 * label and shows the feature view, then either hides the store's own head object when the shared
 * UIHead exists or shows a video icon with a reward callback. hide removes the feature view and
 * icon again.
 */
using UnityEngine;

public class UIStore : UIBase {
	
	public UIStoreGetter uiGetter;
	
	public int money;
	
	public new static UIStore instance;
	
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
	
	protected override MonoBehaviour internalGetUIGetter() {
		return uiGetter;
	}	
	
	protected override void internalSetUIGetterNull() {
		uiGetter = null;
	}
	
	protected override void internalCreateUI() {
		GameObject uiObj = creator.createUI(transform, prefabName);
		if (uiObj != null) {
			uiGetter = uiObj.GetComponent<UIStoreGetter>();
		}
	}
	
	public override void onButtonClick(MyButton bt) {
		base.onButtonClick(bt);
		
		// btBACK
		if (bt == uiGetter.btBack) {
			MonoInstance<UISwitcher>.instance.backToLastUI();
		}
		// Else
		else {
			// The button's index in btBuyList is the pack index passed on; the first match wins.
			for (int i = 0; i < uiGetter.btBuyList.Length; ++i) {
				if (bt == uiGetter.btBuyList[i]) {
					GameController.buyMoney(i);
					break;
				}
			}
		}
	}
	
	protected override void onInternalUIInit() {
		
		base.onInternalUIInit();
		
		// Platform.COINS_ADD needs at least as many entries as txtMoneyAddList.
		for (int i = 0; i < uiGetter.txtMoneyAddList.Length; ++i) {
			uiGetter.txtMoneyAddList[i].text = Platform.COINS_ADD[i].ToString();
		}
	}
	
	public override void show() {
		Debug.Log("+++ UIstore.Show()");
		base.show();
		// Redraws the stored money, which refreshMoney may have changed while the label was
		// missing.
		refreshMoney(money);
		Platform.showFeatureView();
		
		if (UIHead.instance != null && uiGetter.ojHead != null) {
			uiGetter.ojHead.SetActiveRecursively(false);
		}
		else {
			Debug.Log("+++++++");
			Adunion4Unity.Instance.ShowCashVideoIcon();
            AdVedioCallBack.Instance.SetCallback(AdVedioCallBack.Instance.cashVideoFinish);
		}
	}
	
	public override void showImp() {
		
		base.showImp();
		
		if (UIHead.instance != null) {
			// Puts the shared head ten depth units past the store's own depth and lets it take
			// input.
			UIHead.instance.setUIDepth(uiDepth + 10);
			UIHead.instance.showImp();
			UIHead.instance.acceptInput();
		}
	}
	
	public override void hide() {
		base.hide();
		Platform.hideFeatureView();
		Adunion4Unity.Instance.HiddenVideoIcon();
	}
	
	public override void hideImp() {
		base.hideImp();
		
		// Hides the head again only when the main menu's UI is active, matching
		// UIMainMenu.showImp.
		if (UIMainMenu.instance != null && UIHead.instance != null
				&& UIMainMenu.instance.uiGetter.gameObject.active) {
			UIHead.instance.hideImp();
		}
	}
	
	public void refreshMoney(int _money)
	{
		money = _money;
		if (uiGetter != null && uiGetter.txtMoney != null)
		{
			uiGetter.txtMoney.text = money.ToString();
		}
	}
	
	public  void OnEnable()
	{
		Debug.Log("+++ UIstore.OnEnable() : Void");
	}
	
}
