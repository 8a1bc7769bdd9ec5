/*
 * Persistent component that handles video-ad results and schedules full-screen ads. handleResult
 * calls the stored callback when the native side reports "1". showDelayFull and showDelayOver run
 * coroutines that wait a short delay before calling Adunion4Unity.AndroidFullAd. The pause timer
 * shows ad "11" after five idle seconds. Update also polls the video icon and starts video "14"
 * when it is tapped. videoFinish and cashVideoFinish credit GameData.money, save it and hide the
 * icon.
 */
using System;
using System.Collections;
using UnityEngine;

public class AdVedioCallBack : MonoBehaviour {
    /// <summary>
    /// Both delays are in seconds and are passed to WaitForSeconds, so they run on scaled game
    /// time.
    /// </summary>
    private float normalDelay = 0.2f;
    private float overDelay = 0.2f;
    private Action<string> callback;
    private static AdVedioCallBack mInstance;
    private bool isPause = false;
    private float timeAtPauseStart = 0;
    /// <summary>
    /// videoFinish adds this amount to the player's money.
    /// </summary>
    public int recentLevelReward = 0;
    public static AdVedioCallBack Instance {
        get { return mInstance; }
    }
    private void Awake() {
        UnityEngine.Debug.Log("+++AdVedioCallBack Awake: ");
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void handleResult(string result) {
        UnityEngine.Debug.Log("+++AdVedioCallBack handleResult: " + result);
        if (!string.IsNullOrEmpty(result)) {

            // int.Parse throws on any non-numeric result, so the native side must send a plain
            // integer.
            int returnVedio =int.Parse(result);
            

            //判断打开视频是否成功
            if (returnVedio == 1) {
                UnityEngine.Debug.Log("+++AdVedioCallBack");
                if (callback != null) {
                    // Unlike the payment callback, this one is not cleared, so it can fire on
                    // every success report.
                    callback("");
                }
            }

        }

    }
    public void SetCallback(Action<string> action) {
        callback = action;
    }

    IEnumerator delayNormal(String index)
    {
        UnityEngine.Debug.Log("+++ Ready To Show Nomal Delay");

        yield return new WaitForSeconds(normalDelay);
  
           Adunion4Unity.Instance.AndroidFullAd(index); 
       }

    IEnumerator delayOver()
    {
        UnityEngine.Debug.Log("+++ Ready To Show Over Delay");

        yield return new WaitForSeconds(overDelay);

            Adunion4Unity.Instance.AndroidFullAd("12");
    }

    public void showDelayFull(String index)
    {
        // The coroutine is started by name with index as its single argument, so renaming
        // delayNormal breaks this call without a compile error.
        StartCoroutine("delayNormal", index);
    }
    public void showDelayOver()
    {
        StartCoroutine("delayOver");
    }
    public void startPauseTimer()
    {
        UnityEngine.Debug.Log("+++ PauseAd Timer Started!");
        // realtimeSinceStartup is used so the idle window keeps counting when Time.timeScale is 0.
        timeAtPauseStart = Time.realtimeSinceStartup;
        isPause = true;
    }

    public void stopPauseTimer()
    {
        UnityEngine.Debug.Log("+++ PauseAd Timer Stoped!");
        isPause = false;
    }

    public void videoFinish(String s)
    {
        GameData.money += recentLevelReward;
        GameData.saveAllData();
        Adunion4Unity.Instance.HiddenVideoIcon();
        Adunion4Unity.Instance.canShowDoubleIcon = false;
        Adunion4Unity.Instance.Toast("Double Reward Get!\n+$"+ recentLevelReward*2 + "at this level!" );
    }

    public void cashVideoFinish(String s)
    {
        GameData.money += 1000;
        GameData.saveAllData();
        Adunion4Unity.Instance.HiddenVideoIcon();
        UIStore.instance.refreshMoney(GameData.money);
        if (UIItemStoreDialog.instance != null)
            UIItemStoreDialog.instance.refreshMoney(GameData.money);
        if (UIHead.instance != null)
            UIHead.instance.refreshMoney(GameData.money);
    }

    void Update()
    {
        // After more than 5 real seconds since the last start or touch, the flag is cleared first
        // so ad "11" is requested only once per timer start.
        if (isPause && Time.realtimeSinceStartup-timeAtPauseStart>5.0f)
        {
            isPause = false;
            Adunion4Unity.Instance.AndroidFullAd("11");
        }
        // Any touch while the timer is running moves the start time forward, so only 5 seconds
        // without touches triggers the ad.
        if (isPause && Input.touchCount > 0)
        {
            UnityEngine.Debug.Log("+++ PauseAd Timer Restarted!");
            timeAtPauseStart = Time.realtimeSinceStartup;
        }
        // Polled every frame. It only returns true on the frame a first touch begins inside the
        // shown icon.
        if (Adunion4Unity.Instance.CheckInVideoIconArea())
            Adunion4Unity.Instance.ShowVideoAd("14");


    }
}
