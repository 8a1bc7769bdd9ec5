/*
 * Drives the main menu as a UIBase screen that keeps one static instance and builds its widgets
 * from a prefab into a UIMainMenuGetter. show resets the startup flags and sets the limited-time
 * offer widgets. Update then works through a sequence across frames: first a possible daily bonus,
 * then the endless-mode tutorial hint, and only after both, the offer countdown. Button clicks are
 * ignored until the tutorial step has run, and isReadyAcceptBackButton reports whether both steps
 * are done.
 */
using UnityEngine;

public class UIMainMenu : UIBase {
	
	public UIMainMenuGetter uiGetter;
	
	/// <summary>
	/// Cleared by show; the first Update after that sets it and may open the daily bonus, which
	/// gates the later steps.
	/// </summary>
	private bool hasAutoShowDailyBonus; 
	private bool isLimitedTimeOffer;
	/// <summary>
	/// Last remaining time written to the label; show sets it to -1 so the first countdown tick
	/// always writes, since remaining time is never below 0 there.
	/// </summary>
	private int remainTimeFlag;
	
	private bool hasHintTutorial;	
	public new static UIMainMenu instance;
	
	/// <summary>
	/// The first instance takes the static slot; a later duplicate only logs a warning and leaves
	/// instance pointing at the first.
	/// </summary>
	protected void Awake() {
		
		Debug.Log("+++ UIMainMenu.Awake");
		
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
			uiGetter = uiObj.GetComponent<UIMainMenuGetter>();
		}
	}

	public override void onButtonClick(MyButton bt) {
		
		// Until Update has passed the tutorial step, no menu action runs, so nothing can switch
		// screens while the daily bonus or hint is still pending.
		if (!hasHintTutorial) {
			return;
		}
		
		base.onButtonClick(bt);
				
		if (bt == uiGetter.btSetting) {
			MonoInstance<UISwitcher>.instance.changeUI(UISetting.instance);
		}
		else if (bt == uiGetter.btEndlessMode) {

			if (GameController.isEndlessModeUnlocked()) {
				MonoInstance<UISwitcher>.instance.changeUI(UIGameMode.instance);
			}
			else { 
				// A locked endless mode plays the hint animation instead of switching screens.
				uiGetter.ojEndlessHint.SetActiveRecursively(true);
				uiGetter.ojEndlessHint.animation.Play(); 
			}			
		}
		else if (bt == uiGetter.btStoryMode) {
			MonoInstance<UISwitcher>.instance.changeUI(UIChapter.instance);	
		}
		else if (bt == uiGetter.btRate) {
			Platform.rating();
		}
		else if (bt == uiGetter.btMoreGames) {
			Platform.showMoreGames();
		}
		else if (bt == uiGetter.btTimeLimitedOffer) {
			MonoInstance<UISwitcher>.instance.changeUI(UILimitedTimeOfferDialog.instance);
		}

	}
	
	public override void enableUpdate() {
		base.enableUpdate();
		Platform.hideFeatureView();
	}
	
	public override void show() {
		
		Debug.Log("+++ UIMainMenu.show");

		Adunion4Unity.Instance.ShowFullScreenAd("10");
		
		base.show();
		
		uiGetter.ojEndlessHint.SetActiveRecursively(false);
		
		// 更新 每日奖励
		hasAutoShowDailyBonus = false;
		// 更新新手引导
		hasHintTutorial = false;
		
		//时间限制Offer,若没有，则不显示时间，反之显示并计时
		if (Platform.getRemainLimitedTime() <= 0) {
			uiGetter.btTimeLimitedOffer.gameObject.active = false;
			uiGetter.txtTimeRemain.gameObject.active = false;
			isLimitedTimeOffer = false;
			uiGetter.ojSetting_Rate.transform.localPosition = Vector3.zero;
		}
		else { 
			isLimitedTimeOffer = true;
			uiGetter.ojSetting_Rate.transform.position = Vector3.zero;
			uiGetter.txtTimeRemain.text = UILimitedTimeOfferDialog.instance.getRemainTimeStr(Platform.getRemainLimitedTime());
		}
		
		remainTimeFlag = -1;
		
		// The Platform flag limits this small full-screen call to the first show while that flag
		// is false.
		if (!Platform.hasMainMenuShowFullScreen) {
			Platform.hasMainMenuShowFullScreen = true;
			Platform.showFullScreenSmall();
		}
	}
	
	public override void showImp() {	
		base.showImp();		
		// The shared head bar is hidden while the menu is shown and restored by hideImp.
		UIHead.instance.hideImp();
	}
	
	public override void hideImp() {
		base.hideImp();
		UIHead.instance.showImp();
	}

	public bool isReadyAcceptBackButton() {
		return hasAutoShowDailyBonus && hasHintTutorial;
	}
	
	/// <summary>
	/// Each branch runs on its own frame: the first frame after show checks the daily bonus, the
	/// next triggers the tutorial hint, and later frames tick the offer timer.
	/// </summary>
	void Update() {
				
		if (!hasAutoShowDailyBonus) {
			hasAutoShowDailyBonus = true;
			
			if (GameData.hasFirstEnterGame && !Platform.hasShowDailyBonus
					&& Platform.canShowDailyBonus()) {
				Platform.hasShowDailyBonus = true;
		
				MonoInstance<UISwitcher>.instance.changeUI(UIDailyBonus.instance);
			}
		}
		else if (!hasHintTutorial) {
			hasHintTutorial = true;
			
			if(GameController.isEndlessModeUnlocked()) {
				MonoInstance<TutorialController>.instance.onMainMenuShowAndEnlessHint();	
			}
		}
		else if (isLimitedTimeOffer) {
			
			int remainTime = Platform.getRemainLimitedTime();
			
			// On expiry the time is clamped to 0 so the label shows the zero string once, and
			// clearing isLimitedTimeOffer stops further ticks.
			if (remainTime <= 0) {
				remainTime = 0;
				uiGetter.btTimeLimitedOffer.gameObject.active = false;
				uiGetter.txtTimeRemain.gameObject.active = false;
				uiGetter.ojSetting_Rate.transform.localPosition = Vector3.zero;
				isLimitedTimeOffer = false;
			}
			
			// The label is rewritten only when the integer changes, e.g. from 65 to 64, not every
			// frame.
			if (remainTimeFlag != remainTime) {
				uiGetter.txtTimeRemain.text = UILimitedTimeOfferDialog.instance.getRemainTimeStr(remainTime);
				remainTimeFlag = remainTime;
			}
		}
		
	}
	
	public void refreshTxtTime(string str) {
		// uiGetter can be null once internalSetUIGetterNull has run.
		if (uiGetter != null) {
			uiGetter.txtTimeRemain.text = str;
		}
	}
	
}
