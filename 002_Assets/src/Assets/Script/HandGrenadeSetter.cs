/*
 * Lets the player drag from a button to aim a hand grenade and release to detonate it at the
 * marker. While dragging, Update moves the target marker to where the camera ray through the drag
 * point meets the scene. On release the grenade explodes at the marker and one grenade is spent,
 * taken from GameData.handGrenades before the session's handGrenadesAdd. With none available, the
 * item store dialog opens instead.
 */
using UnityEngine;
 
public class HandGrenadeSetter : MonoBehaviour
{
    public MyButton btHolder;
    
    public bool hasDragButton = false;
    public Transform target;
    
    
    public float damageRange = 5f;
    
    public float damage = 5f;
    
    
    void Start() {
        if (GameController.isPropertyGetFromDataStore) {
            OtherProperty property = OthersPropertyData.getCareerHandGrenadeProperty();
            this.damage = property.damage;
            this.damageRange = property.damageRadius;
        }
        
        btHolder.registerButtonDragStartEvent(onBtDragStart);
        btHolder.registerButtonDragEndEvent(onBtDragEnd);
        btHolder.registerButtonDragCancelEvent(onBtDragCancel);
        btHolder.registerButtonClickEvent(onBtClick);
    }
 
    void Update() {
        if (hasDragButton) {
            updateTarget(btHolder.dragPos);
        }
    }

    /// <summary>
    /// The available count is the stored grenades plus the session's additions; below 1, the store
    /// opens.
    /// </summary>
    public void onBtClick(MyButton bt) {
        // show item dialog
        if (GameData.handGrenades + MonoInstance<GameStateController>.instance.handGrenadesAdd < 1) {
            UIItemStoreDialog.instance.showItemDialog(ItemType.HAND_GRENADE);
            this.hasDragButton = false;
        }
    }

    public void onBtDragStart(MyButton bt) {
        if (GameData.handGrenades + MonoInstance<GameStateController>.instance.handGrenadesAdd < 1) {
            // show item dialog
            UIItemStoreDialog.instance.showItemDialog(ItemType.HAND_GRENADE);
            this.hasDragButton = false;
        } else {
            this.hasDragButton = true;
            target.gameObject.SetActiveRecursively(true);
        }
    }
 
    public void onBtDragEnd(MyButton bt) {
        // A drag that began with no grenade is ignored on release.
        if (hasDragButton == false) {
            return;
        }
        
        hasDragButton = false;
        target.gameObject.SetActiveRecursively(false);
        
        explosion();
        MonoInstance<TaskSystem>.instance.onUseItem(ItemType.HAND_GRENADE);
        // Stored grenades are used first: with 0 stored and 2 added, the added count drops to 1.
        if (GameData.handGrenades >= 1) {
            GameData.handGrenades--;
        } else {
            MonoInstance<GameStateController>.instance.handGrenadesAdd--;
        }
        UIPlaying.instance.refreshHandGrenadeNum(GameData.handGrenades + MonoInstance<GameStateController>.instance.handGrenadesAdd);
        MonoInstance<TutorialController>.instance.onSetHandGrenade();
    }
    
    public void onBtDragCancel(MyButton bt) {
        if (hasDragButton == false) {
            return;
        }
        
        hasDragButton = false;
        target.gameObject.SetActiveRecursively(false);
    }
    
    public void updateTarget(Vector3 touchPos) {
        Ray ray = Camera.main.ScreenPointToRay(touchPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit)) {
            // On a hit the marker sits 0.05 off the surface, facing along its normal. Otherwise it
            // floats 40 units down the ray, facing the camera.
            target.position = hit.point + hit.normal * 0.05f;
            target.rotation = Quaternion.LookRotation(hit.normal);
        } else {
            target.position = ray.origin + ray.direction * 40;
            target.LookAt(ray.origin);
        }
    }
 
    void explosion() {
        MonoInstance<FactoryController>.instance.create(ObjectType.PARTICLE_EXPLOSION, target.position);
        Vector3 pos = target.position;
        // Every CollideObject inside damageRange is tagged as a grenade kill and pushed away from
        // the blast centre, with damage scaled by Rocket.calcDamageFacotr for its position.
        Collider[] cs = Physics.OverlapSphere(pos, damageRange);
        foreach (Collider c in cs) {
            CollideObject co = c.GetComponent<CollideObject>();
            if (co != null) {
                co.dieType = ZombieDieType.HAND_GREADE;
                co.onExplosion(co.transform.position - pos, damage * Rocket.calcDamageFacotr(pos, co, damageRange));
            }
        }
        
        // Blasts within 20 units of the world origin call shakeExplode(false); farther ones call
        // shakeExplode(true).
        if (pos.sqrMagnitude < 20 * 20) {
            MonoInstance<CameraController>.instance.shakeExplode(false);
        } else {
            MonoInstance<CameraController>.instance.shakeExplode(true);
        }
        MonoInstance<AudioController>.instance.play(AudioType.EXPLODE);
    }
}
