/*
 * A placed mine that explodes when any collider enters its trigger, or when shooting drops its
 * healthFlag to zero or below. The blast itself comes from the base class's explosion.
 */
using UnityEngine;
 
public class Landmine : AccessedSceneObject {

    void Start() {
        if (GameController.isPropertyGetFromDataStore) {
            OtherProperty property = OthersPropertyData.getCareerLandmineProperty();
            this.damage = property.damage;
            this.damageRange = property.damageRadius;
            this.health = Mathf.RoundToInt(property.health);
            // The trigger size sets the X and Z scale at half its value, and aimWidth then follows
            // that X scale.
            this.transform.localScale = new Vector3(property.triggerSize * 0.5f, this.transform.localScale.y, property.triggerSize * 0.5f);            
        }
        healthFlag = health;
        aimWidth = transform.localScale.x;
    }

    void OnTriggerEnter(Collider other) {
        // The mine returns to the pool before exploding, so it is spent on first contact.
        MonoInstance<FactoryController>.instance.recycle(type, this.gameObject);
        MonoInstance<FactoryController>.instance.create(ObjectType.PARTICLE_EXPLOSION, this.transform.position);
        explosion();
    }
    
    protected override void onInternalKillOther(CollideObject co) {
        co.dieType = ZombieDieType.LAND_MINE;
    }
    
    public override void onShoot(Vector3 point, float damage) {
        base.onShoot(point, damage);
        if (healthFlag <= 0) {
            explosion();
            MonoInstance<AudioController>.instance.play(AudioType.EXPLODE);
        } else {
            MonoInstance<AudioController>.instance.play(AudioType.SHOOT_OILBOX);
        }
    }
}
