/*
 * Drives the game-over screen in the same way as the mission-complete screen, but without stars or
 * tasks. show resets the result numbers and the optional record block to zero and transparent, and
 * onShowOver queues the record and result animations on an AnimationHelper. Update then counts the
 * numbers up over NUM_UPDATE_TIME seconds. The record block shows either waves survived or
 * distance, chosen by whichever refresh method ran last. The helper is created without start or
 * end callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIGameFailed : UIBase
{
	private const int DISTANCE_INDEX = 2;

	private const float NUM_UPDATE_TIME = 2f;

	public UIGameFailedGetter uiGetter;

	private AnimationHelper animationHelper;

	public bool hasShowAnim;

	public bool isShowDistance;

	public bool isShowRecord;

	/// <summary>
	/// The new-record badge is queued only when isShowRecord is also true.
	/// </summary>
	public bool isNewRecord;

	/// <summary>
	/// refreshRocordWaves sets this and refreshRocordDistance clears it.
	/// </summary>
	private bool isShowWaves;

	private int bestWaves;

	private int currentWaves;

	private int bestDistance;

	private int distance;

	private int killed;

	private int moneyAdd;

	private int healthBagAdd;

	private int handGrenadeAdd;

	private int landmineAdd;

	private float updateNumDelayTime;

	private bool hasNumUpdateDelayOver;

	private bool isNumUpdating;

	private float timeFlag;

	public static UIGameFailed instance;

	public void Awake()
	{
		if (instance != null && instance != this)
		{
			Debug.LogWarning(instance.name + " instance should be singleton!");
		}
		else
		{
			instance = this;
			animationHelper = new AnimationHelper();
		}
	}

	public void OnDestroy()
	{
		instance = null;
	}

	public void Start()
	{
		base.Start();
	}

	public override void show()
	{
		Adunion4Unity.Instance.ShowFullScreenAd("12");
		base.show();
		uiGetter.ojNoUse.SetActiveRecursively(false);
		Platform.showFeatureView();
		// Applies the stored values now that the UI exists.
		refreshResultStat(distance, killed, moneyAdd, healthBagAdd, handGrenadeAdd, landmineAdd);
		if (isShowWaves)
		{
			refreshRocordWaves(currentWaves, bestWaves);
		}
		else
		{
			refreshRocordDistance(distance, bestDistance);
		}
		if (!isShowDistance)
		{
			uiGetter.resultAnims[DISTANCE_INDEX].gameObject.SetActiveRecursively(false);
		}
		for (int i = 0; i < uiGetter.imgResultIcons.Length; i++)
		{
			uiGetter.imgResultIcons[i].color = new Color(0.5f, 0.5f, 0.5f, 0f);
		}
		for (int j = 0; j < uiGetter.txtResultNums.Length; j++)
		{
			uiGetter.txtResultNums[j].setAlpha(0f);
		}
		// Without the record block, this hides it, moves the results to the world origin and
		// returns, skipping the record fades below.
		if (!isShowRecord)
		{
			uiGetter.ojRecord.SetActiveRecursively(false);
			uiGetter.resultsTrans.position = Vector3.zero;
			return;
		}
		// With the record block, the results sit at the local origin and the record parts start
		// transparent.
		uiGetter.resultsTrans.localPosition = Vector3.zero;
		uiGetter.txtRecordCurrent.setAlpha(0f);
		uiGetter.txtRecordBest.setAlpha(0f);
		uiGetter.imgNewRecord.color = new Color(0.5f, 0.5f, 0.5f, 0f);
		uiGetter.imgRecordCurrentBack.color = new Color(0.5f, 0.5f, 0.5f, 0f);
	}

	/// <summary>
	/// The queue is built once the show transition has finished, unless hasShowAnim is set. The
	/// record's best and current entries start at 0 and 0.05 s, and they push the results back by
	/// 0.1 s.
	/// </summary>
	protected override void onShowOver()
	{
		base.onShowOver();
		if (!hasShowAnim)
		{
			List<Animation> anims = new List<Animation>();
			List<string> animNames = new List<string>();
			List<float> delays = new List<float>();
			float interval = 0.05f;
			float startDelay = 0f;
			if (isShowRecord)
			{
				anims.Add(uiGetter.txtRecordBest.animation);
				animNames.Add(uiGetter.txtRecordBest.animation.clip.name);
				delays.Add(0f);
				anims.Add(uiGetter.animRecordCurrent);
				animNames.Add(uiGetter.animRecordCurrent.clip.name);
				delays.Add(interval);
				startDelay = interval * 2f;
			}
			for (int i = 0; i < uiGetter.resultAnims.Length; i++)
			{
				if (isShowDistance || i != DISTANCE_INDEX)
				{
					anims.Add(uiGetter.resultAnims[i]);
					animNames.Add(uiGetter.resultAnims[i].clip.name);
					delays.Add(startDelay + (float)i * interval);
				}
			}
			// The count-up starts after the last result's start plus one clip length. For example,
			// six results with 0.5 s clips and the record shown give 0.5 + 0.25 + 0.1 = 0.85 s.
			updateNumDelayTime = uiGetter.resultAnims[0].clip.length + interval * (float)(uiGetter.resultAnims.Length - 1) + startDelay;
			if (isShowRecord && isNewRecord)
			{
				anims.Add(uiGetter.imgNewRecord.animation);
				animNames.Add(uiGetter.imgNewRecord.animation.clip.name);
				// The new-record badge waits until the count-up has finished, at 0.85 + 2 = 2.85 s
				// in that example.
				delays.Add(updateNumDelayTime + NUM_UPDATE_TIME);
			}
			animationHelper.playAnimQueue(anims, animNames, delays);
			hasNumUpdateDelayOver = false;
		}
	}

	public override void hide()
	{
		base.hide();
		Platform.hideFeatureView();
		// After a hide, later onShowOver calls skip the animation queue.
		hasShowAnim = true;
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
		GameObject uiObject = creator.createUI(base.transform, prefabName);
		if (uiObject != null)
		{
			uiGetter = uiObject.GetComponent<UIGameFailedGetter>();
		}
	}

	/// <summary>
	/// Uses the same two-phase timer as the mission-complete screen: wait for updateNumDelayTime,
	/// reset timeFlag, then count up for NUM_UPDATE_TIME seconds.
	/// </summary>
	private void Update()
	{
		animationHelper.update(Time.deltaTime);
		if (!hasNumUpdateDelayOver)
		{
			timeFlag += Time.deltaTime;
			if (timeFlag > updateNumDelayTime)
			{
				timeFlag = 0f;
				hasNumUpdateDelayOver = true;
				isNumUpdating = true;
				MonoInstance<AudioController>.instance.play(AudioType.NUM_UP);
			}
		}
		if (isNumUpdating)
		{
			timeFlag += Time.deltaTime;
			lerpResultNum(timeFlag / NUM_UPDATE_TIME);
			if (timeFlag > NUM_UPDATE_TIME)
			{
				isNumUpdating = false;
				MonoInstance<AudioController>.instance.stop(AudioType.NUM_UP);
			}
		}
	}

	public void refreshResultStat(int _distance, int _killed, int _moneyAdd, int _healthBagAdd, int _handGrenadeAdd, int _landmineAdd)
	{
		distance = _distance;
		killed = _killed;
		moneyAdd = _moneyAdd;
		healthBagAdd = _healthBagAdd;
		handGrenadeAdd = _handGrenadeAdd;
		landmineAdd = _landmineAdd;
		if (uiGetter != null)
		{
			uiGetter.txtDistance.text = "0M";
			uiGetter.txtKilled.text = "0";
			uiGetter.txtMoney.text = "+0";
			uiGetter.txtHealthBag.text = "x0";
			uiGetter.txtHandGrenade.text = "x0";
			uiGetter.txtLandmine.text = "x0";
		}
	}

	public void refreshRocordWaves(int current, int best)
	{
		isShowWaves = true;
		currentWaves = current;
		bestWaves = best;
		if (uiGetter != null)
		{
			uiGetter.txtRecordCurrent.text = "Waves Survived: 0";
			uiGetter.txtRecordBest.text = "Best: " + bestWaves;
		}
	}

	/// <summary>
	/// The value passed here replaces the distance from refreshResultStat, so the result row counts
	/// toward it too.
	/// </summary>
	public void refreshRocordDistance(int current, int best)
	{
		isShowWaves = false;
		distance = current;
		bestDistance = best;
		if (uiGetter != null)
		{
			uiGetter.txtRecordCurrent.text = "Distance:0M";
			uiGetter.txtRecordBest.text = "Best: " + H_UIPlaying.distance2Str(bestDistance);
		}
	}

	/// <summary>
	/// When the record block is shown, this also counts its current value, either waves or the
	/// shared distance.
	/// </summary>
	private void lerpResultNum(float t)
	{
		if (isShowRecord)
		{
			if (isShowWaves)
			{
				uiGetter.txtRecordCurrent.text = "Waves Survived: " + Mathf.RoundToInt(Mathf.Lerp(0f, (float)currentWaves, t));
			}
			else
			{
				uiGetter.txtRecordCurrent.text = "Distance:" + H_UIPlaying.distance2Str(Mathf.RoundToInt(Mathf.Lerp(0f, (float)distance, t)));
			}
		}
		updateDistance(Mathf.RoundToInt(Mathf.Lerp(0f, (float)distance, t)));
		uiGetter.txtKilled.text = Mathf.RoundToInt(Mathf.Lerp(0f, (float)killed, t)).ToString();
		uiGetter.txtMoney.text = "+" + Mathf.RoundToInt(Mathf.Lerp(0f, (float)moneyAdd, t));
		uiGetter.txtHealthBag.text = "x" + Mathf.RoundToInt(Mathf.Lerp(0f, (float)healthBagAdd, t));
		uiGetter.txtHandGrenade.text = "x" + Mathf.RoundToInt(Mathf.Lerp(0f, (float)handGrenadeAdd, t));
		uiGetter.txtLandmine.text = "x" + Mathf.RoundToInt(Mathf.Lerp(0f, (float)landmineAdd, t));
	}

	private void updateDistance(int d)
	{
		uiGetter.txtDistance.text = H_UIPlaying.distance2Str(d);
	}
}
