// Stands in for com.lt.simpleimage.SimpleView (the SDK's small mask logo view over the activity's window).
namespace com.lt.simpleimage
{
    public class SimpleView
    {
        public android.view.Window shownOn;

        public SimpleView(android.app.Activity activity)
        {
        }

        public void Show(android.view.Window window)
        {
            shownOn = window;
        }

        public void Hide(android.view.Window window)
        {
            shownOn = null;
        }
    }
}
