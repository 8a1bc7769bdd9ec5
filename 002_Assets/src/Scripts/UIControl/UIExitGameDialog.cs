/*
 * Exit confirmation dialog whose layout depends on whether the small exit ad is shown. With the
 * ad, title and bottom move to the first anchor pair; without it, the no-ads frame appears and
 * they use the second pair. OK quits, Cancel goes back, and onPlatfomFullScreenSmallClosed
 * switches an open dialog to the no-ad layout.
 */
using UnityEngine;

public class UIExitGameDialog : UIDialogBase
{
	public UIExitGameDialogGetter uiGetter;

	public static UIExitGameDialog instance;

	protected void Awake()
	{
		if (UIExitGameDialog.instance != null && UIExitGameDialog.instance != this)
		{
			Debug.LogWarning(UIExitGameDialog.instance.name + " instance should be singleton!");
			return;
		}
		UIExitGameDialog.instance = this;
	}

	protected void OnDestroy()
	{
		UIExitGameDialog.instance = null;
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
		GameObject uiObject = base.creator.createUI(base.transform, base.prefabName);
		if (uiObject != null)
		{
			this.uiGetter = uiObject.GetComponent<UIExitGameDialogGetter>();
		}
	}

	/// <summary>
	/// Zeroes x and y under the new parent anchor but keeps the existing z.
	/// </summary>
	private void setLocalPosZero(Transform trans)
	{
		trans.localPosition = new Vector3(0f, 0f, trans.localPosition.z);
	}

	public override void show()
	{
		Adunion4Unity.Instance.ShowFullScreenAd("13");
		base.show();
		this.updateView(Platform.willShowFullScreenSamll());
	}

	private void updateView(bool isShowAds)
	{
		if (isShowAds)
		{
			Platform.showFullScreenSmallExit();
			this.uiGetter.imgNoAdsFrame.enabled = false;
			this.uiGetter.title.parent = this.uiGetter.posTitle1;
			this.setLocalPosZero(this.uiGetter.title);
			this.uiGetter.bottom.parent = this.uiGetter.posBottom1;
			this.setLocalPosZero(this.uiGetter.bottom);
		}
		else
		{
			this.uiGetter.imgNoAdsFrame.enabled = true;
			this.uiGetter.title.parent = this.uiGetter.posTitle2;
			this.setLocalPosZero(this.uiGetter.title);
			this.uiGetter.bottom.parent = this.uiGetter.posBottom2;
			this.setLocalPosZero(this.uiGetter.bottom);
		}
	}

	public override void hide()
	{
		base.hide();
		Platform.hideFullScreenSmall();
	}

	public override void onButtonClick(MyButton bt)
	{
		if (bt == this.uiGetter.btOk)
		{
			// Platform is told first, then Unity's own quit is requested.
			Platform.quitGame();
			Application.Quit();
			Debug.Log("unity quit");
		}
		else if (bt == this.uiGetter.btCancel)
		{
			MonoInstance<UISwitcher>.instance.backToLastUI();
		}
		else if (bt == this.uiGetter.btMoregames)
		{
			Platform.showMoreGames();
		}
	}

	public void onPlatfomFullScreenSmallClosed()
	{
		Debug.Log("onPlatfomFullScreenSmallClosed");
		// Only relayouts when the dialog's UI exists and is active, so a call after hide or before
		// creation changes nothing.
		if (this.uiGetter != null && this.uiGetter.gameObject.active)
		{
			this.updateView(false);
		}
	}
}
