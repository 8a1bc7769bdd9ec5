/*
 * Draws the beam along the camera's view and applies its damage. Each frame a sphere cast of
 * radius property_attackWidth from the camera finds the first hit, damages any CollideObject
 * there, places the spark and hit effect, and stretches the beam to reach it. state selects the
 * animation: 1 grows the widths from zero over showHideTime, 2 shrinks them to zero and then
 * deactivates the beam objects, and 0 pulses them. show starts state 1 and hide starts state 2.
 */
using UnityEngine;
 
public class Laser : MonoBehaviour
{
    public LaserEmitter emitter;
    
    private float orginWidth = 0.4f;
    
    private float showHideTime = 0.2f;
    
    
    public Transform hitEffect;
    
    private float orginHitEffectWidth;
    
    public Transform head;
    
    private float orginHeadWidth;
    
    public int state;
    
    public float timeFlag;
    
    public ParticleSystem particleSpark;
    
    private bool isParticlPlaying = false;
 
    void Awake() {
        orginWidth = transform.localScale.x;
        // This colour is set on the shared material, so every renderer using that material turns
        // opaque white.
        this.renderer.sharedMaterial.color = new Color(1, 1, 1, 1);
        
        orginHitEffectWidth = hitEffect.localScale.x;
        orginHeadWidth = head.localScale.x;
    }
    
    void Update()
    {
        Vector3 hitPos;
        RaycastHit hit;
        if (Physics.SphereCast(Camera.main.transform.position, emitter.property_attackWidth, Camera.main.transform.forward, out hit)) {
            hitPos = hit.point;
            // The hit point is moved onto the camera's centre line at the same distance, keeping
            // the beam straight along the view even when the sphere touched off-centre.
            hitPos = Camera.main.transform.position + Camera.main.transform.forward * (hitPos - Camera.main.transform.position).magnitude;
            
            CollideObject co = hit.collider.GetComponent<CollideObject>();
            if (co != null) {
                // Damage is applied every frame the beam touches the object.
                co.onLaserHit(emitter.property_damage);
            }
            if (isParticlPlaying == false) {
                this.particleSpark.Play();
                isParticlPlaying = true;
            }
            particleSpark.transform.position = hitPos;
        } else {
           hitPos = Camera.main.transform.position + Camera.main.transform.forward * 40;
            if (isParticlPlaying == true) {
                this.particleSpark.Stop();
                isParticlPlaying = false;
            }
        }
 
        hitEffect.position = hitPos;
        transform.LookAt(hitPos);
        // The beam's length is stored in its Z scale, which setWidth with isOnlyX leaves
        // unchanged.
        transform.localScale = new Vector3(
            transform.localScale.x,
            transform.localScale.y,
            Vector3.Distance(hitPos, transform.position)
        );
            
        if (state == 1) {
            timeFlag += Time.deltaTime;
            if (timeFlag > showHideTime) {
                setWidth(transform, orginWidth, true);
                setWidth(hitEffect, orginHitEffectWidth, false);
                setWidth(head, orginHeadWidth, false);
                state = 0;
                timeFlag = 0;
            } else {
                // Linear fade-in: halfway through, at 0.1 of 0.2 seconds, the widths are half
                // their original values.
                setWidth(transform, Mathf.Lerp(0f, orginWidth, timeFlag / showHideTime), true);
                setWidth(hitEffect, Mathf.Lerp(0f, orginHitEffectWidth, timeFlag / showHideTime), false);
                setWidth(head, Mathf.Lerp(0, orginHeadWidth, timeFlag / showHideTime), false);
            }
       } else if (state == 2) {
            timeFlag += Time.deltaTime;
            if (timeFlag > showHideTime) {
                setWidth(transform, 0f, true);
                setWidth(hitEffect, 0f, false);
                setWidth(head, 0, false);
                
                state = 0;
                
                this.gameObject.active = false;
                this.hitEffect.gameObject.active = false;
                this.head.gameObject.active = false;
                this.particleSpark.Stop();
                isParticlPlaying = false;
            } else {
                setWidth(transform, Mathf.Lerp(orginWidth, 0f, timeFlag / showHideTime), true);
                setWidth(hitEffect, Mathf.Lerp(orginHitEffectWidth, 0f, timeFlag / showHideTime), false);
                setWidth(head, Mathf.Lerp(orginHeadWidth, 0f, timeFlag / showHideTime), false);
            }
        } else {
            timeFlag += Time.deltaTime;
            // PingPong keeps the offset between 0 and 0.3, so the hit effect scales between 0.7
            // and 1.0 and the beam width between orginWidth - 0.3 and orginWidth.
            setWidth(hitEffect, Mathf.PingPong(timeFlag * 2 + 1f, 0.3f) + 0.7f, false);
            setWidth(transform, Mathf.PingPong(timeFlag * 2 + 1f, 0.3f) + orginWidth - 0.3f, true);
        }
    }
    
    public void show() {
        this.gameObject.active = true;
        this.hitEffect.gameObject.active = true;
        this.head.gameObject.active = true;
        state = 1;
        setWidth(transform, 0, true);
        setWidth(hitEffect, 0, false);
        setWidth(head, 0f, false);
        timeFlag = 0;
        particleSpark.Play();
        isParticlPlaying = true;
    }
    
    public void hide() {
        state = 2;
        timeFlag = 0;
    }
    
    /// <summary>
    /// isOnlyX changes only the X scale and keeps the beam's Z length; otherwise the scale is set
    /// uniformly.
    /// </summary>
    private void setWidth(Transform trans, float width, bool isOnlyX) {
        if (isOnlyX) {
            trans.localScale = new Vector3(width, trans.localScale.y, trans.localScale.z);
        } else {
            trans.localScale = Vector3.one * width;
        }
    }
}
