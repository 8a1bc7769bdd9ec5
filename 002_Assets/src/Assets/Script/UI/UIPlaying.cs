/*
 * Runs the in-game HUD. Gameplay code pushes ammo, health, item counts, kills, waves, rocket lock
 * and task hints through the public methods, which store each value in a field and write to the
 * widgets only when the UI exists. show() re-applies all stored values, so updates made before the
 * UI was built or while it was hidden are not lost. Progress bars are drawn by scaling a
 * GUITexture's pixel width against the width captured at init. Update runs the task hint through a
 * show, stay, hide cycle, and show/hide and enable/disableUpdate also toggle the Radar.
 */
using UnityEngine;

// sroot
public class UIPlaying : UIBase {

	/// <summary>
	/// Task-hint x positions: off-screen at -0.65, and a visible position between -0.51 and 0
	/// chosen by name length up to 28 characters.
	/// </summary>
	public const float TASK_HIDE_POS = -0.65f;
	public const float MIN_TASK_SHOW_POS = -0.51f;
	public const float MAX_TASK_SHOW_POS = 0f;
	public const int MAX_TASK_NAME_CHAR_COUNT = 28;
	/// <summary>
	/// Seconds for each slide in or out, and for the pause between them.
	/// </summary>
	public const float TASK_SHOW_HIDE_TIME = 1;
	public const float TASK_STAY_TIME = 2f;
	
	public UIPlayingGetter uiGetter;

	// -----------------------
	//           data
	// -----------------------
	private float ammoProgressMaxWidth;
	private float ammo2ProgressMaxWidth;
	private float healthProgressMaxWidth;
	/// <summary>
	/// Fill fractions in 0..1, stored so show() can redraw the bars.
	/// </summary>
	private float currentAmmoProgress;
	private float currentAmmo2Progress;
	private float currentHealthProgress;
	private int handGrenadeNum = 0;
	private int landmineNum = 0;
	private int healthBagNum = 0;
	private int killed = 0;
	private int currentWave;
	/// <summary>
	/// 0 means no total was given, so the wave label omits the /total part.
	/// </summary>
	private int totalWaves = 0;
	private bool isSecondMagzineEnabled = false;
	private bool isRocketLocked = false;
	private bool isItemPackHide = false;
	// task
	private TaskHintState taskState;
	private float targetTaskShowPos;
	public AnimationCurve curveTaskShow;
	public AnimationCurve curveTaskHide;
	private float timeFlag;

	// ------------
	//   singleton
	// ------------
	public static UIPlaying instance;
	public void Awake() {
		if(instance!=null && instance!=this) {
			Debug.LogWarning(instance.name+" instance should be singleton!");
		}
		else {
			instance = this;
		}
	}

	public void OnDestroy() {
		instance = null;
	}



	// -------------
	//   MonoBehaviour
	// -------------
	public void Start() {
		base.Start();
	}

	// -------------
	//   UIBase
	// -------------
    public override void show() {
		Debug.Log("+++ UIPlaying.show");
        base.show();		
		setProgress(uiGetter.imgAmmoProgress, ammoProgressMaxWidth, currentAmmoProgress);
		setProgress(uiGetter.imgAmmo2Progress, ammo2ProgressMaxWidth, currentAmmo2Progress);
		setProgress(uiGetter.imgHealthProgress, healthProgressMaxWidth, currentHealthProgress);
		refreshHandGrenadeNum(handGrenadeNum);
		refreshLandmineNum(landmineNum);
		refreshHealthBagNum(healthBagNum);
		updateKilled(killed);
		lockRocketButton(isRocketLocked);
		hideItemPack(isItemPackHide);
		enableSecondMagazine(isSecondMagzineEnabled);
		if(totalWaves == 0) updateWaves(currentWave);
		else updateWaves(currentWave, totalWaves);
		// Keeps a finished hint deactivated when the HUD is shown again.
		if(taskState == TaskHintState.HIDED) {
			uiGetter.transTaskHint.gameObject.SetActiveRecursively(false);
		}
		Radar.instance.show();
		// anim
		uiGetter.txtKilled.transform.localScale = new Vector3(0.7f,1.2f,1);
		uiGetter.imgKillNumBlood.enabled = false;
		uiGetter.imgHeadKill.enabled = false;
    }

	public override void hide() {
        base.hide();
		Radar.instance.hide();
    }

	public override void enableUpdate() {
		base.enableUpdate();
		// Radar show
		Radar.instance.show();
	}
	
	public override void disableUpdate() {
		base.disableUpdate();
		// Radar hide
		Radar.instance.hide();
	}

	protected override void onInternalUIInit() {
		base.onInternalUIInit();
		ammoProgressMaxWidth = uiGetter.imgAmmoProgress.pixelInset.width;
		ammo2ProgressMaxWidth = uiGetter.imgAmmo2Progress.pixelInset.width;
		healthProgressMaxWidth = uiGetter.imgHealthProgress.pixelInset.width;
		// Puts the flash clip on layer -1, below clips on the default layer 0, so those clips take
		// precedence when both play.
		uiGetter.imgSceenBlood.animation["ui_screen_blood_flash"].layer = -1;
		uiGetter.imgSceenBlood2.animation["ui_screen_blood_flash"].layer = -1;
	}
	protected override MonoBehaviour internalGetUIGetter() {
		return uiGetter;
	}
	protected override void internalSetUIGetterNull() {
		uiGetter = null;
	}
	protected override void internalCreateUI() {
		GameObject obj = creator.createUI(transform, prefabName);
		if(obj!=null) uiGetter = obj.GetComponent<UIPlayingGetter>();
	}


	private void Update() {
		switch (taskState) {
		// Each state counts timeFlag up and resets it to 0 on leaving, so every phase is timed
		// from its own start.
		case TaskHintState.SHOWING:
			timeFlag += Time.deltaTime;
			uiGetter.transTaskHint.position = new Vector3(Mathf.Lerp(TASK_HIDE_POS, targetTaskShowPos, curveTaskShow.Evaluate(timeFlag/TASK_SHOW_HIDE_TIME)), 0, 0);
			if(timeFlag>TASK_SHOW_HIDE_TIME) {
				timeFlag = 0;
				taskState = TaskHintState.STAY;
			}
			break;
		case TaskHintState.STAY:
			timeFlag += Time.deltaTime;
			if(timeFlag>TASK_STAY_TIME) {
				timeFlag = 0;
				taskState = TaskHintState.HIDING;
			}
			break;
		case TaskHintState.HIDING:
			timeFlag += Time.deltaTime;
			uiGetter.transTaskHint.position = new Vector3(Mathf.Lerp(targetTaskShowPos, TASK_HIDE_POS, curveTaskHide.Evaluate(timeFlag/TASK_SHOW_HIDE_TIME)), 0, 0);
			if(timeFlag>TASK_SHOW_HIDE_TIME) {
				timeFlag = 0;
				taskState = TaskHintState.HIDED;
				// Deactivating the hint after the slide-out is what show() relies on to keep it
				// hidden.
				uiGetter.transTaskHint.gameObject.SetActiveRecursively(false);
			}
			break;
		}
	}
	// -------------
	//   public
	// -------------
	public void updateMagazine(float count, float toatalCount) {
		// Example: 15 of 30 rounds gives 0.5, so the bar is drawn at half its full width; the
		// fraction is clamped to 0..1.
		float factor = Mathf.Clamp01(count/toatalCount);
		currentAmmoProgress = factor;
		// Redraw here waits on hasInit from UIBase rather than on a uiGetter check; the value is
		// stored either way.
		if(hasInit) setProgress(uiGetter.imgAmmoProgress, ammoProgressMaxWidth, currentAmmoProgress);
	}

	public void updateSecondMagazine(float count, float toatalCount) {
		float factor = Mathf.Clamp01(count/toatalCount);
		currentAmmo2Progress = factor;
		if(hasInit) setProgress(uiGetter.imgAmmo2Progress, ammo2ProgressMaxWidth, currentAmmo2Progress);
	}

	public void updateHealth(float currentHealth, float totalHealth) {
		float factor = Mathf.Clamp01(currentHealth/totalHealth);
		currentHealthProgress = factor;
		if(hasInit) setProgress(uiGetter.imgHealthProgress, healthProgressMaxWidth, currentHealthProgress);
	}

	private void setProgress(GUITexture img, float maxProgresWidth, float factor) {
		// Only the width changes, so the bar shrinks toward its left edge; e.g. a 200 px bar at
		// 0.25 becomes 50 px.
		img.pixelInset = new Rect(img.pixelInset.x, img.pixelInset.y, maxProgresWidth*factor, img.pixelInset.height);
	}

	public void enableSecondMagazine(bool isEnable) {
		isSecondMagzineEnabled = isEnable;
		//before getter is't assigned
		if(uiGetter!=null) {
			uiGetter.imgAmmo2Progress.enabled = isEnable;
			uiGetter.imgAmmo2Back.enabled = isEnable;
		}
	}

	public void updateKilled(int count) {
		// Animations restart only when the count actually changes, so repeating a value, as show()
		// does, does not replay them.
		if(killed!=count && uiGetter!=null) {
			// reset animation
			uiGetter.txtKilled.animation.Stop();
			uiGetter.imgKillNumBlood.animation.Stop();
			uiGetter.txtKilled.animation.Play();
			uiGetter.imgKillNumBlood.animation.Play();
		}
		killed = count;
		//before getter is't assigned
		if(uiGetter!=null) {
			uiGetter.txtKilled.text = count.ToString();
		}
	}

	/// <summary>
	/// The label reads e.g. WAVES:3/10; a total of 0 makes show() use the single-argument form
	/// instead.
	/// </summary>
	public void updateWaves(int _currentWave, int _totalWaves) {
		currentWave = _currentWave;
		totalWaves = _totalWaves;
		//before getter is't assigned
		if(uiGetter!=null) {
			uiGetter.txtWaves.text = "WAVES:"+currentWave+"/"+totalWaves;
		}
	}

	/// <summary>
	/// Leaves totalWaves as it was.
	/// </summary>
	public void updateWaves(int _currentWave) {
		currentWave = _currentWave;
		//before getter is't assigned
		if(uiGetter!=null) {
			uiGetter.txtWaves.text = "WAVES:"+currentWave;
		}
	}

	public void refreshHandGrenadeNum(int num) {
		handGrenadeNum = num;
		if(uiGetter!=null) {
			// Zero or fewer items shows + instead of a count; 3 shows x3.
			if(num<=0) uiGetter.txtHandGrenadeNum.text = "+";
			else uiGetter.txtHandGrenadeNum.text = "x" + num.ToString();
		}
	}

	public void refreshLandmineNum(int num) {
		landmineNum = num;
		if(uiGetter!=null) {
			if(num<=0) uiGetter.txtLandmineNum.text = "+";
			else uiGetter.txtLandmineNum.text = "x" + num.ToString();
		}
	}

	public void refreshHealthBagNum(int num) {
		healthBagNum = num;
		// Unlike grenades and mines, an empty health bag count shows x0.
		if(uiGetter!=null) uiGetter.txtHealthBagNum.text = "x" + num.ToString();
	}

	public void flashScreenBlood() {
		// No flash once the game state reports that the game is over.
		if(uiGetter!=null && !MonoInstance<GameStateController>.instance.hasOver) {
			uiGetter.imgSceenBlood.animation.Play("ui_screen_blood_flash");
			uiGetter.imgSceenBlood2.animation.Play("ui_screen_blood_flash");
		}
	}

	public void showScreenBlood() {
		if(uiGetter!=null) {
			uiGetter.imgSceenBlood.animation.Play("ui_screen_blood_show");
			uiGetter.imgSceenBlood2.animation.Play("ui_screen_blood_show");
		}
	}

	public void showHeadKill() {
		if(uiGetter!=null) {
			// Stop then Play restarts the headshot animation from its start, even if it is already
			// running.
			uiGetter.imgHeadKill.animation.Stop();
			uiGetter.imgHeadKill.animation.Play();	
		}
	}

	public void hideScreenBlood() {
		// Plays the hide clip only while the first blood image is enabled, and drives both images
		// from that single check.
		if(uiGetter.imgSceenBlood.enabled) {
			uiGetter.imgSceenBlood.animation.Play("ui_screen_blood_hide");
			uiGetter.imgSceenBlood2.animation.Play("ui_screen_blood_hide");
		}
	}

	// --------------
	//   task
	// --------------
	public void showTaskHint(string taskName) {
		// State and timer are set even without a UI, but the hint object, text and target position
		// are updated only when uiGetter exists.
		taskState = TaskHintState.SHOWING;
		timeFlag = 0;
		if(uiGetter!=null) {
			uiGetter.transTaskHint.gameObject.SetActiveRecursively(true);
			uiGetter.transTaskHint.localPosition = new Vector3(TASK_HIDE_POS, 0,0);
			uiGetter.txtTaskHint.text = taskName;
			// Longer names stop further right: 14 characters gives -0.255, and 28 or more gives 0
			// because Lerp clamps its factor.
			targetTaskShowPos = Mathf.Lerp(MIN_TASK_SHOW_POS, MAX_TASK_SHOW_POS, (float)taskName.Length/MAX_TASK_NAME_CHAR_COUNT);
		}
	}


	public void lockRocketButton(bool isLock) {
		isRocketLocked = isLock;
		//before getter is't assigned
		if(uiGetter!=null) {
			// Locking both disables the button and shows the lock icon.
			if(isLock) {
				uiGetter.btRocket.setState(ButtonState.Disable);
				uiGetter.imgRocketLock.enabled = true;
			}
			else {
				uiGetter.btRocket.setState(ButtonState.Normal);
				uiGetter.imgRocketLock.enabled = false;
			}
		}
	}

	public void hideItemPack(bool isHide) {
		isItemPackHide = isHide;
		if(uiGetter!=null) {
			if(isItemPackHide) uiGetter.ojItemPack.SetActiveRecursively(false);
			else uiGetter.ojItemPack.SetActiveRecursively(true);
		}
	}
	
	public void refreshWaveProgress(int totalCount, int remainCount, int hasCreateCount) {
		// Only turns the wave-progress text off, and only when it is present and enabled.
		if(uiGetter!=null && uiGetter.txtWaveProgress!=null && uiGetter.txtWaveProgress.enabled) uiGetter.txtWaveProgress.enabled = false;
	}

	// ------------
	//   private
	// ------------
	private void hideAllUIPlaying() {
	}
}
