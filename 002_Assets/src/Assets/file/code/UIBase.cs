/*
 * Base for a UI screen whose visual content lives in a separately created root object, which
 * subclasses return from internalGetUIGetter and build in internalCreateUI. The content is built
 * in Start when isLoadAtStart is set, or else on first show. It is initialized once per build:
 * widgets are collected from the children, each gets init and a depth offset, then each gets
 * postInit, and then the buttons are wired to the forwarding handlers. show activates the content
 * and runs its show animations, and hide runs its hide animations; UISwitcher is told when they
 * finish, or at once when there are none. hideImp either deactivates the content or destroys it,
 * and after a destroy the next show rebuilds and reinitializes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBase : MonoBehaviour
{
    public delegate void OnUIInitMethod(UIBase ui);

    public CommonUISwitchAnimType defaultSwitchType;

    /// <summary>
    /// When this is set and no content exists yet, Start builds the content and leaves it inactive,
    /// so the first show only has to activate it.
    /// </summary>
    public bool isLoadAtStart = true;

    public bool isAddToUIStack = true;

    /// <summary>
    /// When set, hideImp destroys the content instead of deactivating it.
    /// </summary>
    public bool willDestroy;

    public bool isClearUIStack;

    public UIWidget[] allWidgets;

    public MyButton[] allButtons;

    public bool isDialog;

    /// <summary>
    /// Guards onInternalUIInit so it runs once per built content; it is cleared when the content is
    /// destroyed.
    /// </summary>
    protected bool hasInit;

    public UIBase.OnUIInitMethod onUIInit;

    public UIShowHideAnimBase[] showHideAnimList;

    /// <summary>
    /// Added to each widget's z during initialization to layer this screen against other screens.
    /// </summary>
    public int uiDepth;

    protected MyButton.ButtonEvent onExternalButtonClick;

    protected MyButton.ButtonEvent onExternalButtonDown;

    protected MyButton.ButtonEvent onExternalButtonUp;

    protected UICreator creator = new UICreator();

    protected string prefabName
    {
        get
        {
            return this.internalGetPrefabeName();
        }
    }

    protected void Start()
    {
        // Update stays off until enableUpdate is called; Start itself still runs.
        this.disableUpdate();
        if (this.internalGetUIGetter() != null)
        {
            if (!this.hasInit)
            {
                this.onInternalUIInit();
                this.hasInit = true;
            }
        }
        else
        {
            if (this.isLoadAtStart)
            {
                this.internalCreateUI();
                if (this.internalGetUIGetter() == null)
                {
                    if (GameController.isLogWarning)
                    {
                        Debug.LogWarning("fail to create " + this.prefabName);
                    }
                    return;
                }
                // Built content starts hidden, and show turns it on.
                this.internalGetUIGetter().gameObject.SetActiveRecursively(false);
                if (!this.hasInit)
                {
                    this.onInternalUIInit();
                    this.hasInit = true;
                }
            }
        }
    }

    public virtual void show()
    {
        if (GameController.isLog)
        {
            Debug.Log(base.name + " show");
        }
        this.showImp();
        // With no animations the switcher is notified at once; otherwise the last animation to
        // finish notifies it.
        if (!startShowAnim())
        {
            UISwitcher.instance.onShowOver(this);
        }
    }

    public virtual void hide()
    {
        if (GameController.isLog)
        {
            Debug.Log(base.name + " hide");
        }
        for (int i = 0; i < this.allWidgets.Length; i++)
        {
            UIWidget widget = this.allWidgets[i];
            widget.onHide();
        }
        if (!this.startHideAnim())
        {
            UISwitcher.instance.onHideOver(this);
        }
    }

    /// <summary>
    /// Sets a flag separate from isIgnoreInput, so this pair and ignoreInput/acceptInput can be set
    /// and cleared independently.
    /// </summary>
    public void extraIgnoreInput()
    {
        if (this.allWidgets != null)
        {
            UIWidget[] widgets = this.allWidgets;
            for (int i = 0; i < widgets.Length; i++)
            {
                UIWidget widget = widgets[i];
                widget.isExtraIgnoreInput = true;
            }
        }
    }

    public void extraAcceptInput()
    {
        if (this.allWidgets != null)
        {
            UIWidget[] widgets = this.allWidgets;
            for (int i = 0; i < widgets.Length; i++)
            {
                UIWidget widget = widgets[i];
                widget.isExtraIgnoreInput = false;
            }
        }
    }

    public void ignoreInput()
    {
        if (this.allWidgets != null)
        {
            UIWidget[] widgets = this.allWidgets;
            for (int i = 0; i < widgets.Length; i++)
            {
                UIWidget widget = widgets[i];
                widget.isIgnoreInput = true;
            }
        }
        else
        {
            if (GameController.isLogWarning)
            {
                Debug.LogWarning("allWidgets is null");
            }
        }
    }

    public void acceptInput()
    {
        if (this.allWidgets != null)
        {
            UIWidget[] widgets = this.allWidgets;
            for (int i = 0; i < widgets.Length; i++)
            {
                UIWidget widget = widgets[i];
                widget.isIgnoreInput = false;
            }
        }
    }

    public virtual void disableUpdate()
    {
        base.enabled = false;
    }

    public virtual void enableUpdate()
    {
        base.enabled = true;
    }

    protected virtual void onInternalUIInit()
    {
        // Collects widgets from all children, including inactive ones, which covers the content
        // object when it is parented under this one.
        this.genAllWidgets();
        UIWidget[] widgets = this.allWidgets;
        for (int i = 0; i < widgets.Length; i++)
        {
            UIWidget widget = widgets[i];
            widget.init();
            Transform widgetTransform = widget.transform;
            widgetTransform.position = new Vector3(widgetTransform.position.x, widgetTransform.position.y, widgetTransform.position.z + this.uiDepth);
        }
        // postInit runs in a second pass so that every widget already has its init and depth
        // offset; MySlider, for example, reads its image position here.
        for (int j = 0; j < widgets.Length; j++)
        {
            UIWidget widget = widgets[j];
            widget.postInit();
        }
        // The callback runs after the widgets are initialized but before the buttons are wired.
        if (this.onUIInit != null)
        {
            this.onUIInit(this);
        }
        if (this.allButtons != null)
        {
            MyButton[] buttons = this.allButtons;
            for (int k = 0; k < buttons.Length; k++)
            {
                MyButton bt = buttons[k];
                this.registerButtonEvent(bt);
            }
        }
        // An empty list, or one whose first entry is null, falls back to the animation components
        // on the content root.
        if (this.showHideAnimList == null || this.showHideAnimList.Length == 0 || this.showHideAnimList[0] == null)
        {
            this.showHideAnimList = this.internalGetUIGetter().GetComponents<UIShowHideAnimBase>();
        }
    }

    public void setUIDepth(int depth)
    {
        this.uiDepth = depth;
        if (this.allWidgets == null)
        {
            return;
        }
        UIWidget[] widgets = this.allWidgets;
        for (int i = 0; i < widgets.Length; i++)
        {
            UIWidget widget = widgets[i];
            Transform widgetTransform = widget.transform;
            // The depth is added to each widget's current z, so this offset adds to the one
            // applied during initialization.
            widgetTransform.position = new Vector3(widgetTransform.position.x, widgetTransform.position.y, widgetTransform.position.z + this.uiDepth);
        }
    }

    protected virtual MonoBehaviour internalGetUIGetter()
    {
        return null;
    }

    protected virtual void internalSetUIGetterNull()
    {
    }

    /// <summary>
    /// For an object named UICarIn this gives UI/UICarInGetter, which is a path under a Resources
    /// folder.
    /// </summary>
    protected virtual string internalGetPrefabeName()
    {
        return "UI/" + base.name + "Getter";
    }

    protected virtual void internalCreateUI()
    {
    }

    protected virtual void genAllWidgets()
    {
        this.allWidgets = base.GetComponentsInChildren<UIWidget>(true);
        List<MyButton> buttonList = new List<MyButton>();
        UIWidget[] widgets = this.allWidgets;
        for (int i = 0; i < widgets.Length; i++)
        {
            UIWidget widget = widgets[i];
            MyButton myButton = widget as MyButton;
            if (myButton != null)
            {
                buttonList.Add(myButton);
            }
        }
        this.allButtons = buttonList.ToArray();
    }

    public virtual void showImp()
    {
        if (this.internalGetUIGetter() == null)
        {
            // Content is created here on demand when Start did not build it; the load time is
            // logged when logging is on.
            float startTime = Time.realtimeSinceStartup;
            if (GameController.isLog)
            {
                Debug.Log("#" + base.name + " load# start time:" + Time.realtimeSinceStartup);
            }
            this.internalCreateUI();
            if (GameController.isLog)
            {
                Debug.Log(string.Concat(new object[]
                {
                    "#",
                    base.name,
                    " load# end time:",
                    Time.realtimeSinceStartup,
                    " | load time:",
                    Time.realtimeSinceStartup - startTime
                }));
            }
            if (this.internalGetUIGetter() == null)
            {
                if (GameController.isLogWarning)
                {
                    Debug.LogWarning("fail to create " + base.ToString() + "getter");
                }
                return;
            }
        }
        if (!this.hasInit)
        {
            this.hasInit = true;
            this.onInternalUIInit();
        }
        this.internalGetUIGetter().gameObject.SetActiveRecursively(true);
    }

    public virtual void hideImp()
    {
        if (this.willDestroy)
        {
            // The subclass reference is cleared before the destroy, and resetting hasInit makes
            // the next show rebuild and reinitialize the content.
            this.internalSetUIGetterNull();
            this.creator.desdroyUI();
            this.hasInit = false;
        }
        else
        {
            this.internalGetUIGetter().gameObject.SetActiveRecursively(false);
        }
    }

    protected virtual void onShowOver()
    {
        UISwitcher.instance.onShowOver(this);
    }

    protected virtual void onHideOver()
    {
        UISwitcher.instance.onHideOver(this);
    }

    protected bool startShowAnim()
    {
        bool result = false;
        if (this.showHideAnimList != null)
        {
            UIShowHideAnimBase[] anims = this.showHideAnimList;
            for (int i = 0; i < anims.Length; i++)
            {
                UIShowHideAnimBase anim = anims[i];
                // Each animation's finish callback is replaced with this screen's handler; the
                // result is true when at least one animation was started.
                anim.onShowAnimOver = new UIShowHideAnimBase.ShowHideAnimEvent(this.onOneAnimShowOver);
                anim.startShow();
                result = true;
            }
        }
        return result;
    }

    protected bool startHideAnim()
    {
        bool result = false;
        if (this.showHideAnimList != null)
        {
            UIShowHideAnimBase[] anims = this.showHideAnimList;
            for (int i = 0; i < anims.Length; i++)
            {
                UIShowHideAnimBase anim = anims[i];
                anim.onHideAnimOver = new UIShowHideAnimBase.ShowHideAnimEvent(this.onOneAnimHideOver);
                anim.startHide();
                result = true;
            }
        }
        return result;
    }

    private void onOneAnimShowOver(UIShowHideAnimBase showHideAnim)
    {
        // Only the last animation to finish passes this check, so onShowOver fires once, after all
        // show animations are done.
        UIShowHideAnimBase[] anims = this.showHideAnimList;
        for (int i = 0; i < anims.Length; i++)
        {
            UIShowHideAnimBase anim = anims[i];
            if (anim.isAnimating())
            {
                return;
            }
        }
        this.onShowOver();
    }

    private void onOneAnimHideOver(UIShowHideAnimBase showHideAnim)
    {
        UIShowHideAnimBase[] anims = this.showHideAnimList;
        for (int i = 0; i < anims.Length; i++)
        {
            UIShowHideAnimBase anim = anims[i];
            if (anim.isAnimating())
            {
                return;
            }
        }
        this.onHideOver();
    }

    /// <summary>
    /// The button handlers only forward to the handlers set by registerExternalButtonEvent;
    /// subclasses can override them to react first.
    /// </summary>
    public virtual void onButtonDown(MyButton bt)
    {
        if (this.onExternalButtonDown != null)
        {
            this.onExternalButtonDown(bt);
        }
    }

    public virtual void onButtonUp(MyButton bt)
    {
        if (this.onExternalButtonUp != null)
        {
            this.onExternalButtonUp(bt);
        }
    }

    public virtual void onButtonClick(MyButton bt)
    {
        if (this.onExternalButtonClick != null)
        {
            this.onExternalButtonClick(bt);
        }
    }

    protected virtual void registerButtonEvent(MyButton bt)
    {
        bt.registerButtonDownEvent(new MyButton.ButtonEvent(this.onButtonDown));
        bt.registerButtonUpEvent(new MyButton.ButtonEvent(this.onButtonUp));
        bt.registerButtonClickEvent(new MyButton.ButtonEvent(this.onButtonClick));
    }

    public void registerExternalButtonEvent(MyButton.ButtonEvent onClick, MyButton.ButtonEvent onDown, MyButton.ButtonEvent onUp)
    {
        // Replaces any earlier handlers rather than adding to them; passing null clears that
        // handler.
        this.onExternalButtonClick = onClick;
        this.onExternalButtonDown = onDown;
        this.onExternalButtonUp = onUp;
    }
}
