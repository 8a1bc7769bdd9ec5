/*
 * Lazily created singleton that bridges Unity to the native Android ad and payment classes. On
 * first access to Instance, Init looks up the native classes and the current Activity, initializes
 * both SDKs, and creates the AdVedioCallBack and PayCallback GameObjects whose names are
 * registered with the native side. Ads, toasts, dialogs, the mask view and the video icon are
 * forwarded through CallStatic or the Activity. Full-screen ads requested through ShowFullScreenAd
 * are delayed by AdVedioCallBack before AndroidFullAd runs. The daily-bonus methods keep the last
 * claim time and a claim counter in PlayerPrefs.
 */
using System;
using UnityEngine;

public class Adunion4Unity
{
    private readonly string AndroidAdClassName = "com.offsdk.OffSdkApi";

    private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";

    private readonly string AndroidPayClassName = "com.off.OffPaySdk2.OffPayApi";

    private static Adunion4Unity mInstance;
    //安卓静态类实例
    private AndroidJavaClass mAndroidAdClass;
    private AndroidJavaClass mAndroidPayClass;
    //安卓实例
    private AndroidJavaObject mMaskView;

    private AndroidJavaObject mActivity;
    private AndroidJavaObject mWindow;

    private bool isShowMask = false;
    private bool isShowVideoIcon = false;
    //视频广告支持标志不一样
    public bool canShowDoubleIcon = false;
    /// <summary>
    /// The first access runs Init, which constructs GameObjects and components, so it must happen
    /// on Unity's main thread.
    /// </summary>
    public static Adunion4Unity Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new Adunion4Unity();
                mInstance.Init();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        //生成安卓原生静态类链接
        if (null == mAndroidAdClass)
        {
            mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);
        }

        if (null == mAndroidPayClass)
        {
            mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
        }
        //生成安卓Activity链接
        if (null == mActivity)
        {
            // The Activity must be resolved before the init and onCreate calls below, because both
            // calls are skipped when mActivity is null.
            using (AndroidJavaClass jc = new AndroidJavaClass(UnityPlayerName))
            {
                mActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        //初始化AdSdk
        if (mAndroidAdClass != null && mActivity != null)
        {
            mAndroidAdClass.CallStatic("init", mActivity);
        }
        //初始化PaySdk
        if (mAndroidPayClass != null && mActivity != null)
        {
            mAndroidPayClass.CallStatic("onCreate", mActivity);
        }
        //初始化Window
        if (mWindow == null && mActivity != null)
        {
            mWindow = mActivity.Call<AndroidJavaObject>("getWindow");
        }

        //初始化视频回调
        GameObject videocallback = new GameObject();
        videocallback.name = "AdVedioCallBack";

        // The names passed here and to the pay class's setHandleName are the GameObjects' names,
        // so both names must stay in step with the objects.
        SetHandleName(videocallback.name);

        // AddComponent runs Awake at once, which sets AdVedioCallBack.Instance and keeps the
        // object across scene loads.
        videocallback.AddComponent<AdVedioCallBack>();

        GameObject callback = new GameObject();
        callback.name = "PayCallback";
        if (mAndroidPayClass != null)
        {
            mAndroidPayClass.CallStatic("setHandleName", callback.name);
        }
        callback.AddComponent<AdPayCallback>();
    }
    private void SetHandleName(String name)
    {
        //设置adsdk回调
        mAndroidAdClass.CallStatic("setHandleName", mActivity, name);
    }

    public void ShowBanner(String position)
    {
    }

    public void CloseBanner()
    {
    }
    /// <summary>
    /// 显示全屏广告
    /// </summary>
    /// <param name="type">1000：在进入新关卡的时候显示
    /// 1001：在失败的时候显示
    /// 0：直接弹出全屏广告
    /// 2000：在界面切换的时候显示
    /// 2002：在打开和返回的时候显示
    /// 2004: 在关闭炫耀界面的时候显示</param>
    public void ShowFullScreenAd(String type)
    {
        // The ad is shown after AdVedioCallBack's normalDelay, with type passed on to
        // AndroidFullAd unchanged.
        AdVedioCallBack.Instance.showDelayFull(type);
    }

    public void AndroidFullAd(String type)
    {
        UnityEngine.Debug.Log("+++ ShowFullScreenAd: " + type);

        mAndroidAdClass.CallStatic("showFullAd", mActivity, type);
    }

    public void ShowVideoAd(String type)
    {
        UnityEngine.Debug.Log("+++ ShowVideoAd: " + type);

        mAndroidAdClass.CallStatic("showVideo", mActivity, type);
    }

    public void MoreGame()
    {
        UnityEngine.Debug.Log("+++ show Fake MoreGames");
    }

    public void ExitGame()
    {
        if (mAndroidAdClass != null)
        {
            UnityEngine.Debug.Log("+++ ExitGame: ");
            mAndroidAdClass.CallStatic("showExitDialog", mActivity, "Are you sure exit game?");
        }
    }

    /// <summary>
    /// 显示遮蔽小广告窗口
    /// </summary>
    public void ShowMaskLogo()
    {

        // isShowMask stops repeated calls from queuing more Show runs until CloseMaskLogo resets
        // it.
        if (!isShowMask)
        {
            isShowMask = true;
            // View work is posted to the Android UI thread through runOnUiThread instead of
            // running on Unity's thread.
            mActivity.Call("runOnUiThread", new AndroidJavaRunnable(ShowMask));
        }
    }

    private void ShowMask()
    {
        if (null == mMaskView)
        {
            mMaskView = new AndroidJavaObject("com.lt.simpleimage.SimpleView", mActivity);
        }

        if (mMaskView != null)
        {
            mMaskView.Call("Show", mWindow);
        }
    }

    private void HideMask()
    {
        // If Hide runs before any Show, a view is created just to receive Hide.
        if (null == mMaskView)
        {
            mMaskView = new AndroidJavaObject("com.lt.simpleimage.SimpleView", mActivity);
        }

        if (mMaskView != null)
        {
            mMaskView.Call("Hide", mWindow);
        }
    }

    /// <summary>
    /// 关闭遮蔽小广告窗口 一般不需用
    /// </summary>
    public void CloseMaskLogo()
    {
        // Only acts after ShowMaskLogo has set the flag, so an unmatched close does nothing.
        if (isShowMask)
        {
            isShowMask = false;
            mActivity.Call("runOnUiThread", new AndroidJavaRunnable(HideMask));
        }
    }
    /// <summary>
    /// 应用内购买
    /// </summary>
    /// <param name="payid">商品id</param>
    public void Pay(int payid)
    {
        if (mAndroidPayClass != null)
        {
            UnityEngine.Debug.Log("+++ pay id: " + payid);
            //调用购买接口
            mAndroidPayClass.CallStatic("doCharge", payid);
        }
    }

    /// <summary>
    /// Same as Pay(int) but also forwards payStr to doCharge.
    /// </summary>
    public void Pay(int payid, String payStr)
    {
        if (mAndroidPayClass != null)
        {
            UnityEngine.Debug.Log("+++ pay id: " + payid);
            //调用购买接口
            mAndroidPayClass.CallStatic("doCharge", payid, payStr);
        }
    }
    public void ShowToast(string s)
    {
        UnityEngine.Debug.Log("+++Show Tosat：" + s);
        mAndroidAdClass.CallStatic("toast", s);
    }

    /// <summary>
    /// 获取伪系统时间.
    /// </summary>
    /// <returns>自1970年1月1日起的秒数</returns>
    public long getFakeServerTime()
    {
        // The epoch DateTime has Kind Unspecified and is subtracted from local DateTime.Now, so
        // the result counts seconds in local wall-clock time.
        DateTime dtStart = new DateTime(1970, 1, 1);//当地时区
        TimeSpan toNow = DateTime.Now - dtStart;
        long timeStamp = toNow.Ticks / TimeSpan.TicksPerSecond;        //到秒
        return timeStamp;
    }

    public void Toast(string msg)
    {
        UnityEngine.Debug.Log("+++ Show Toast:" + msg);
        mAndroidAdClass.CallStatic("showAlertDialog", msg);
    }

    public void ShowVideoRewardDlg(int gold, int cash)
    {
        // This overload doubles both values before display; for gold 50 and cash 3 it shows Gold:
        // 100, Cash: 6.
        string str = string.Format("Congratulations! Get a double rewards, Gold: {0}, Cash: {1}", gold*2, cash * 2);
        Toast(str);
    }

    public void ShowVideoRewardDlg(int gold)
    {
        // This overload shows gold exactly as passed, with no doubling.
        string str = string.Format("Congratulations! Get a double rewards, Gold: {0}", gold);
        Toast(str);
    }

    /// <summary>
    ///imgName需要在assets下的图片名字
    ///postion对应的位置，16是中间，8是上边
    ///x宽 y高
    ///w图片宽  h图片高  w 和 h传0时会显示实际大小
    ///anm 图片是否动态播放
    /// </summary>
    public void ShowVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
    {
        // The icon is shown only while canShowDoubleIcon is true, and ShowCashVideoIcon goes
        // through this same check.
        if(canShowDoubleIcon)
        {
            UnityEngine.Debug.Log("+++ Video Icon Show");
            // CheckInVideoIconArea reads this flag, so the hit test runs only while an icon is
            // shown.
            isShowVideoIcon = true;
            mAndroidAdClass.CallStatic("showVideoIcon", imgName, position, x, y, w, h, animation);
        }
    }

    public void HiddenVideoIcon()
    {
        UnityEngine.Debug.Log("+++ Video Icon Hide");
        isShowVideoIcon = false;
        mAndroidAdClass.CallStatic("hiddenVideoIcon");
    }
    //在中间偏移双倍奖励的icon
    public void ShowVideoIcon()
    {
        // Passing 0 for width and height shows the image at its actual size, per the summary
        // above.
        ShowVideoIcon("doublereward_icon", "14", 0, 0, 0, 0, true);
    }                

    public void ShowCashVideoIcon()
    {
        ShowVideoIcon("cash_icon", "14", 70, -80, 300, 270, true);
    }

    public bool CheckInVideoIconArea()
    {
        if (!isShowVideoIcon)    return false;

        // Only the first touch is checked, and only on its Began frame, so one tap is reported
        // once.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
        {
            float x = Input.GetTouch(0).position.x;
            float y = Input.GetTouch(0).position.y;

            bool flag = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", x, y);
            UnityEngine.Debug.Log("+++ CheckInVideoIconArea : x: "+x + " y: "+y +"flag: "+ flag);
            return flag;
        }
        return false;
    }


    public bool IsCanShowDailyBonus()
    {
        UnityEngine.Debug.Log("+++  Enter IsCanShowDailyBonus,Inteval with Last:" + (getFakeServerTime() / 10000.0f - PlayerPrefs.GetFloat("LastBonusTime", 0.0f))+"seconds");

        // Stored times are seconds divided by 10000, so 8.64 is 86400 seconds, one day. With a
        // saved 170000.0 and now at 1700086401 seconds, the difference is 8.6401, and the bonus is
        // allowed.
        if (getFakeServerTime() / 10000.0f - PlayerPrefs.GetFloat("LastBonusTime", 0.0f) > 8.64f)
        {
            return true;
        }

        return false;
    }
    public int GetDailyBonusDay()
    {
        UnityEngine.Debug.Log("+++  Enter GetDailyBonusDay");
        int Bonusday = PlayerPrefs.GetInt("Bonusday", 0);


        UnityEngine.Debug.Log("+++  Enter GetDailyBonusDay：" + (Bonusday % 5 + 1));

        // The counter cycles through days 1 to 5; a stored count of 7 gives 7 % 5 + 1 = 3.
        return Bonusday % 5 + 1;

    }
    public void SetDailyBonusDayAndTime()
    {
         
        UnityEngine.Debug.Log("+++  Enter SetDailyBonusDayAndTime");

        // The time must be stored in the same seconds/10000 scale that IsCanShowDailyBonus
        // compares against.
        PlayerPrefs.SetFloat("LastBonusTime", getFakeServerTime() / 10000.0f);


        int Bonusday = PlayerPrefs.GetInt("Bonusday", 0); 
        // The counter only grows and is never wrapped here; GetDailyBonusDay maps it into the 1 to
        // 5 range.
        Bonusday += 1;
             
        PlayerPrefs.SetInt("Bonusday", Bonusday); 
    }

}
