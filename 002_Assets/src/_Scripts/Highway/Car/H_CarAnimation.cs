/*
 * Cross-fades named catch and little-shake clips on an Animation component and remembers the last
 * clip, so states can poll whether it is still playing.
 */
using UnityEngine;

public class H_CarAnimation : MonoBehaviour
{
    #region field
    private const float CROSS_FADE_TIME = 0.1f;
    #endregion field

    #region propertyName
    public string catchLeftName;
    public string catchRightName;
    public string leftLittleShakeName;
    public string rightLittleShakeName;
    #endregion propertyName
    #region reference
    public Animation animationHolder;
    public string currentAnim;

    #endregion reference

    #region method
    void Awake()
    {
        currentAnim = null;
    }

    /// <summary>
    /// Clears currentAnim once the clip stops, so later calls return false without querying the
    /// Animation.
    /// </summary>
    public bool isCurrentPlaying()
    {
        if (currentAnim == null)
        {
            return false;
        }
        if (animationHolder.IsPlaying(currentAnim))
        {
            return true;
        }
        currentAnim = null;
        return false;
    }
    #region action
    public void littleShake(bool isLeft)
    {
        if (isLeft)
        {
            currentAnim = leftLittleShakeName;
        }
        else
        {
            currentAnim = rightLittleShakeName;
        }
        // The 0.1 second cross-fade blends out of whatever clip is playing.
        animationHolder.CrossFade(currentAnim, CROSS_FADE_TIME);
    }

    public void zombieCatch(bool isLeft)
    {
        if (isLeft)
        {
            currentAnim = catchLeftName;
        }
        else
        {
            currentAnim = catchRightName;
        }
        animationHolder.CrossFade(currentAnim, CROSS_FADE_TIME);
    }
    #endregion action
    #endregion method
}
