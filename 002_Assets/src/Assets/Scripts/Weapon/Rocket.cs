/*
 * Implements the projectile fired by RocketEmitter. It flies until it is out of range or out of
 * time, growing as it goes. When it hits something, it applies falloff damage and force to every
 * CollideObject within the emitter's damage radius, then goes back to the factory pool.
 */
using UnityEngine;


public class Rocket : Bullet
{

    public RocketEmitter emitter;

    public ParticleSystem particleTrail;

    /// <summary>
    /// The explosion multiplier runs from 1 at the edge of the radius to 1.5 at the centre.
    /// </summary>
    public static Vector2 explodeDamageFactorRange = new Vector2(1 + 0, 1 + 0.5f);

    public static float calcDamageFacotr
        (
        Vector3 explodePos,
        CollideObject ojExploded,
        float property_damageRadius
        )
    {
        // distance / radius is turned into a closeness value from 0 at the edge to 1 at the
        // centre, reshaped by curveExplodeDamage, then mapped onto 1 to 1.5. For example, radius 5
        // and distance 2 give 0.6; if the curve returns c, the factor is 1 + 0.5c.
        float distance = Vector3.Distance(ojExploded.getCenter(), explodePos);

        float distanceFactor = distance / property_damageRadius;

        distanceFactor = Mathf.Clamp01(1 - distanceFactor);

        distanceFactor = MonoInstance<GameStateController>.instance.curveExplodeDamage.Evaluate(distanceFactor);

        return Mathf.Lerp(explodeDamageFactorRange.x, explodeDamageFactorRange.y, distanceFactor);
    }


    public override void onCollision(RaycastHit hitInfo)
    {


        MonoInstance<FactoryController>.instance.create(ObjectType.PARTICLE_EXPLOSION, this.transform.position);


        //爆炸伤害
        Vector3 explodePos = this.transform.position;

        // Damage radius and damage are read from the emitter assigned in RocketEmitter.emit, so
        // that assignment must happen before any collision.
        Collider[] colliders = Physics.OverlapSphere(explodePos, emitter.property_damageRadius);


        for (int i = 0; i < colliders.Length; i++)
        {
            CollideObject ob = colliders[i].GetComponent<CollideObject>();


            if (ob != null)
            {
                // Each object is pushed away from the blast along the line from the blast to its
                // transform, and its damage is scaled by the falloff factor.
                ob.dieType = ZombieDieType.ROCKET;
                //计算产生的伤害 与距离的关系 
                ob.onExplosion(ob.transform.position - explodePos, emitter.property_damage * calcDamageFacotr(explodePos, ob, emitter.property_damageRadius));
            }
        }



        // The shake choice compares the squared distance from the world origin with 20 squared,
        // which avoids a square root.
        if (explodePos.sqrMagnitude < 20 * 20)
        {
            MonoInstance<CameraController>.instance.shakeExplode(false);
        }
        else
        {
            MonoInstance<CameraController>.instance.shakeExplode(true);
        }


        MonoInstance<FactoryController>.instance.recycle(ObjectType.ROCKET, this.gameObject);



        MonoInstance<AudioController>.instance.play(AudioType.EXPLODE);
    }





    void Update()
    {
        timeFlag += Time.deltaTime;


        // Distance travelled is derived from elapsed time and speed, not from actual movement.
        distanceFlag = timeFlag * speed;



        if (distanceFlag > distanceToAlive || timeFlag > timeToAlive)
        {

            MonoInstance<FactoryController>.instance.recycle(ObjectType.ROCKET, this.gameObject);
        }


        // Scale grows linearly from 1x at launch to 2x at 40 units. Lerp clamps, so beyond 40 it
        // stays at 2x.
        this.transform.localScale = originScale * (Mathf.Lerp(1, 2, distanceFlag / 40));

    }


    public override void show()
    {
        base.show();

        particleTrail.Play();
    }

    /// <summary>
    /// Hide stops the trail and deactivates the object directly without calling base.hide.
    /// </summary>
    public override void hide()
    {
        particleTrail.Stop();

        gameObject.active = false;
    }


}
