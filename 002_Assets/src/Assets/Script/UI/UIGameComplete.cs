/*
 * Drives the mission-complete screen. On show it fills in the title, lottery count, task rows and
 * result stats, and when updates are enabled it queues the task, result, star and lottery-count
 * animations on an AnimationHelper. Update advances that helper and, once the result animations
 * are due to end, counts every result number up from zero over NUM_UPDATE_TIME seconds while a
 * sound plays. onResultAnimEnd fires only after both the queue and the count-up are done, from
 * whichever finishes last. When hasShowAnim is set, the screen skips the animation and goes
 * straight to its final layout, which is how it reappears after being hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGameComplete : UIBase
{
    /// <summary>
    /// This is the index in resultAnims of the distance entry, which is hidden and left out of the
    /// queue when isShowDistance is false.
    /// </summary>
    private const int DISTANCE_INDEX = 2;

    private const float NUM_UPDATE_TIME = 2f;

    public OnAnimEvent onResultAnimStart;

    public OnAnimEvent onResultAnimEnd;

    public UIGameCompleteGetter uiGetter;

    private int starCount;

    private AnimationHelper animationHelper;

    /// <summary>
    /// Once this is true, show jumps to the final layout through forceShowResult and
    /// startResultAnim does nothing. It is set when the queue ends, in hideImp and in
    /// forceShowResult.
    /// </summary>
    public bool hasShowAnim;

    private string[] taskNames;

    private string[] taskProgressStrs;

    private bool[] taskCompleteFlags;

    public bool isShowDistance = true;

    private int distance;

    private int killed;

    private int moneyAdd;

    private int healthBagAdd;

    private int handGrenadeAdd;

    private int landmineAdd;

    /// <summary>
    /// This is the wait, measured on timeFlag, before the count-up begins. startResultAnim sets it
    /// to the end of the result stage.
    /// </summary>
    private float updateNumDelayTime;

    private bool hasNumUpdateDelayOver;

    private bool isNumUpdating;

    /// <summary>
    /// This timer is shared by both phases: it counts the wait, is reset to zero, and then counts
    /// the count-up.
    /// </summary>
    private float timeFlag;

    public bool willShowFreeLottery;

    public int currentMission;

    /// <summary>
    /// This flag and isAnimEnd together gate onResultAnimEnd, so it fires only after both halves
    /// have finished.
    /// </summary>
    private bool isNumUpEnd;

    private bool isAnimEnd;

    public static UIGameComplete instance;

    public void Awake()
    {
        // A second instance only logs a warning and leaves the first one as instance, so it never
        // creates its own AnimationHelper.
        if (instance != null && instance != this)
        {
            Debug.LogWarning(instance.name + " instance should be singleton!");
        }
        else
        {
            instance = this;
            animationHelper = new AnimationHelper(onInternalResultAnimStart, onInternalResultAnimAllEnd);
        }
    }

    public void OnDestroy()
    {
        instance = null;
        Adunion4Unity.Instance.HiddenVideoIcon();
    }

    public void Start()
    {
        base.Start();
    }

    public override void show()
    {
        Debug.Log("+++ UIComlete.show with money:" + moneyAdd);
        // Stores the money earned on AdVedioCallBack before the ad calls are made.
        AdVedioCallBack.Instance.recentLevelReward = moneyAdd;
        Adunion4Unity.Instance.ShowFullScreenAd("12");
        Adunion4Unity.Instance.ShowVideoIcon();
        AdVedioCallBack.Instance.SetCallback(new Action<string>(AdVedioCallBack.Instance.videoFinish));
        // A direct finish with a three-star result forces three stars and the free lottery,
        // whatever setStarCount set.
        if (GameController.isDirectToOver && GameController.isResult3stars)
        {
            starCount = 3;
            willShowFreeLottery = true;
        }
        base.show();
        // The title numbers missions from one and caps them at 80, so a currentMission of 85 still
        // shows "MISSION 80".
        int level = currentMission + 1;
        if (level > 80)
        {
            level = 80;
        }
        uiGetter.txtTitle.text = "MISSION " + level + "\nCOMPLETE";
        uiGetter.ojUnlockHint.SetActiveRecursively(false);
        uiGetter.ojNoUse.SetActiveRecursively(false);
        Platform.showFeatureView();
        // With a free lottery, the count starts one lower and is raised to the real value when the
        // lottery-count clip starts. The free-lottery image starts fully transparent.
        if (willShowFreeLottery)
        {
            uiGetter.txtLotteryCount.text = (GameData.remainRotateTableCount - 1).ToString();
            uiGetter.imgFreeLottery.enabled = true;
            uiGetter.imgFreeLottery.color = new Color(0.5f, 0.5f, 0.5f, 0f);
        }
        else
        {
            uiGetter.txtLotteryCount.text = GameData.remainRotateTableCount.ToString();
            uiGetter.imgFreeLottery.enabled = false;
        }
        if (hasShowAnim)
        {
            forceShowResult();
        }
        else
        {
            // Sets the numbers to zero, moves the task names and task stars to x = 2 in screen
            // space, and makes the result icons and numbers fully transparent before
            // startResultAnim runs.
            refreshResultStat(distance, killed, moneyAdd, healthBagAdd, handGrenadeAdd, landmineAdd);
            for (int i = 0; i < uiGetter.txtTaskNames.Length; i++)
            {
                uiGetter.txtTaskNames[i].transform.position = new Vector3(2f, uiGetter.txtTaskNames[i].transform.position.y, uiGetter.txtTaskNames[i].transform.position.z);
            }
            for (int j = 0; j < uiGetter.imgTaskStars.Length; j++)
            {
                uiGetter.imgTaskStars[j].transform.position = new Vector3(2f, uiGetter.imgTaskStars[j].transform.position.y, uiGetter.imgTaskStars[j].transform.position.z);
            }
            for (int k = 0; k < uiGetter.imgResultIcons.Length; k++)
            {
                uiGetter.imgResultIcons[k].color = new Color(0.5f, 0.5f, 0.5f, 0f);
            }
            for (int l = 0; l < uiGetter.txtResultNums.Length; l++)
            {
                uiGetter.txtResultNums[l].setAlpha(0f);
            }
        }
        // Applies any task data stored earlier, now that uiGetter exists.
        refreshTasks(taskNames, taskProgressStrs, taskCompleteFlags);
        if (!isShowDistance)
        {
            uiGetter.resultAnims[DISTANCE_INDEX].gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Builds one delay per animation in four stages placed end to end. Task rows start 0.2 s
    /// apart, and the stage ends at the last row's start plus the first task clip's length. For
    /// example, three tasks with 0.5 s clips give delays 0, 0.2 and 0.4, and the stage ends at 0.9.
    /// Element 0 of taskAnims, resultAnims and ojStarContainers is always read, so each array needs
    /// at least one entry.
    /// </summary>
    private void startResultAnim()
    {
        if (hasShowAnim)
        {
            return;
        }
        isAnimEnd = false;
        isNumUpEnd = false;
        List<Animation> anims = new List<Animation>();
        List<string> animNames = new List<string>();
        List<float> delays = new List<float>();
        float time = 0f;
        float interval = 0.2f;
        for (int i = 0; i < uiGetter.taskAnims.Length; i++)
        {
            anims.Add(uiGetter.taskAnims[i]);
            animNames.Add(uiGetter.taskAnims[i].clip.name);
            delays.Add(time + interval * (float)i);
        }
        time += interval * (float)(uiGetter.taskAnims.Length - 1) + uiGetter.taskAnims[0].clip.length;
        if (GameController.isLog)
        {
            Debug.Log("task over time:" + time);
        }
        interval = 0.05f;
        // Result entries start 0.05 s apart by array index, so leaving out the distance entry
        // leaves a gap in the timing. Continuing the example, entry 3 starts at 0.9 + 0.15 = 1.05.
        for (int j = 0; j < uiGetter.resultAnims.Length; j++)
        {
            if (isShowDistance || j != DISTANCE_INDEX)
            {
                anims.Add(uiGetter.resultAnims[j]);
                animNames.Add(uiGetter.resultAnims[j].clip.name);
                delays.Add(time + (float)j * interval);
            }
        }
        time += interval * (float)(uiGetter.resultAnims.Length - 1) + uiGetter.resultAnims[0].clip.length;
        // The count-up waits until the result stage is over.
        updateNumDelayTime = time;
        if (GameController.isLog)
        {
            Debug.Log("results over time:" + time);
        }
        interval = 0.3f;
        // Stars play one after another, each starting a full clip length plus 0.3 s after the one
        // before. With 0.5 s clips, star k starts at time + 0.8k.
        for (int k = 0; k < starCount; k++)
        {
            anims.Add(uiGetter.ojStarContainers[k].animation);
            animNames.Add(uiGetter.ojStarContainers[k].animation.clip.name);
            delays.Add(time + (uiGetter.ojStarContainers[k].animation.clip.length + interval) * (float)k);
        }
        time += uiGetter.ojStarContainers[0].animation.clip.length * (float)starCount + (float)(starCount - 1) * interval;
        if (GameController.isLog)
        {
            Debug.Log("stars over time:" + time);
        }
        if (willShowFreeLottery)
        {
            anims.Add(uiGetter.txtLotteryCount.animation);
            animNames.Add(uiGetter.txtLotteryCount.animation.clip.name);
            // The lottery count animates one star clip length after the star stage ends.
            delays.Add(time + uiGetter.ojStarContainers[0].animation.clip.length);
        }
        animationHelper.playAnimQueue(anims, animNames, delays);
        hasNumUpdateDelayOver = false;
        if (onResultAnimStart != null)
        {
            onResultAnimStart();
        }
        // The lottery button animation plays only when turns remain.
        if (GameData.remainRotateTableCount > 0)
        {
            uiGetter.btLottery.animation.Play();
        }
    }

    /// <summary>
    /// The helper calls this as each clip starts. It plays the star sound for a star container's
    /// clip, and it sets the lottery count text to the real remaining value for the lottery-count
    /// clip.
    /// </summary>
    private void onInternalResultAnimStart(AnimationState anim)
    {
        for (int i = 0; i < uiGetter.ojStarContainers.Length; i++)
        {
            if (uiGetter.ojStarContainers[i].animation[uiGetter.ojStarContainers[i].animation.clip.name] == anim)
            {
                MonoInstance<AudioController>.instance.play(AudioType.GET_STAR);
            }
            else if (uiGetter.txtLotteryCount.animation[uiGetter.txtLotteryCount.animation.clip.name] == anim)
            {
                uiGetter.txtLotteryCount.text = GameData.remainRotateTableCount.ToString();
            }
        }
    }

    /// <summary>
    /// The helper calls this when the queue empties. It fires onResultAnimEnd now only if the
    /// count-up has already ended, and otherwise Update fires it.
    /// </summary>
    private void onInternalResultAnimAllEnd()
    {
        isAnimEnd = true;
        if (isNumUpEnd && onResultAnimEnd != null)
        {
            onResultAnimEnd();
        }
        hasShowAnim = true;
    }

    /// <summary>
    /// The result sequence starts when the base class enables updates, not in show.
    /// </summary>
    public override void enableUpdate()
    {
        base.enableUpdate();
        startResultAnim();
    }

    /// <summary>
    /// Marks everything as shown and empties the queue, so the next show goes straight to the final
    /// layout and Update stops counting.
    /// </summary>
    public override void hideImp()
    {
        base.hideImp();
        hasShowAnim = true;
        hasNumUpdateDelayOver = true;
        isNumUpdating = false;
        animationHelper.clear();
    }

    public override void hide()
    {
        Debug.Log("+++ UIGameCompelet.hide");
        Adunion4Unity.Instance.HiddenVideoIcon();
        base.hide();
        Platform.hideFeatureView();
        // Clearing this means the next show offers no free lottery unless it is set again or
        // forced by a three-star direct finish.
        willShowFreeLottery = false;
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
            uiGetter = uiObject.GetComponent<UIGameCompleteGetter>();
        }
    }

    /// <summary>
    /// Both phases use timeFlag: first it waits until updateNumDelayTime has passed, then it counts
    /// up for NUM_UPDATE_TIME seconds. The frame that ends the wait also adds its deltaTime to the
    /// count-up.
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
            // On the last frame t passes 1, and Mathf.Lerp clamps it, so the final values are
            // shown exactly.
            lerpResultNum(timeFlag / NUM_UPDATE_TIME);
            if (timeFlag > NUM_UPDATE_TIME)
            {
                isNumUpdating = false;
                MonoInstance<AudioController>.instance.stop(AudioType.NUM_UP);
                isNumUpEnd = true;
                if (isAnimEnd && onResultAnimEnd != null)
                {
                    onResultAnimEnd();
                }
            }
        }
    }

    public void setStarCount(int count)
    {
        starCount = count;
    }

    /// <summary>
    /// Stores the task data even when there is no UI, so show can apply it later. A null names
    /// array keeps the earlier data. Entry i goes to row i + 1 of txtTaskNames and imgTaskStars,
    /// and progressStrs and completeFlags must be at least as long as names.
    /// </summary>
    public void refreshTasks(string[] names, string[] progressStrs, bool[] completeFlags)
    {
        if (names == null)
        {
            return;
        }
        taskNames = names;
        taskProgressStrs = progressStrs;
        taskCompleteFlags = completeFlags;
        if (uiGetter != null)
        {
            for (int i = 0; i < names.Length; i++)
            {
                uiGetter.txtTaskNames[i + 1].text = names[i] + " " + taskProgressStrs[i];
                if (completeFlags[i])
                {
                    uiGetter.imgTaskStars[i + 1].texture = uiGetter.texStarEnable;
                }
                else
                {
                    uiGetter.imgTaskStars[i + 1].texture = uiGetter.texStarDisable;
                }
            }
        }
    }

    /// <summary>
    /// Stores the final values that lerpResultNum counts toward, and resets the visible text to
    /// zero.
    /// </summary>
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

    /// <summary>
    /// Sets each number to its final value scaled by t and then rounded. For example, a moneyAdd of
    /// 150 at t = 0.5 shows "+75".
    /// </summary>
    private void lerpResultNum(float t)
    {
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

    /// <summary>
    /// Null text and text shorter than two characters are ignored.
    /// </summary>
    public void showUnlockHint(string text)
    {
        if (text != null && text.Length >= 2 && uiGetter != null)
        {
            uiGetter.ojUnlockHint.SetActiveRecursively(true);
            uiGetter.ojUnlockHint.animation.Play();
            uiGetter.txtUnlockHint.text = text;
        }
    }

    /// <summary>
    /// Puts every element into its final state at once and stops both the queue and the count-up.
    /// It needs uiGetter to be set.
    /// </summary>
    public void forceShowResult()
    {
        lerpResultNum(1f);
        for (int i = 0; i < uiGetter.txtTaskNames.Length; i++)
        {
            uiGetter.txtTaskNames[i].transform.localPosition = new Vector3(0.04501559f, uiGetter.txtTaskNames[i].transform.localPosition.y, uiGetter.txtTaskNames[i].transform.localPosition.z);
        }
        for (int j = 0; j < uiGetter.imgTaskStars.Length; j++)
        {
            uiGetter.imgTaskStars[j].transform.localPosition = new Vector3(0f, uiGetter.imgTaskStars[j].transform.localPosition.y, uiGetter.imgTaskStars[j].transform.localPosition.z);
        }
        for (int k = 0; k < uiGetter.imgResultIcons.Length; k++)
        {
            uiGetter.imgResultIcons[k].color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        }
        for (int l = 0; l < uiGetter.txtResultNums.Length; l++)
        {
            uiGetter.txtResultNums[l].setAlpha(1f);
        }
        // Enables only the first starCount star images and hides their wave images.
        for (int m = 0; m < starCount; m++)
        {
            uiGetter.imgStars[m].enabled = true;
            uiGetter.imgStars[m].transform.localScale = new Vector3(0f, 0f, 1f);
            uiGetter.imgStarWaves[m].enabled = false;
        }
        hasShowAnim = true;
        animationHelper.clear();
        hasNumUpdateDelayOver = true;
        isNumUpdating = false;
        MonoInstance<AudioController>.instance.stop(AudioType.NUM_UP);
        uiGetter.txtLotteryCount.text = GameData.remainRotateTableCount.ToString();
    }

    public delegate void OnAnimEvent();
}
