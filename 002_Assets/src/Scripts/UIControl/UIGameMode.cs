/*
 * Mode-selection screen. show fills the best-wave and best-distance records, shows the platform
 * feature view and notifies the tutorial; hide removes the view and saves. Choosing a mode writes
 * static GameController fields and then starts loading the next scene.
 */
using UnityEngine;

public class UIGameMode : UIBase
{
	public UIGameModeGetter uiGetter;

	public static UIGameMode instance;

	protected void Awake()
	{
		if (UIGameMode.instance != null && UIGameMode.instance != this)
		{
			Debug.LogWarning(UIGameMode.instance.name + " instance should be singleton!");
			return;
		}
		UIGameMode.instance = this;
	}

	protected void OnDestroy()
	{
		UIGameMode.instance = null;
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
			this.uiGetter = uiObject.GetComponent<UIGameModeGetter>();
		}
	}

	public override void show()
	{
		base.show();
		Platform.showFeatureView();
		this.uiGetter.txtRecordGunner.text = "Best: " + GameData.endless_G_max_waves + " waves";
		this.uiGetter.txtRecordHighway.text = "Best: " + H_UIPlaying.distance2Str(GameData.endless_H_max_distance);
		MonoInstance<TutorialController>.instance.onUIModeEnter();
	}

	/// <summary>
	/// Also brings up the shared header while this screen is visible.
	/// </summary>
	public override void showImp()
	{
		base.showImp();
		UIHead.instance.showImp();
	}

	public override void hide()
	{
		base.hide();
		Platform.hideFeatureView();
		GameData.saveAllData();
	}

	public override void onButtonClick(MyButton bt)
	{
		base.onButtonClick(bt);
		if (bt == this.uiGetter.btEndless_G)
		{
			// Both branches assign mainMenuOutMode and gameMode before loadNextScene, so the
			// values are in place when the load starts.
			GameController.mainMenuOutMode = GameController.MainMenuOutMode.TO_GAME_MODE;
			GameController.gameMode = GameMode.ENDLESS_G;
			GameController.loadNextScene();
		}
		else if (bt == this.uiGetter.btEndless_H)
		{
			GameController.mainMenuOutMode = GameController.MainMenuOutMode.TO_GAME_MODE;
			GameController.gameMode = GameMode.ENDLESS_H;
			GameController.loadNextScene();
		}
	}
}
