/*
 * Applies flame damage each frame by casting three parallel horizontal rays, each as long as the
 * emitter's attack range. One runs along the flattened forward direction and the other two are
 * offset half a unit to either side. currentBurnObjects is cleared every frame, so each
 * CollideObject burns at most once per frame even when several rays hit it.
 */
using UnityEngine;
 
public class FlameRocket : MonoBehaviour {
    public FlameEmitter emitter;
    /// <summary>
    /// Rays start from this fixed world position, not from the transform's position.
    /// </summary>
    private Vector3 currentPos = new Vector3(0f, 0.5f, 0f);
    private Vector3 currentDir;
    private CollideObject[] currentBurnObjects = new CollideObject[50];
    private int index;
    void Update() {
        for (int i = 0; i < currentBurnObjects.Length; i++) {
            currentBurnObjects[i] = null;
        } 
        index = 0;
        currentDir = this.transform.forward;
        currentDir = new Vector3(currentDir.x, 0f, currentDir.z);
        
        rayCast(currentPos);
        rayCast(currentPos + this.transform.right * 0.5f);
        rayCast(currentPos - this.transform.right* 0.5f);
    }
    
    public void rayCast(Vector3 origin) {
        Ray ray = new Ray(origin, currentDir);
        
        RaycastHit[] hits = Physics.RaycastAll(ray, this.emitter.property_attackRange);
        foreach(RaycastHit hit in hits){
            CollideObject co = hit.collider.GetComponent<CollideObject>();
            if (co != null && !isInCurrentList(co)) {
                co.onFlameBurn(this.emitter.property_damage);
                currentBurnObjects[index] = co;
                index++;
                if (index >= currentBurnObjects.Length) {
                    index--;
                }
            }
        }
    }
    
    private bool isInCurrentList(CollideObject oj) {
        for (int i = 0; i <= index; i++) {
            if (currentBurnObjects[i] == oj) {
                return true;
            }
        }
        return false;
    }
}
