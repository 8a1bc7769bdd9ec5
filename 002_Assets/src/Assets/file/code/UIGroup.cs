/*
 * Forwards animation start and end to every widget below it, including inactive ones. The list is
 * gathered once in Awake, so widgets added later are not included.
 */
using UnityEngine;

public class UIGroup : MonoBehaviour
{
    public UIWidget[] allWidgets;

    private void Awake()
    {
        this.allWidgets = base.GetComponentsInChildren<UIWidget>(true);
    }

    public void onStartAnim()
    {
        UIWidget[] widgets = this.allWidgets;
        for (int i = 0; i < widgets.Length; i++)
        {
            UIWidget widget = widgets[i];
            widget.onStartAnim();
        }
    }

    public void onEndAnim()
    {
        UIWidget[] widgets = this.allWidgets;
        for (int i = 0; i < widgets.Length; i++)
        {
            UIWidget widget = widgets[i];
            widget.onEndAnim();
        }
    }
}
