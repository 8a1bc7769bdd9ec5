// Stands in for android.view.Window (Activity.getWindow()): only passed on to SimpleView.
namespace android.view
{
    public class Window
    {
    }
}
