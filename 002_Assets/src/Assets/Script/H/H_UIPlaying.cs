/*
 * Drives the in-game HUD for the highway mode: it keeps the last distance, kill count, health,
 * energy, career and speed-up values in fields, so show() can repaint all of them after the UI
 * object is rebuilt. Public refresh methods store a value first and touch widgets only when
 * uiGetter exists or hasInit is set; the bar widths are scaled from maxima captured in
 * onInternalUIInit. Update runs two small timed state machines, one sliding the task hint in,
 * holding it and sliding it out, and one watching the fire show and hide animations to tell the
 * tutorial or deactivate the holder.
 */
using UnityEngine;

public class H_UIPlaying : UIBase
{
	public H_UIPlayingGetter uiGetter;
	
	private float collectProgressMaxHeight;
	private float healthProgressMaxWidth;
	private float healtProgress = 1f;
	
	// 可被记忆的数值, 方便refresh
	private int healthBagNum;
	private bool isSpeedUpBtEnabled = true;
	private int careerProgress;
	private int distance;
	private int distance2;
	private int killed;
	private float collectProgress;
	private int speedUpCurrentCount;
	private int speedUpTotalCount;
	
	private TaskHintState taskState;
	private float targetTaskShowPos;
	public AnimationCurve curveTaskShow;
	public AnimationCurve curveTaskHide;
	private float timeFlag;
	
	
	private bool isFireReady;
	private bool hasFireShowOver;
	private bool hasFireHideOver;
	
	public static H_UIPlaying instance;
	public H_UIPlaying()
	{
	}	
	
	public void Awake()
	{
		// Only the first instance becomes the static one; a later duplicate logs a warning and
		// leaves the existing reference in place.
		if (instance != null && instance != this)
		{
			Debug.LogWarning(instance.name + " instance should be singleton!");
		}
		else
		{
			instance = this;
		}
	}
	
	public void OnDestroy()
	{
		// Clears the static reference when this component is destroyed.
		instance = null;
	}
	
	public void Start () {
		base.Start();
	}
	
	public override void show()
	{
		base.show();
		// 根据可记忆数据相应地显示
		if (!GameData.isHighwayButtonCtrl)
		{
			// Without button control the left and right control buttons are hidden entirely.
			uiGetter.ojControl.SetActiveRecursively(false);
		}
		if (MonoInstance<H_GameStateController>.instance.isEndless)
		{
			// Endless runs have no career target, so the percentage panel is hidden.
			uiGetter.ojCareerProgress.SetActiveRecursively(false);
		}
		// refreshDistance exits early when the value equals the cached distance, which is the case
		// here, so the next line writes the text directly.
		refreshDistance(distance);
		uiGetter.txtDistance.text = distance2Str(distance);
		refreshKilledZombie(killed);
		refreshCollectProgress(collectProgress);
		refreshHealthProgressImp(healtProgress);
		refreshHealthBagNum(healthBagNum);
		refreshSpeedUpAmounts(speedUpCurrentCount, speedUpTotalCount);
		enableSpeedUpButton(isSpeedUpBtEnabled);
		refreshCareerProgressImp(careerProgress);
		// A hint that already finished its slide-out stays hidden; a hint still in progress is
		// left for Update to animate.
		if (taskState == TaskHintState.HIDED)
		{
			uiGetter.transTaskHint.gameObject.SetActiveRecursively(false);
		}
		
		
		// 火箭准备
		if (isFireReady) 
		{
			// When energy is already full, the collect bar flashing is restarted and the tutorial
			// is told again, since the rebuilt widgets have lost that state.
			uiGetter.animFireHolder.transform.localPosition = Vector3.zero;
			uiGetter.imgCollectProgress.animation.Play();
			MonoInstance<TutorialController>.instance.onHighwayCollectFull();
		}
		else
		{
			uiGetter.animFireHolder.transform.localPosition = Vector3.zero;
			uiGetter.animFireHolder.gameObject.SetActiveRecursively(false);
		}
		// Both flags are set so that Update does not react to show or hide clips that were never
		// started on the rebuilt holder.
		hasFireHideOver = true;
		hasFireShowOver = true;
		
		uiGetter.ojDistanceHint.SetActiveRecursively(false);
		uiGetter.ojNewRecord.SetActiveRecursively(false);
		uiGetter.imgKilledBlood.enabled = false;
	}
		
	public override void hide()
	{
		base.hide();
	}
	
	// 这个结束时可操作
	protected override void onInternalUIInit()
	{
		base.onInternalUIInit();
		// These full-size values are the 100% reference for later bar scaling, so the bar
		// refreshes rely on this running first, which their hasInit checks enforce.
		collectProgressMaxHeight = uiGetter.imgCollectProgress.pixelInset.height;
		healthProgressMaxWidth = uiGetter.imgHealthProgress.pixelInset.width;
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
		GameObject o = creator.createUI(transform, prefabName);
		// If creation returns null, uiGetter keeps its previous value.
		if (o != null)
		{
			uiGetter = o.GetComponent<H_UIPlayingGetter>();
		}
	}
	
	
	private void Update()
	{
		// Task hint phases: SHOWING slides in over TASK_SHOW_HIDE_TIME, STAY waits TASK_STAY_TIME,
		// HIDING slides back out, and HIDED deactivates the hint; timeFlag restarts at 0 on each
		// phase change.
		switch (taskState)
		{
		case TaskHintState.SHOWING:
			timeFlag += Time.deltaTime;
			// The curve maps elapsed time to a 0-1 blend between the hidden x and the target x,
			// which depends on the task name length.
			uiGetter.transTaskHint.position = new Vector3(Mathf.Lerp(UIPlaying.TASK_HIDE_POS, targetTaskShowPos, curveTaskShow.Evaluate(timeFlag / UIPlaying.TASK_SHOW_HIDE_TIME)), 0f, 0f);
			if (timeFlag > UIPlaying.TASK_SHOW_HIDE_TIME)
			{
				timeFlag = 0f;
				taskState = TaskHintState.STAY;
			}
			break;
		case TaskHintState.STAY:
			timeFlag += Time.deltaTime;
			if (timeFlag > UIPlaying.TASK_STAY_TIME)
			{
				timeFlag = 0f;
				taskState = TaskHintState.HIDING;
			}
			break;
		case TaskHintState.HIDING:
			timeFlag += Time.deltaTime;
			uiGetter.transTaskHint.position = new Vector3(Mathf.Lerp(targetTaskShowPos, UIPlaying.TASK_HIDE_POS, curveTaskHide.Evaluate(timeFlag / UIPlaying.TASK_SHOW_HIDE_TIME)), 0f, 0f);
			if (timeFlag > UIPlaying.TASK_SHOW_HIDE_TIME)
			{
				timeFlag = 0f;
				taskState = TaskHintState.HIDED;
				uiGetter.transTaskHint.gameObject.SetActiveRecursively(false);
			}
			break;
		}
		
		if (isFireReady)
		{
			// The show-finished check runs only while the fire tutorial is incomplete; otherwise
			// hasFireShowOver stays false and nothing is sent.
			if (!MonoInstance<TutorialController>.instance.isTutorialCompleted(TutorialType.H_HINT_FIRE))
			{
				// Polled each frame until the show clip stops, then the tutorial is notified once.
				if (!hasFireShowOver && !uiGetter.animFireHolder.IsPlaying("ui_h_fire_show"))
				{
					hasFireShowOver = true;
					MonoInstance<TutorialController>.instance.onHighwayCollectFull();
				}
			}
		}
		else
		{
			// The holder is deactivated only after the hide clip has finished, so the slide-out
			// stays visible.
			if (!hasFireHideOver && !uiGetter.animFireHolder.IsPlaying("ui_h_fire_hide"))
			{
				hasFireHideOver = true;
				uiGetter.animFireHolder.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	#region refresh methods
	/// <summary>
	/// 刷新里程数显示
	/// </summary>
	/// <param name="meters">米</param>
	public void refreshDistance(float meters)
	{
		int m = (int)meters;
		
		// Fractions of a meter are dropped, and the label is rebuilt only when the whole-meter
		// value changes.
		if (m != distance)
		{
			distance = m;
			if (uiGetter != null)
			{
				if (distance < 1000)
				{
					uiGetter.txtDistance.text = distance + "M";
				}
				else
				{
					// distance2 holds distance / 10, so above 1000 m the KM text is rebuilt at
					// most once per 10 m.
					if (distance / 10 != distance2)
					{
						distance2 = distance / 10;
						string str = string.Empty;
						// Two decimals are built by integer digits, e.g. 1234 gives "1", ".", 2
						// and 3, so "1.23KM"; 1005 gives "1.00KM".
						str += distance / 1000;
						str += ".";
						str += (distance % 1000) / 100;
						str += (distance % 100) / 10;
						uiGetter.txtDistance.text = str + "KM";
					}
				}
			}
		}
	}
		
	/// <summary>
	/// Same formatting as refreshDistance without caching, e.g. 999 gives "999M" and 2468 gives
	/// "2.46KM".
	/// </summary>
	public static string distance2Str(int d)
	{
		if (d < 1000)
		{
			return d + "M";
		}
		string str = string.Empty;
		str += d / 1000;
		str += ".";
		str += (d % 1000) / 100;
		str += (d % 100) / 10;
		return str + "KM";
	}
	
	/// <summary>
	/// 刷新击杀数
	/// </summary>
	/// <param name="_killed">杀死的僵尸数量</param>
	public void refreshKilledZombie(int _killed)
	{
		// The blood and count animations are restarted from the beginning only when the count
		// actually changes and the widgets exist.
		if (killed != _killed && uiGetter != null)
		{			
			uiGetter.imgKilledBlood.animation.Stop();
			uiGetter.txtKilled.animation.Stop();
			uiGetter.imgKilledBlood.animation.Play();
			uiGetter.txtKilled.animation.Play();
		}
		// The count is stored even without widgets so show() can display it later.
		killed = _killed;
		if (uiGetter != null)
		{
			uiGetter.txtKilled.text = killed.ToString();
		}
	}

	/// <summary>
	/// 刷新心电能量进度, 再赋予了心电能量后调用
	/// </summary>
	/// <param name="progress">0-1</param>
	public void refreshCollectProgress(float progress)
	{
		collectProgress = progress;
		if (hasInit)
		{
			// Only the height changes; progress is not clamped here, so 0.5 makes the bar half of
			// its captured full height.
			uiGetter.imgCollectProgress.pixelInset = new Rect(uiGetter.imgCollectProgress.pixelInset.x, uiGetter.imgCollectProgress.pixelInset.y, uiGetter.imgCollectProgress.pixelInset.width, collectProgressMaxHeight * progress);
		}
	}
	
	/// <summary>
	/// 刷新生命值进度, 收到攻击时调用
	/// </summary>
	/// <param name="current"></param>
	/// <param name="total"></param>
	public void refreshHealthProgress(float current, float total)
	{
		// The ratio is clamped to 0-1, e.g. 30 of 120 gives 0.25, and 150 of 120 gives 1.
		float progress = Mathf.Clamp01(current / total);
		healtProgress = progress;
		if (hasInit)
		{
			refreshHealthProgressImp(healtProgress);
		}
	}
	
	private void refreshHealthProgressImp(float progress)
	{
		// Scales only the bar width from the captured full width, keeping its position and height.
		uiGetter.imgHealthProgress.pixelInset = new Rect(uiGetter.imgHealthProgress.pixelInset.x, uiGetter.imgHealthProgress.pixelInset.y, healthProgressMaxWidth * progress, uiGetter.imgHealthProgress.pixelInset.height);
	}

	
	/// <summary>
	/// 刷新生命值袋个数, 有获取生命值袋时调用
	/// </summary>
	/// <param name="num"></param>
	public void refreshHealthBagNum(int num)
	{
		healthBagNum = num;
		if (uiGetter != null)
		{
			uiGetter.txtHealthBagNum.text = "x" + num;
		}
	}

	
	/// <summary>
	/// 刷新生涯进度面板, 里程数发生变化时调用
	/// </summary>
	/// <param name="progress"></param>
	public void refreshCareerProgress(float progress)
	{
		progress = Mathf.Clamp01(progress);
		// Progress becomes a whole percent, e.g. 0.456 rounds to 46 and shows "46%"; the text is
		// set only when that percent changes.
		int i = Mathf.RoundToInt(progress * 100);
		if (careerProgress != i)
		{
			careerProgress = i;
			if (uiGetter != null)
			{
				refreshCareerProgressImp(careerProgress);
			}
		}
	}
	private void refreshCareerProgressImp(int progress)
	{
		uiGetter.txtDistanceProgress.text = progress + "%";
	}

	
	/// <summary>
	/// 刷新加速按钮面板, 有加速数变化时调用
	/// </summary>
	/// <param name="currentAmounts"></param>
	/// <param name="totalAmounts"></param>
	public void refreshSpeedUpAmounts(int currentAmounts, int totalAmounts)
	{
		speedUpCurrentCount = currentAmounts;
		speedUpTotalCount = totalAmounts;
		if (uiGetter != null)
		{
			// With no speed-ups left the label shows "+", otherwise current over total, e.g.
			// "2/5".
			if (currentAmounts <= 0)
			{
				uiGetter.txtSpeedUpAmounts.text = "+";
			}
			else
			{
				uiGetter.txtSpeedUpAmounts.text = currentAmounts + "/" + totalAmounts;
			}
		}
	}
	
	
	/// <summary>
	/// 激活或禁用加速按钮
	/// </summary>
	/// <param name="isEnable"></param>
	public void enableSpeedUpButton(bool isEnable)
	{
		// The flag is kept so show() can restore the button state on rebuilt widgets.
		isSpeedUpBtEnabled = isEnable;
		if (uiGetter != null)
		{
			if (isEnable)
			{
				uiGetter.btSpeedUp.setState(ButtonState.Normal);
			}
			else
			{
				uiGetter.btSpeedUp.setState(ButtonState.Disable);
			}
		}
	}
	#endregion
	
	/// <summary>
	/// 开始使心电能量进度闪烁
	/// </summary>
	public void startFlashProgress()
	{
		uiGetter.imgCollectProgress.animation.Play();
		// hasFireShowOver is cleared so Update waits for the show clip to end before notifying the
		// tutorial.
		isFireReady = true;
		hasFireShowOver = false;
		uiGetter.animFireHolder.gameObject.SetActiveRecursively(true);
		uiGetter.animFireHolder.Play("ui_h_fire_show");
	}
	
	/// <summary>
	/// 禁用心电能量进度闪烁
	/// </summary>
	public void stopFlashProgress()
	{
		uiGetter.imgCollectProgress.animation.Stop();
		// Stopping the clip leaves the bar at the last frame, so a fixed half-grey colour is set.
		uiGetter.imgCollectProgress.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		isFireReady = false;
		hasFireHideOver = false;
		// The hide clip is played only on an active holder; Update then deactivates it once the
		// clip ends.
		if (uiGetter.animFireHolder.gameObject.active)
		{
			uiGetter.animFireHolder.Play("ui_h_fire_hide");
		}
	}
	
	/// <summary>
	/// 显示任务提示
	/// </summary>
	public void showTaskHint(string taskName)
	{
		taskState = TaskHintState.SHOWING;
		// Starting again always restarts the slide-in from the hidden position, even during an
		// earlier hint.
		timeFlag = 0f;
		if (uiGetter != null)
		{
			uiGetter.transTaskHint.gameObject.SetActiveRecursively(true);
			uiGetter.transTaskHint.localPosition = new Vector3(UIPlaying.TASK_HIDE_POS, 0f, 0);
			uiGetter.txtTaskHint.text = taskName;
			// Mathf.Lerp clamps its blend to 0-1, so names at or beyond MAX_TASK_NAME_CHAR_COUNT
			// use MAX_TASK_SHOW_POS.
			targetTaskShowPos = Mathf.Lerp(UIPlaying.MIN_TASK_SHOW_POS, UIPlaying.MAX_TASK_SHOW_POS, (float)taskName.Length / UIPlaying.MAX_TASK_NAME_CHAR_COUNT);
		}
	}
	
	/// <summary>
	/// 显示下一段里程提示
	/// </summary>
	public void showDistanceHint(float meters)
	{
		if (uiGetter != null)
		{
			// Unlike the main distance label, values of 1000 or more show whole kilometres only,
			// e.g. 2500 gives "2KM".
			int d = Mathf.RoundToInt(meters);
			
			string str = string.Empty;
			if (d < 1000)
			{
				str = d + "M";
			}
			else
			{
				str += d / 1000;
				str += "KM";
			}
			
			uiGetter.txtDistanceHint.text = str;
			uiGetter.ojDistanceHint.SetActiveRecursively(true);
			uiGetter.ojDistanceHint.animation.Play();
		}
	}
	
	public void showNewRecord()
	{
		if (uiGetter != null)
		{
			uiGetter.ojNewRecord.SetActiveRecursively(true);
			uiGetter.ojNewRecord.animation.Play();
		}
	}
}
