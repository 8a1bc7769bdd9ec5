/*
 * Wraps a GUIText as a widget whose text and color can be set. The color field is reapplied on
 * every animation step, so animating that field tints the text.
 */
using UnityEngine;

public class MyText : UIWidget
{
    public string text
    {
        get
        {
            return base.guiText.text;
        }
        set
        {
            base.guiText.text = value;
        }
    }

    private bool isInitMat;

    public Color color = Color.white;

    public override void onStartAnim()
    {
        base.onStartAnim();
    }

    public override void onEndAnim()
    {
        base.onEndAnim();
    }

    public override void updateAnim()
    {
        this.setColor(this.color);
    }

    public void setColor(Color newColor)
    {
        this.initMat();
        base.guiText.material.color = newColor;
    }

    public void setAlpha(float alpha)
    {
        this.initMat();
        Color currentColor = base.guiText.material.color;
        base.guiText.material.color = new Color(currentColor.r, currentColor.g, currentColor.b, alpha);
    }

    private void initMat()
    {
        if (!this.isInitMat)
        {
            this.isInitMat = true;
            // On the first color change this text gets its own copy of the font material, so
            // tinting does not alter other texts that share that font's material.
            base.guiText.material = new Material(base.guiText.font.material);
        }
    }
}
