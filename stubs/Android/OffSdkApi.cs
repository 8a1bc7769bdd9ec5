// Stands in for com.offsdk.OffSdkApi (the ad SDK): full screen ads are logged, a video counts as watched, one video icon.
using System.Collections.Generic;
using UnityEngine;
using com.unity3d.player;

namespace com.offsdk
{
    public class OffSdkApi
    {
        // the icon image's own size, used when w or h is 0
        private const int ICON_SIZE = 200;

        public static List<string> shownFullAds = new List<string>();

        private static string handleName;
        private static bool isIconShown = false;
        private static float iconLeft, iconTop, iconWidth, iconHeight;

        public static void init(android.app.Activity activity)
        {
            Debug.Log("OffSdkApi init");
        }

        public static void setHandleName(android.app.Activity activity, string name)
        {
            handleName = name;
        }

        public static void showFullAd(android.app.Activity activity, string code)
        {
            Debug.Log("OffSdkApi showFullAd: " + code);
            shownFullAds.Add(code);
        }

        public static void showVideo(android.app.Activity activity, string code)
        {
            Debug.Log("OffSdkApi showVideo: " + code);
            UnityPlayer.UnitySendMessage(handleName, "handleResult", "1");
        }

        // The icon is w x h pixels (ICON_SIZE for 0, its actual size) centred on the screen centre moved by (x, y) in
        // Android view pixels (y down); position "14", the only one used, is read as that centred placement.
        // checkVideoIconClick gets Unity screen coordinates (y up) and turns them into view pixels.
        public static void showVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
        {
            iconWidth = w == 0 ? ICON_SIZE : w;
            iconHeight = h == 0 ? ICON_SIZE : h;
            iconLeft = Screen.width / 2f + x - iconWidth / 2;
            iconTop = Screen.height / 2f + y - iconHeight / 2;
            isIconShown = true;
            Debug.Log("OffSdkApi showVideoIcon: " + imgName + " at " + iconLeft + "," + iconTop + " size " + iconWidth + "x" + iconHeight);
        }

        public static void hiddenVideoIcon()
        {
            isIconShown = false;
        }

        public static bool checkVideoIconClick(float x, float y)
        {
            float top = Screen.height - y;
            return isIconShown && x >= iconLeft && x < iconLeft + iconWidth && top >= iconTop && top < iconTop + iconHeight;
        }

        public static void toast(string text)
        {
            Debug.Log("OffSdkApi toast: " + text);
        }

        public static void showAlertDialog(string text)
        {
            Debug.Log("OffSdkApi showAlertDialog: " + text);
        }

        public static void showExitDialog(android.app.Activity activity, string text)
        {
            Debug.Log("OffSdkApi showExitDialog: " + text);
        }
    }
}
