/*
 * Hides a GUITexture while it lies fully outside the 0..1 viewport and shows it again when it
 * comes back, checking every frame. Start picks the texture, defaulting to the one on this object,
 * and records its pixel size as a fraction of the screen or camera. A texture on this object is
 * toggled through its enabled flag. A child texture is hidden by deactivating this whole hierarchy
 * while keeping this object itself active.
 */
using UnityEngine;

public class UIHideOutSide : MonoBehaviour
{
    public Camera renderCamera;

    public GUITexture mainChildTexture;

    private Vector2 relativeWidthHeight;

    private bool isTextureItSelf;

    private void Start()
    {
        if (this.mainChildTexture == null || this.mainChildTexture == base.guiTexture)
        {
            this.mainChildTexture = base.guiTexture;
            this.isTextureItSelf = true;
        }
        if (this.mainChildTexture == null)
        {
            if (GameController.isLogWarning)
            {
                Debug.LogError("add guitexture to " + base.name);
            }
            return;
        }
        if (this.mainChildTexture.pixelInset.width < 0f || this.mainChildTexture.pixelInset.height < 0f)
        {
            if (GameController.isLogWarning)
            {
                Debug.LogWarning(this.mainChildTexture.name + "'s  pixelInset.width or height could't < 0");
            }
        }
        if (this.renderCamera == null)
        {
            // Example: a 200 by 100 inset on an 800 by 400 screen gives 0.25 by 0.25.
            this.relativeWidthHeight = new Vector2(this.mainChildTexture.pixelInset.width / (float)Screen.width, this.mainChildTexture.pixelInset.height / (float)Screen.height);
        }
        else
        {
            this.relativeWidthHeight = new Vector2(this.mainChildTexture.pixelInset.width / this.renderCamera.pixelWidth, this.mainChildTexture.pixelInset.height / this.renderCamera.pixelHeight);
        }
    }

    private void Update()
    {
        if (this.isInScreen())
        {
            if (this.isTextureItSelf)
            {
                if (!this.mainChildTexture.enabled)
                {
                    this.mainChildTexture.enabled = true;
                }
            }
            else
            {
                if (!this.mainChildTexture.gameObject.active)
                {
                    base.gameObject.SetActiveRecursively(true);
                }
            }
        }
        else
        {
            if (this.isTextureItSelf)
            {
                if (this.mainChildTexture.enabled)
                {
                    this.mainChildTexture.enabled = false;
                }
            }
            else
            {
                if (this.mainChildTexture.gameObject.active)
                {
                    base.gameObject.SetActiveRecursively(false);
                    // Reactivating only this object keeps its Update running, so it can show the
                    // children again later.
                    base.gameObject.active = true;
                }
            }
        }
    }

    private bool isInScreen()
    {
        float halfScaleX = this.mainChildTexture.transform.localScale.x * 0.5f;
        float halfScaleY = this.mainChildTexture.transform.localScale.y * 0.5f;
        bool result;
        // The texture is off to the right or top when its position, less half the scale, is past
        // 1; for example, x 1.2 with zero scale counts as hidden.
        if (this.mainChildTexture.transform.position.x - halfScaleX > 1f || this.mainChildTexture.transform.position.y - halfScaleY > 1f)
        {
            result = false;
        }
        else
        {
            // The texture is off to the left or bottom when its position plus the relative size
            // and half the scale is below 0.
            if (this.mainChildTexture.transform.position.x + this.relativeWidthHeight.x + halfScaleX < 0f || this.mainChildTexture.transform.position.y + this.relativeWidthHeight.y + halfScaleY < 0f)
            {
                result = false;
            }
            else
            {
                result = true;
            }
        }
        return result;
    }
}
