/*
 * Returns the object to the factory pool by objectType once it scrolls past bottom.
 */
using UnityEngine;

public class H_ParticleObject : H_MovableObject {
    public ObjectType objectType;

    public override void onMoveOver() {
        MonoInstance<FactoryController>.instance.recycle(objectType, gameObject);
    }
}
