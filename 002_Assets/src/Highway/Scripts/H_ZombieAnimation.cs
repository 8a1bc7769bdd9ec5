/*
 * Wraps the zombie's Animation component. It cross-fades named clips and remembers the last one
 * requested in currentAnim, so states can poll whether that clip is still playing and how long it
 * lasts. reset clears both the playback and currentAnim.
 */
using UnityEngine;

public class H_ZombieAnimation : MonoBehaviour {

    const float CROSS_FADE_TIME = 0.1f;

    public Animation animationHolder;

    public string currentAnim;
    
    void Start()
    {

    }

    void Update()
    {

    }

    public void reset()
    {
        animationHolder.Stop();
        currentAnim = null;
    }

    /// <summary>
    /// Clears currentAnim once the clip stops, so later calls return false at once and
    /// getCurrentLength returns -1.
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
        else
        {
            currentAnim = null;
            return false;
        }
    }

    /// <summary>
    /// Playback time in seconds adjusted for speed: a 2 s clip at speed 0.5 lasts 4 s. Returns -1
    /// when no clip is tracked.
    /// </summary>
    public float getCurrentLength()
    {
        if (currentAnim == null)
        {
            return -1;
        }
        AnimationState state = animationHolder[currentAnim];

        return state.length / state.speed;
    }

    public void standIdle()
    {
        currentAnim = ZombieAnimationNames.H_STAND_IDLE;
        animationHolder.CrossFade(ZombieAnimationNames.H_STAND_IDLE, CROSS_FADE_TIME);

        // Set after the cross-fade starts, slowing the idle to 0.3 of normal speed.
        animationHolder[currentAnim].speed = 0.3f;
    }

    public void jump()
    {
        currentAnim = ZombieAnimationNames.H_JUMP;
        animationHolder.CrossFade(currentAnim, CROSS_FADE_TIME);
    }

    public void catchCar()
    {
        currentAnim = ZombieAnimationNames.H_CATCH;
        animationHolder.CrossFade(currentAnim, CROSS_FADE_TIME);
    }

    public void catchIdle()
    {
        currentAnim = ZombieAnimationNames.H_CATCH_IDLE;
        animationHolder.CrossFade(currentAnim, CROSS_FADE_TIME);
        // A random start point, so zombies entering catch idle together don't move in step.
        animationHolder[currentAnim].normalizedTime = Random.Range(0, 1f);
    }

    public void getBullet()
    {
        currentAnim = ZombieAnimationNames.GET_BULLET;
        animationHolder.CrossFade(currentAnim, CROSS_FADE_TIME);
    }

    public void shootDie()
    {
        currentAnim = ZombieAnimationNames.H_SHOOT_DIE;
        animationHolder.CrossFade(currentAnim, CROSS_FADE_TIME);
    }
    public void throwDie()
    {
        currentAnim = ZombieAnimationNames.H_SHOOT_DIE;
        animationHolder.CrossFade(currentAnim, CROSS_FADE_TIME);
    }

    public void shake()
    {
        currentAnim = ZombieAnimationNames.H_SHAKE;
        animationHolder.CrossFade(currentAnim, CROSS_FADE_TIME);
    }
    public void rub(bool isLeft)
    {
        if (isLeft)
        {
            currentAnim = ZombieAnimationNames.H_RUB_LEFT;
        }
        else
        {
            currentAnim = ZombieAnimationNames.H_RUB_RIGHT;
        }

        // Half speed is set on the clip state before the fade begins.
        animationHolder[currentAnim].speed = 0.5f;

        animationHolder.CrossFade(currentAnim, CROSS_FADE_TIME);
    }

    public void rubDie(bool isLeft)
    {
        if (isLeft)
        {
            currentAnim = ZombieAnimationNames.H_RUB_DIE_LEFT;
        }
        else
        {
            currentAnim = ZombieAnimationNames.H_RUB_DIE_RIGHT;
        }
        animationHolder.CrossFade(currentAnim, CROSS_FADE_TIME);
    }

    public void collsionCar()
    {
        currentAnim = ZombieAnimationNames.H_COLLISON_CAR;
        // Plays without a cross-fade, starting halfway through the clip at half speed.
        animationHolder.Play(currentAnim);

        animationHolder[currentAnim].normalizedTime = 0.5f;
        animationHolder[currentAnim].speed = 0.5f;
    }
}
