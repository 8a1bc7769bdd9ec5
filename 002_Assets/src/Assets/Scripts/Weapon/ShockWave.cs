/*
 * Drives the shock wave effect: one main ring and several trailing rings expand from shockRange.x
 * to shockRange.y. Zombies in range take damage at the moment the wave front reaches them. Setting
 * clickToShock starts a wave on the next Update, which resets the ring scales, snapshots the
 * targets with their arrival delays, and then grows the rings each frame until the end radius is
 * reached.
 */
using UnityEngine;
using System.Collections.Generic;


public class ShockWave : MonoBehaviour
{


    public ShockWaveEmitter emitter;

    /// <summary>
    /// x is the starting radius and y the end radius in metres; init replaces y with the emitter's
    /// damage radius.
    /// </summary>
    public Vector2 shockRange;//冲击的范围


    public float shockSpeed;//冲击的速率

    //必要条件


    public bool clickToShock;
    public bool isShocking;




    public Transform[] otherWaves;//波纹碰撞的区域




    float timeFlag;


    /// <summary>
    /// Converts metres to ring scale, so a 15 metre radius is scale 3.
    /// </summary>
    float factorMeterToScale = 0.2f;//2/10


    List<Zombie> zombiesToHit = new List<Zombie>();

    List<float> timeDelayList = new List<float>();




    // Use this for initialization
    void Start()
    {
        renderer.enabled = false;
    }



    public void init()
    {
        shockRange = new Vector2(shockRange.x, emitter.property_damageRadius);
    }


    // Update is called once per frame
    void Update()
    {


        if (clickToShock)
        {

            // clickToShock is a one-frame trigger, cleared at once so a wave starts only once per
            // request.
            clickToShock = false;

            isShocking = true;


            renderer.enabled = true;


            transform.localScale = new Vector3(shockRange.x * factorMeterToScale, 1, shockRange.x * factorMeterToScale);


            for (int i = 0; i < otherWaves.Length; i++)
            {
                otherWaves[i].localScale = new Vector3(shockRange.x * factorMeterToScale, 1, shockRange.x * factorMeterToScale);
            }



            renderer.sharedMaterial.color = Color.white;


            setToHitZombies();

            timeFlag = 0;

        }



        if (isShocking)
        {

            updateHitZombie();



            if (transform.localScale.x < shockRange.y * factorMeterToScale)
            {

                // The ring radius grows at shockSpeed metres per second, matching the hit delays
                // computed in setToHitZombies.
                transform.localScale += Vector3.one * shockSpeed * factorMeterToScale * Time.deltaTime;

                timeFlag += Time.deltaTime;


                //stepWave
                for (int i = 0; i < otherWaves.Length; i++)
                {

                    // Trailing ring i starts growing 0.3 × (i + 1) seconds after the main ring.
                    if (timeFlag > (0.3f * (i + 1)))
                    {
                        otherWaves[i].localScale += Vector3.one * shockSpeed * factorMeterToScale * Time.deltaTime;
                    }



                }



                // Fading starts in the last half second of travel. For example, with end radius 15
                // and speed 10, it starts at 10 metres and alpha drops by 2 per second.
                if (transform.localScale.x > ((shockRange.y - shockSpeed * 0.5f) * factorMeterToScale))
                {
                    renderer.sharedMaterial.color = new Color(renderer.sharedMaterial.color.r, renderer.sharedMaterial.color.g, renderer.sharedMaterial.color.b, renderer.sharedMaterial.color.a - 2 * Time.deltaTime);
                }



            }
            else
            {

                renderer.enabled = false;

                isShocking = false;
            }


        }



    }



    public void setToHitZombies()
    {
        zombiesToHit.Clear();
        timeDelayList.Clear();



        Zombie[] zombies = MonoInstance<ZombieListGetter>.instance.getRangeZombies(shockRange.y);



        foreach (Zombie zombie in zombies)
        {
            float distance = zombie.getPos().magnitude;

            // The delay is the time the front needs to travel from the start radius to the
            // zombie's distance from the origin. For example, at 12 metres, start 2 and speed 10,
            // the delay is 1 second; zombies inside the start radius get a negative delay and are
            // hit on the next update.
            float timeDelay = (distance - shockRange.x) / shockSpeed;


            zombiesToHit.Add(zombie);
            timeDelayList.Add(timeDelay);
        }




    }


    //使用timeDelay 的方式，有一个一点迟滞感的效果
    public void updateHitZombie()
    {
        // The loop runs backwards so that RemoveAt does not skip entries; the two lists stay
        // index-aligned.
        for (int i = zombiesToHit.Count - 1; i >= 0; i--)
        {
            timeDelayList[i] -= Time.deltaTime;

            if (timeDelayList[i] < 0)
            {
                zombiesToHit[i].onShockWaveHit(emitter.property_damage,emitter.property_controlTime);

                timeDelayList.RemoveAt(i);
                zombiesToHit.RemoveAt(i);
            }

        }


    }




}
