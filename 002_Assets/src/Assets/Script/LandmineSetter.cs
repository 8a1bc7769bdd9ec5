/*
 * Places landmines by drag. Starting a drag takes a mine from the factory and parents it under
 * targetHolder with its collider off. Update then follows the drag point and tints the marker
 * green inside a valid area and red outside. Releasing inside a valid area leaves the mine there,
 * turns its collider on and spends one landmine; releasing elsewhere or cancelling sends the mine
 * back to the pool. Valid areas are the ground rectangles of validRectsRender, computed once in
 * Start.
 */
using UnityEngine;
 
public class LandmineSetter : MonoInstance<LandmineSetter> {
    public MyButton btHolder;
    
    public bool hasDragButton = false;
    public Transform targetHolder;
    public Renderer targetHolderRender;
    public LayerMask layerMask;
    public Landmine landmine;

    public Renderer[] validRectsRender;
    public Rect[] validRects;
    
    public Material matTarget;
    void Start() {
        btHolder.registerButtonDragStartEvent(onBtDragStart);
        btHolder.registerButtonDragEndEvent(onBtDragEnd);
        btHolder.registerButtonDragCancelEvent(onBtDragCancel);
        btHolder.registerButtonClickEvent(onBtClick);
        
        // Each renderer's bounds become a rectangle on the XZ plane, so validity ignores height.
        validRects = new Rect[validRectsRender.Length];
        for (int i = 0; i < validRects.Length; i++) {
            validRects[i] = new Rect(
                validRectsRender[i].bounds.min.x,
                validRectsRender[i].bounds.min.z,
                validRectsRender[i].bounds.size.x,
                validRectsRender[i].bounds.size.z
            );
        }
        
        if (targetHolderRender != null) {
            // Reading material gives this renderer its own copy, so recolouring the marker leaves
            // other objects that share the material unchanged.
            matTarget = targetHolderRender.material;
        }
    }
 
    void Update() {
        if (hasDragButton) {
            updateTarget(btHolder.dragPos);
            if (matTarget != null) {
            if (isInValidRect()) {
                    matTarget.color = Color.green;
                } else {
                    matTarget.color = Color.red;
                }
            }
        }
    }
    
    public void onBtClick(MyButton bt) {
        // show item dialog
        if (GameData.landmines + MonoInstance<GameStateController>.instance.landminesAdd < 1) {
            UIItemStoreDialog.instance.showItemDialog(ItemType.LANDMINE);
            this.hasDragButton = false;
        }
    }
    public void onBtDragStart(MyButton bt) {
        // show item dialog
        if (GameData.landmines + MonoInstance<GameStateController>.instance.landminesAdd < 1) {
            UIItemStoreDialog.instance.showItemDialog(ItemType.LANDMINE);
            this.hasDragButton = false;
        } else {
            this.hasDragButton = true;
            targetHolder.gameObject.SetActiveRecursively(true);
            // The collider stays off while dragging so the preview mine cannot trigger.
            createNewLandMine();
        }
        
    }
 
    public void onBtDragEnd(MyButton bt) {
        if (hasDragButton == false) {
            return;
        }
        
        hasDragButton = false;
        
        // Validity is judged from the mine's final position, not from the drag point.
        if (isInValidRect()) {
            // Reparenting keeps the mine's world position, so it stays where the marker left it
            // when the marker is hidden.
            landmine.transform.parent = this.transform;
            landmine.enableCollider();
            MonoInstance<TaskSystem>.instance.onUseItem(ItemType.LANDMINE);
            // Stored landmines are spent before the session's additions.
            if (GameData.landmines >= 1) {
                GameData.landmines--;
            } else {
                MonoInstance<GameStateController>.instance.landminesAdd--;
            }
            UIPlaying.instance.refreshLandmineNum(GameData.landmines + MonoInstance<GameStateController>.instance.landminesAdd);
            
            MonoInstance<AudioController>.instance.play(AudioType.SET_LANDMINE);
            
            MonoInstance<TutorialController>.instance.onSetLandmine();
        } else {            
            // A rejected mine gets its collider back and leaves targetHolder before it is
            // recycled.
            landmine.enableCollider();
            landmine.transform.parent = this.transform;
            MonoInstance<FactoryController>.instance.recycle(landmine.type, landmine.gameObject);
        }
        
        targetHolder.gameObject.SetActiveRecursively(false);
    }
    
    public void onBtDragCancel(MyButton bt) {
        if (hasDragButton == false) {
            return;
        }
        
        hasDragButton = false;
        landmine.enableCollider();
        landmine.transform.parent = this.transform;
        MonoInstance<FactoryController>.instance.recycle(landmine.type, landmine.gameObject);
        targetHolder.gameObject.SetActiveRecursively(false);
    }
    
    private bool isInValidRect() {
        for (int i = 0; i < validRects.Length; i++) {
            if (validRects[i].Contains(new Vector2(this.landmine.transform.position.x, this.landmine.transform.position.z))) {
                return true;
            }
        }
        
        return false;
    }
    
    private void createNewLandMine() {
        GameObject landMineObj = MonoInstance<FactoryController>.instance.create(ObjectType.LAND_MINE);
        this.landmine = landMineObj.GetComponent<Landmine>();
        landmine.transform.parent = targetHolder;
        landmine.transform.localPosition = Vector3.zero;
        landmine.disableCollider();
    }
    
    public void updateTarget(Vector3 touchPos) {
        Ray ray = Camera.main.ScreenPointToRay(touchPos);
        RaycastHit hit;
        // Only layers in layerMask are hit. The marker hovers 0.05 above the hit point, or sits 40
        // units down the ray when nothing is hit.
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, this.layerMask)) {
            targetHolder.position = hit.point + Vector3.up * 0.05f;
        } else {
            targetHolder.position = ray.origin + ray.direction * 40;
        }
    }
}
