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
        UIWidget[] array = this.allWidgets;
        for (int i = 0; i < array.Length; i++)
        {
            UIWidget uIWidget = array[i];
            uIWidget.onStartAnim();
        }
    }

    public void onEndAnim()
    {
        UIWidget[] array = this.allWidgets;
        for (int i = 0; i < array.Length; i++)
        {
            UIWidget uIWidget = array[i];
            uIWidget.onEndAnim();
        }
    }
}
