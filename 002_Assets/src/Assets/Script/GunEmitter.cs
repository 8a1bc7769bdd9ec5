/*
 * Runs an automatic gun. While the trigger is held, Update fires one bullet every property_rate
 * seconds, and each shot uses one round from currentMagazineCount. When the magazine empties or
 * reload is called, the weapon enters LOADING with input disabled and refills after loadingTime.
 * emit takes a bullet from the factory, aims it with a camera raycast through a randomized aim
 * point, and reports the shot to Aim along with property_accuracy.
 */
using System;
using UnityEngine;
 
 
public class GunEmitter : Emitter
{
    public int currentMagazineCount;
    
    public float property_damage = 1f;

    public float property_rate = 0.2f;

    public int property_magazineSize = 100;
 
    public Vector2 property_accuracy = new Vector2(10, 12);
    
    
    public Transform gunEmitPos;
    
    private float lastEmitTime;
    

    void Awake() {
        if (GameController.isPropertyGetFromDataStore) {
            int[] attributeLevelList = MathHelper.get2DArrayLine<int>(GameController.gunLevelList, GameController.gunType); 
            WeaponProperty property = PropertyData.getAllGunProperty(GameController.gunType, attributeLevelList);
            this.property_damage = property.damage;
            this.property_rate = property.rate;
            this.property_magazineSize = Mathf.RoundToInt(property.magazineSize);
            float accuracy = property.accuracy;
            // Accuracy becomes a range from two below the value up to the value, never below zero:
            // 12 gives (10, 12) and 1 gives (0, 1).
            float min = accuracy - 2;
            min = Mathf.Clamp(min, 0, accuracy);
            this.property_accuracy = new Vector2(min, accuracy);
        }
        
       currentMagazineCount = property_magazineSize;
       // Places the muzzle relative to screen size: a 1280x720 screen gives (1.28, -0.72, 1).
       gunEmitPos.localPosition = new Vector3(Screen.width, -Screen.height, 1f) * 0.001f;
    }
    
    public override void reset() {
        base.reset();
        
        currentMagazineCount = property_magazineSize;
        UIPlaying.instance.updateMagazine(currentMagazineCount, property_magazineSize);
    }
    
    void Update() {
        switch (state) {
            case EmitterState.EMITING:
                timeFlag += Time.deltaTime;
                // At most one shot per property_rate; the timer resets after each shot.
                if(timeFlag > property_rate){
                    emit();
                    MonoInstance<MuzzleFlash>.instance.flash();
                    
                    timeFlag = 0.0f;
                }
                
                break;
            case EmitterState.LOADING:
                timeFlag += Time.deltaTime;
                if(timeFlag > loadingTime){
                    emitterInput.enableInput();
                    changeState(EmitterState.NULL);
                    
                    currentMagazineCount = property_magazineSize;
                    UIPlaying.instance.updateMagazine(currentMagazineCount, property_magazineSize);
                    MonoInstance<WeaponReloadView>.instance.hide();
                }
                break;
        }
    }

    public override void onStartPersistEmit() {
        // Seeding the timer with the time since the last shot keeps the fire rate across releases.
        // With rate 0.2 and a shot 0.05 seconds ago, the next shot comes after another 0.15
        // seconds; after a long pause it fires on the next frame.
        timeFlag = Time.time - lastEmitTime;
        changeState(EmitterState.EMITING);
    }

    public override void onEndPersistEmit() {
        changeState(EmitterState.NULL);
    }

    public override void show() {
        base.show();
        UIPlaying.instance.enableSecondMagazine(false);
        if (state == EmitterState.LOADING) {
            // Reload time keeps running while the gun is hidden; the gap since hideTime is added
            // here.
            timeFlag += Time.time - hideTime;
            if (timeFlag > loadingTime) {
                emitterInput.enableInput();
                changeState(EmitterState.NULL);
                currentMagazineCount = property_magazineSize;
            } else {
                emitterInput.disableInput();
                MonoInstance<WeaponReloadView>.instance.show();
            }
        } else {
            emitterInput.enableInput();
            changeState(EmitterState.NULL);
        }
         
        UIPlaying.instance.updateMagazine(currentMagazineCount, property_magazineSize);
    }
 
    public override void reload() {
        if (state == EmitterState.LOADING) {
            return;
        }
        
        // A full magazine needs no reload.
        if (currentMagazineCount == property_magazineSize) {
            return;
        }
        
        emitterInput.disableInput();
        timeFlag = 0;
        changeState(EmitterState.LOADING);
        MonoInstance<WeaponReloadView>.instance.show();
        
        MonoInstance<AudioController>.instance.play(AudioType.RELOAD);
    }
    
     

    public void emit(){
        MonoInstance<CameraController>.instance.shake();
        lastEmitTime = Time.time;
        MonoInstance<AudioController>.instance.play(AudioType.GUN_FIRE);
        
        currentMagazineCount -= 1;
        UIPlaying.instance.updateMagazine(currentMagazineCount, property_magazineSize);
        
        // The shot that empties the magazine still spawns its bullet below; only later shots are
        // blocked by the disabled input and the LOADING state.
        if(currentMagazineCount <= 0){
            emitterInput.disableInput();
            timeFlag = 0;
            changeState(EmitterState.LOADING);
            MonoInstance<WeaponReloadView>.instance.show();
            
            MonoInstance<TutorialController>.instance.onUseOffBullet();
            
            MonoInstance<AudioController>.instance.play(AudioType.RELOAD);
        }
        
        GameObject obj = MonoInstance<FactoryController>.instance.create(ObjectType.BULLET);
        Bullet b = null;
        if (obj != null) {
            b = obj.GetComponent<Bullet>();
        }
        
        // Without a pooled bullet the round is spent but nothing is fired.
        if (b == null) {
            return;
        }
        b.eimitter = this;
        
        
        Camera cam = Camera.main;
        b.transform.position = gunEmitPos.position;
        Vector3 target;
        Vector3 aimPos = MonoInstance<Aim>.instance.getAimRandomPos();
        RaycastHit hit;
        Ray ray = cam.ScreenPointToRay(aimPos);
        // Aims at whatever the camera ray through the aim point hits, or at a point
        // distanceToAlive along the ray when it hits nothing.
        if (Physics.Raycast(ray, out hit)) {
            target = hit.point;
        } else {
            target = ray.origin + ray.direction * b.distanceToAlive;
        }
        Vector3 dir = (target - gunEmitPos.position).normalized;
        // Starts the bullet up to 2 units along its path from the muzzle and rolls it 45 degrees
        // about its forward axis.
        b.transform.position = gunEmitPos.position + dir * UnityEngine.Random.Range(0f, 2f);
        b.transform.LookAt(target);
        b.transform.Rotate(Vector3.forward, 45, Space.Self);
        b.shoot(dir);
        b.reset();
        
        MonoInstance<Aim>.instance.onShot(property_accuracy);
    }
}
