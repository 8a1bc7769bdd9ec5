/*
 * Singleton pause panel that creates its layout from a prefab through the UIBase creator and keeps
 * the UIPauseGetter found on it. Showing the panel starts the AdVedioCallBack pause timer and
 * shows the platform feature view. Hiding it stops both.
 */
using UnityEngine;

public class UIPause : UIBase
{
	public UIPauseGetter uiGetter;

	public static UIPause instance;

	public void Awake()
	{
		// The first instance wins. A later duplicate only logs a warning and leaves the static
		// reference unchanged.
		if (instance == null || instance == this)
		{
			instance = this;
			return;
		}
		Debug.LogWarning(instance.name + " instance should be singleton!");
	}

	public void OnDestroy()
	{
		instance = null;
		Debug.Log("+++ UIPause.OnDestroy");
		// Stopping the timer here as well ends it when the panel is destroyed without hide being
		// called.
		AdVedioCallBack.Instance.stopPauseTimer();
	}

	public void Start()
	{
		base.Start();
	}

	public override void show()
	{
		AdVedioCallBack.Instance.startPauseTimer();
		Debug.Log("+++ UIPause.show");
		base.show();
		Platform.showFeatureView();
	}

	public override void hide()
	{
		AdVedioCallBack.Instance.stopPauseTimer();
		Debug.Log("+++ UIPause.hide");
		base.hide();
		Platform.hideFeatureView();
	}

	protected override void onInternalUIInit()
	{
		base.onInternalUIInit();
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
		// If the prefab cannot be created, uiGetter keeps its previous value.
		GameObject uiObject = creator.createUI(base.transform, prefabName);
		if (uiObject != null)
		{
			uiGetter = uiObject.GetComponent<UIPauseGetter>();
		}
	}
}
