// Stands in for com.unity3d.player.UnityPlayer (Unity's Android player): the current activity and UnitySendMessage.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static android.app.Activity currentActivity = new android.app.Activity();

        public static void UnitySendMessage(string objectName, string method, string text)
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null)
            {
                Debug.Log("UnitySendMessage: no GameObject " + objectName + " for " + method + "(" + text + ")");
                return;
            }
            // Delivered at once here; the real call queues the message instead.
            go.SendMessage(method, text);
        }
    }
}
