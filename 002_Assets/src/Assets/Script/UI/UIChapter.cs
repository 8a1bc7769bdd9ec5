/*
 * Drives the career chapter-select screen. show() reads the unlocked mission and per-mission stars
 * from GameController, paints every mission tile, and scrolls the chapter list to the current
 * chapter; it also fills the label, the arrows and the star total. The arrow buttons ask
 * UIChapterList to scroll first and change currentChapter only when it accepts, which keeps the
 * label in step with the list. Mission buttons start the chosen mission, but opening a chapter's
 * first mission can be blocked by a star requirement. Update offers the rate dialog at most once
 * per show and dismisses the star hint on a click.
 */
using UnityEngine;

public class UIChapter : UIBase {

	// sroot
	public UIChapterGetter uiGetter;
	/// <summary>
	/// Zero-based chapter shown in the list; show() takes it from GameController and the arrow
	/// buttons move it by one.
	/// </summary>
	public int currentChapter = 0;
	/// <summary>
	/// Sum of stars over missions 0 up to the unlocked mission, computed in show() and compared
	/// against chapter unlock requirements.
	/// </summary>
	private int starCount = 0;
	/// <summary>
	/// Reset in show() so the rate check in Update runs once, on the first frame after each show.
	/// </summary>
	private bool hasCheckRate;

	
	// ------------
	//   singleton
	// ------------
	public static UIChapter instance;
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
		if(obj!=null) uiGetter = obj.GetComponent<UIChapterGetter>();
	}

	protected override void onInternalUIInit () {
		uiGetter.init();
		base.onInternalUIInit ();
	}

    public override void show() {
        base.show();
		// Nine scroll positions: eight chapter holders built by UIChapterGetter.init at x 0 to 7,
		// plus the coming-soon slot at x 8.
		uiGetter.chapterList.chapterCount = 9;
		refreshChapterListView();
		Platform.showFeatureView();
		GameController.gameMode = GameMode.CAREER;
		// Game
		currentChapter = GameController.getChapterIndex();
		// Jumps straight to the chapter without the scroll animation.
		uiGetter.chapterList.showChapter(currentChapter);
		// txtChapter
		refreshChapterTxt();
		// last and next bt
		refreshLastNextBt();
		// mission view
		refreshMissionTxt();
		// star count
		refreshStarCount();
		uiGetter.txtHintCollectStar.enabled = false;
		uiGetter.imgHintCollectStar.enabled = false;
		hasCheckRate = false;

    }

	public override void showImp() {
		base.showImp();
		UIHead.instance.showImp();
	}

	public override void hide() {
        base.hide();
		Platform.hideFeatureView();
    }

	private void Update() {
		// the rate dialog, back from a mission, once at each of the first chapters' ends (GameData.hasMissionRateList)
		if(!hasCheckRate) {
			hasCheckRate = true;
			// Mission indices run ten per chapter, so reaching mission 10 gives index 0 and
			// mission 25 gives index 1; before mission 10 the index is negative and no dialog
			// opens.
			int rateIndex = GameController.getUnlockedMission()/10-1;
			if(GameController.mainMenuOutMode==GameController.MainMenuOutMode.TO_CHAPTER
				&& rateIndex>=0 && rateIndex<GameData.hasMissionRateList.Length && !GameData.hasMissionRateList[rateIndex]) {
				// The flag is marked before switching, so each chapter end asks only once.
				GameData.hasMissionRateList[rateIndex] = true;
				MonoInstance<UISwitcher>.instance.changeUI(UIRateDialog.instance);
			}
		}
		// A click dismisses the hint only once its text is enabled and the previous clip has
		// finished, so the show animation is not cut short.
		if(Input.GetMouseButtonDown(0)&&uiGetter.txtHintCollectStar.enabled && !uiGetter.animHintCollectStar.isPlaying) {
			uiGetter.animHintCollectStar.Play("ui_chapter_star_hint_hide");
		}
	}

	// private method
	private void refreshChapterListView () {
		for(int i=0;i<uiGetter.missionItems.Length; ++i) {
			bool isNightMode = GameController.missionNightModeList[i];
			// Missions up to and including the unlocked index are playable: gunner missions get
			// view 1 and the others view 2, while later missions get the locked view 0.
			if(i<=GameController.getUnlockedMission()) {
				uiGetter.missionItems[i].setStars(GameController.getMissionStar(i));
				if(GameController.isMissionGunner(i))
					uiGetter.missionItems[i].setStateView(1, isNightMode);
				else
					uiGetter.missionItems[i].setStateView(2, isNightMode);
			}
			else {
				uiGetter.missionItems[i].setStateView(0, isNightMode);
			}
		}
	}

	//bt
	public override void onButtonClick (MyButton bt) {
		base.onButtonClick (bt);
		if(bt==uiGetter.btBack) {
			MonoInstance<UISwitcher>.instance.backToLastUI();
		}
		else if(bt==uiGetter.btLastChapter) {
			if(MonoInstance<UIChapterList>.instance.move2last()) {
				currentChapter--;
				refreshChapterTxt();
				refreshLastNextBt();
			}
		}
		else if(bt==uiGetter.btNextChapter) {
			if(MonoInstance<UIChapterList>.instance.move2next()) {
				currentChapter++;
				refreshChapterTxt();
				refreshLastNextBt();
			}
		}
		else {
			// bt mission
			for(int i=0;i<=GameController.getUnlockedMission();++i) {
				MyButton btMission = uiGetter.missionItems[i].btMission;
				if(bt==btMission) {
					// test unlock need star
					if(i == GameController.getUnlockedMission() && i%10==0) {
						int chapterIndex = i/10;
						if(starCount<GameController.chapterUnlockNeedStarCount[chapterIndex]) {
							// hint and return
							showStarHint(GameController.chapterUnlockNeedStarCount[chapterIndex]);
							return;
						}
					}
					// Records the return path so that, when the player comes back to this screen,
					// Update can offer the rate dialog.
					GameController.mainMenuOutMode = GameController.MainMenuOutMode.TO_CHAPTER;
					GameController.setCareerLevel(i);
					GameController.loadNextScene();
					return;
				}
			}
		}
	}

	// private method
	private void refreshMissionTxt() {
		for(int i=0;i<uiGetter.missionItems.Length; ++i) {
			// Labels are one-based: item 0 shows 1.
			uiGetter.missionItems[i].txtNum.text = (i+1).ToString();
		}
	}


	private void refreshChapterTxt () {
		// currentChapter 0 displays LEVEL 1.
		uiGetter.txtChapter.text = "LEVEL "+(currentChapter+1);
	}

	private void refreshLastNextBt () {
		// Index 0 disables the back arrow, and index 8, the last of the nine positions, disables
		// the forward arrow.
		if(currentChapter==0) {
			uiGetter.btLastChapter.setState(ButtonState.Disable);
			uiGetter.btNextChapter.setState(ButtonState.Normal);
		}
		else if(currentChapter==8) {
			uiGetter.btLastChapter.setState(ButtonState.Normal);
			uiGetter.btNextChapter.setState(ButtonState.Disable);
		}
		else {
			uiGetter.btLastChapter.setState(ButtonState.Normal);
			uiGetter.btNextChapter.setState(ButtonState.Normal);
		}
	}

	private void refreshStarCount() {
		int count = 0;
		for(int i=0;i<=GameController.getUnlockedMission(); ++i) {
			count += GameData.missionStarList[i];
		}
		starCount = count;
		uiGetter.txtStarCount.text = count.ToString();
	}

	private void showStarHint(int needCount) {
		uiGetter.txtHintCollectStar.text = "Collect "+needCount+" stars to unlock";
		// Plays the default clip of the hint animation; Update later plays the hide clip on a
		// click.
		uiGetter.animHintCollectStar.Play();
	}
}
