// Stands in for android.app.Activity (UnityPlayer.currentActivity): its window and its UI thread.
using UnityEngine;

namespace android.app
{
    public class Activity
    {
        private android.view.Window window = new android.view.Window();

        public android.view.Window getWindow()
        {
            return window;
        }

        // there is one thread here: the runnable runs at once
        public void runOnUiThread(AndroidJavaRunnable action)
        {
            action();
        }
    }
}
