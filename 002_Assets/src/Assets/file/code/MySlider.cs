/*
 * Turns a draggable handle button and a progress image into a horizontal slider with a value from
 * 0 to 1. Pressing the handle starts a slide. Each frame, Update reads the first touch on Android,
 * or the mouse elsewhere, turns the horizontal movement into a progress change, then moves the
 * handle and widens the bar through refreshView. postInit must run before any sliding, because it
 * fixes the track start and width that every progress change is measured against. Listeners get
 * the current progress when a slide starts, on each update and when it ends.
 */
using UnityEngine;

public class MySlider : UIWidget
{
    public delegate void SliderEvent(MySlider slider, float factor);

    public MySlider.SliderEvent onSlideStart;

    public MySlider.SliderEvent onSlideUpdate;

    public MySlider.SliderEvent onSlideEnd;

    public MyButton btHolder;

    public MyImage imgProgress;

    public float currentProgress;

    public bool isSliding;

    /// <summary>
    /// Track start in normalized screen units, taken from the bar's left edge and vertical middle;
    /// the handle sits here at progress 0.
    /// </summary>
    public Vector2 startSlidePos;

    /// <summary>
    /// Track length in the same normalized units; for example, a 200 px wide bar with an
    /// inverseWidth of 1/800 gives 0.25.
    /// </summary>
    public float maxSlideWidth;

    public Vector3 preMousePos;

    private void Start()
    {
        this.btHolder.registerButtonDownEvent(new MyButton.ButtonEvent(this.onButtonDown));
    }

    public override void postInit()
    {
        this.startSlidePos = this.imgProgress.transform.position;
        Rect pixelInset = this.imgProgress.guiTexture.pixelInset;
        this.startSlidePos += new Vector2(pixelInset.x * MyScreen.inverseWidth, pixelInset.height * 0.5f * MyScreen.inverseHeight + pixelInset.y * MyScreen.inverseHeight);
        this.maxSlideWidth = pixelInset.width * MyScreen.inverseWidth;
    }

    private void Update()
    {
        base.Update();
        if (this.isSliding)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);
                    // A touch that ends or is canceled finishes the slide, and so does having no
                    // touch at all, so isSliding does not stay set after the finger is lifted.
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        this.onInternalEndSlide();
                    }
                    else
                    {
                        if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                        {
                            this.onInternalUpdateSlide(touch.deltaPosition.x * MyScreen.inverseWidth);
                        }
                    }
                }
                else
                {
                    this.onInternalEndSlide();
                }
            }
            else
            {
                if (Input.GetMouseButton(0))
                {
                    this.onInternalUpdateSlide((Input.mousePosition - this.preMousePos).x * MyScreen.inverseWidth);
                    this.preMousePos = Input.mousePosition;
                }
                // On the release frame GetMouseButton is already false, so no movement is applied
                // before the slide ends.
                if (Input.GetMouseButtonUp(0))
                {
                    this.onInternalEndSlide();
                }
            }
        }
    }

    public void setProgress(float factor)
    {
        this.currentProgress = Mathf.Clamp01(factor);
        this.refreshView();
    }

    private void refreshView()
    {
        // The handle moves linearly: progress 0.5 on a 0.25 wide track puts it 0.125 to the right
        // of the start, and the bar width is multiplied by Screen.width to get back to pixels.
        Vector2 slidePos = this.startSlidePos + new Vector2(this.currentProgress * this.maxSlideWidth, 0f);
        this.btHolder.transform.position = new Vector3(slidePos.x, slidePos.y, this.btHolder.transform.position.z);
        this.imgProgress.guiTexture.pixelInset = new Rect(this.imgProgress.guiTexture.pixelInset.x, this.imgProgress.guiTexture.pixelInset.y, this.maxSlideWidth * this.currentProgress * (float)Screen.width, this.imgProgress.guiTexture.pixelInset.height);
    }

    private void onButtonDown(MyButton bt)
    {
        if (bt == this.btHolder)
        {
            this.onInternalStartSlide();
        }
    }

    private void onInternalStartSlide()
    {
        this.isSliding = true;
        this.btHolder.isIgnoreInput = true;
        if (this.onSlideStart != null)
        {
            this.onSlideStart(this, this.currentProgress);
        }
        // Seeds the previous position so the first mouse delta is measured from the press point
        // and not from a stale position.
        this.preMousePos = Input.mousePosition;
    }

    private void onInternalUpdateSlide(float deltaPos)
    {
        // The delta is scaled by track length: dragging 0.05 on a 0.25 track adds 0.2, and
        // clamping then keeps the result within 0..1.
        this.currentProgress += deltaPos / this.maxSlideWidth;
        this.currentProgress = Mathf.Clamp01(this.currentProgress);
        this.refreshView();
        if (this.onSlideUpdate != null)
        {
            this.onSlideUpdate(this, this.currentProgress);
        }
    }

    private void onInternalEndSlide()
    {
        this.isSliding = false;
        this.btHolder.resetState();
        this.btHolder.setState(ButtonState.Normal);
        if (this.onSlideEnd != null)
        {
            this.onSlideEnd(this, this.currentProgress);
        }
    }
}
