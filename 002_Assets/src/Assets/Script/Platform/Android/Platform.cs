/*
 * Supplies the Android answers to the platform hooks the game calls. Most coin, full-screen-ad and
 * feature-view hooks are empty or return fixed values. The daily bonus, video ads and more-games
 * calls go through the Adunion4Unity bridge, and a finished video reaches UIHead through
 * AdVedioCallBack. The limited-time offer keeps one end time in PlayerPrefs and measures it
 * against the bridge's server time. The analytics hooks only write to the Unity log.
 */
using UnityEngine;

public static class Platform {

    private const string LIMITED_TIME_OFFER_END_TIME = "LimitedTimeOfferEndTime";
    /// <summary>
    /// 24 × 3600 = 86400, so the offer lasts one day in the same units as the bridge's server time.
    /// </summary>
    private const int LIMITED_TIME_OFFER_SECONDS = 24 * 3600;

    // coins per store pack
    public static int[] COINS_ADD = new int[] { 5000, 15000, 30000, 60000, 150000 };

    public static bool hasWaitFakeLoadingOver = false;
    public static float lanuchWaitTime = 2.0f;

    public static bool hasShowDailyBonus = false;
    public static bool hasMainMenuShowFullScreen = false;

    // ------------
    //   launch
    // ------------
    public static void disableFakeLoading() {
    }

    public static void disableFeatureScreen() {
    }

    // ------------
    //   coins: no native coin store on this platform
    // ------------
    public static int readCoins() {
        return 0;
    }

    public static bool saveCoins(int coins) {
        return false;
    }

    // ------------
    //   daily bonus
    // ------------
    public static bool canShowDailyBonus() {
        return Adunion4Unity.Instance.IsCanShowDailyBonus();
    }

    public static int getDailyBonusDay() {
        return Adunion4Unity.Instance.GetDailyBonusDay();
    }

    // ------------
    //   full screen ads
    // ------------
    // on this platform the screens ask the bridge for their full screen ads themselves
    // (UIMainMenu "10", results "12", exit dialog "13"); its ads are native views that close themselves
    public static void showFullScreenSmall() {
    }

    public static void hideFullScreenSmall() {
    }

    public static bool isFullScreenSmallShowing() {
        return false;
    }

    // the exit dialog's ad is the bridge's "13", shown by UIExitGameDialog.show
    public static bool willShowFullScreenSamll() {
        return true;
    }

    public static void showFullScreenSmallExit() {
    }

    // ------------
    //   feature view: none on this platform
    // ------------
    public static void showFeatureView() {
    }

    public static void hideFeatureView() {
    }

    // ------------
    //   video ads
    // ------------
    public static void ShowUnityAds() {
        // The callback is registered before the ad is requested, so the bridge's finish
        // notification is routed to onUnityAdsFinish.
        AdVedioCallBack.Instance.SetCallback(onUnityAdsFinish);
        Adunion4Unity.Instance.ShowVideoAd("14");
    }

    /// <summary>
    /// The string from the bridge is ignored, so every finish notification opens the same video
    /// check dialog.
    /// </summary>
    private static void onUnityAdsFinish(string s) {
        UIHead.instance.showVideoCheckDialog();
    }

    public static bool checkAdsCanShow() {
        return true;
    }

    // ------------
    //   limited time offer: 24 h from the first launch
    // ------------
    public static int getRemainLimitedTime() {
        // The bridge's server time is cast to int and treated as seconds, to match
        // LIMITED_TIME_OFFER_SECONDS.
        int now = (int)Adunion4Unity.Instance.getFakeServerTime();
        int endTime = PlayerPrefs.GetInt(LIMITED_TIME_OFFER_END_TIME, 0);
        // 0 is the GetInt default, so it means no end time has been stored yet; the first call
        // stores now + 86400. Example: now = 1000 stores 87400 and returns 86400, and an hour
        // later the call returns 82800. The result is not clamped, so it is zero or negative once
        // the offer has run out.
        if (endTime == 0) {
            endTime = now + LIMITED_TIME_OFFER_SECONDS;
            PlayerPrefs.SetInt(LIMITED_TIME_OFFER_END_TIME, endTime);
        }
        return endTime - now;
    }

    public static void completeCurrentTimeLimitedOffer() {
        // Stores the current time as the end time, so getRemainLimitedTime returns 0 from now on
        // and then goes negative. Because the stored value is non-zero, the offer is not started
        // again.
        PlayerPrefs.SetInt(LIMITED_TIME_OFFER_END_TIME, (int)Adunion4Unity.Instance.getFakeServerTime());
    }

    // ------------
    //   misc
    // ------------
    public static void rating() {
        Debug.Log("rating");
    }

    public static void showMoreGames() {
        // The more-games screen is handled entirely by the bridge.
        Adunion4Unity.Instance.MoreGame();
    }

    // UIExitGameDialog quits the application itself
    public static void quitGame() {
    }

    // ------------
    //   analytics
    // ------------
    public static void flurryEvent_onBuyCar(int type) {
        // The analytics hooks only log here; callers get no other effect.
        Debug.Log("flurryEvent_onBuyCar: " + type);
    }

    public static void flurryEvent_onBuyGun(int type) {
        Debug.Log("flurryEvent_onBuyGun: " + type);
    }

    public static void flurryEvent_onBuyRocket(int type) {
        Debug.Log("flurryEvent_onBuyRocket: " + type);
    }

    public static void flurryEvent_onDailyBonus(int day) {
        Debug.Log("flurryEvent_onDailyBonus: " + day);
    }

    public static void flurryEvent_onEnterGunner(int level) {
        Debug.Log("flurryEvent_onEnterGunner: " + level);
    }

    public static void flurryEvent_onEnterGunnerEndless() {
        Debug.Log("flurryEvent_onEnterGunnerEndless");
    }

    public static void flurryEvent_onExitGunner(int level, bool isWin) {
        Debug.Log("flurryEvent_onExitGunner: " + level + " " + isWin);
    }

    public static void flurryEvent_onEnterHighway(int level) {
        Debug.Log("flurryEvent_onEnterHighway: " + level);
    }

    public static void flurryEvent_onEnterHighwayEndless() {
        Debug.Log("flurryEvent_onEnterHighwayEndless");
    }

    public static void flurryEvent_onExitHighway(int level, bool isWin) {
        Debug.Log("flurryEvent_onExitHighway: " + level + " " + isWin);
    }
}
