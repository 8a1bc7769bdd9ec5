// Stands in for com.off.OffPaySdk2.OffPayApi (the pay SDK): every charge answers unpaid unless a test allowed the next one.
using UnityEngine;
using com.unity3d.player;

namespace com.off.OffPaySdk2
{
    public class OffPayApi
    {
        private static string handleName;
        private static bool isNextChargePaid = false;

        public static void onCreate(android.app.Activity activity)
        {
            Debug.Log("OffPayApi onCreate");
        }

        public static void setHandleName(string name)
        {
            handleName = name;
        }

        public static void doCharge(int payid)
        {
            doCharge(payid, "");
        }

        public static void doCharge(int payid, string payStr)
        {
            string result = isNextChargePaid ? "1" : "0";
            isNextChargePaid = false;
            Debug.Log("OffPayApi doCharge: " + payid + " " + payStr + " -> " + result);
            UnityPlayer.UnitySendMessage(handleName, "handleResult", result + "," + payid + "," + payStr);
        }

        // for tests only: the next doCharge answers paid
        public static void allowNextChargeForTest()
        {
            isNextChargePaid = true;
        }
    }
}
