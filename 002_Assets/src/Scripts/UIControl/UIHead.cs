/*
 * Shared top bar with coins, store and back buttons and a Unity Ads button pair. The coin count is
 * cached in coins, so refreshMoney works before the UI exists and showImp re-applies the value.
 * The click handler also receives the video-check dialog's buttons, because showVideoCheckDialog
 * registers it as that dialog's callback.
 */
using UnityEngine;

public class UIHead : UIBase
{
	public UIHeadGetter uiGetter;

	private int coins;

	public static UIHead instance;

	protected void Awake()
	{
		if (UIHead.instance != null && UIHead.instance != this)
		{
			Debug.LogWarning(UIHead.instance.name + " instance should be singleton!");
			return;
		}
		UIHead.instance = this;
		// ResetUnityAdsBtn dereferences uiGetter without a check, so uiGetter must already be
		// assigned when Awake runs.
		this.ResetUnityAdsBtn(GameController.isUnityAdsFetchCompleted);
	}

	protected void OnDestroy()
	{
		UIHead.instance = null;
	}

	protected override MonoBehaviour internalGetUIGetter()
	{
		return this.uiGetter;
	}

	protected override void internalSetUIGetterNull()
	{
		this.uiGetter = null;
	}

	protected override void internalCreateUI()
	{
		GameObject uiObject = this.creator.createUI(base.transform, this.prefabName);
		if (uiObject != null)
		{
			this.uiGetter = uiObject.GetComponent<UIHeadGetter>();
		}
	}

	public override void onButtonClick(MyButton bt)
	{
		base.onButtonClick(bt);
		// These are separate ifs, not else-ifs. The store opens as a full screen (isDialog false),
		// and only when it is not already the current UI.
		if (bt == this.uiGetter.btStore && MonoInstance<UISwitcher>.instance.getCurrentUI(true) != UIStore.instance)
		{
			MonoBehaviour.print("Fun");
			UIStore.instance.isDialog = false;
			MonoInstance<UISwitcher>.instance.changeUI(UIStore.instance);
		}
		if (bt == this.uiGetter.btBack)
		{
			MonoInstance<UISwitcher>.instance.backToLastUI();
		}
		if (bt == this.uiGetter.unityAdsEnableBtn)
		{
			Platform.ShowUnityAds();
		}
		if (bt == P_UIVideoCheckDialog.instance.uiGetter.btOk)
		{
			MonoInstance<UISwitcher>.instance.backToLastUI();
		}
	}

	public void showVideoCheckDialog()
	{
		P_UIVideoCheckDialog.instance.showDialog(new MyButton.ButtonEvent(this.onButtonClick));
	}

	public override void showImp()
	{
		base.showImp();
		this.refreshMoney(this.coins);
		this.ResetUnityAdsBtn(GameController.isUnityAdsFetchCompleted);
	}

	/// <summary>
	/// Exactly one of the two ad buttons is active: enable when ads are fetched, disable otherwise.
	/// </summary>
	public void ResetUnityAdsBtn(bool canShowAds)
	{
		if (canShowAds)
		{
			this.uiGetter.unityAdsEnableBtn.gameObject.SetActiveRecursively(true);
			this.uiGetter.unityAdsDisableBtn.gameObject.SetActiveRecursively(false);
		}
		else
		{
			this.uiGetter.unityAdsEnableBtn.gameObject.SetActiveRecursively(false);
			this.uiGetter.unityAdsDisableBtn.gameObject.SetActiveRecursively(true);
		}
	}

	public void refreshMoney(int _coins)
	{
		this.coins = _coins;
		if (this.uiGetter != null)
		{
			this.uiGetter.txtCoins.text = this.coins.ToString();
		}
	}
}
