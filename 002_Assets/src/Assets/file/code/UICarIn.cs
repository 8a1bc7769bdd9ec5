/*
 * Ties the base screen logic to a UICarInGetter content object and keeps a static reference to the
 * live instance. The content is built by instantiating the prefab named after this object, under
 * this object's own transform.
 */
using UnityEngine;

public class UICarIn : UIBase
{
    public UICarInGetter uiGetter;

    public static UICarIn instance;

    public void Awake()
    {
        // A second instance only logs a warning, and the first one stays as instance.
        if (UICarIn.instance != null && UICarIn.instance != this)
        {
            Debug.LogWarning(UICarIn.instance.name + " instance should be singleton!");
            return;
        }
        UICarIn.instance = this;
    }

    public void OnDestroy()
    {
        if (UICarIn.instance == this)
        {
            UICarIn.instance = null;
        }
    }

    protected override void onInternalUIInit()
    {
        base.onInternalUIInit();
    }

    protected override MonoBehaviour internalGetUIGetter()
    {
        return this.uiGetter;
    }

    protected override void internalSetUIGetterNull()
    {
        this.uiGetter = null;
    }

    protected override void internalCreateUI()
    {
        GameObject uiObject = this.creator.createUI(base.transform, this.prefabName);
        if (uiObject != null)
        {
            this.uiGetter = uiObject.GetComponent<UICarInGetter>();
        }
    }
}
