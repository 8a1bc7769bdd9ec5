/*
 * Runs a flamethrower whose magazine is measured in seconds of fire rather than rounds. While
 * emitting, remainMagazineSize drains by frame time, and remainAmounts counts spare magazines that
 * a reload turns into a full one. Update drives an EMITING/LOADING/NULL state machine that toggles
 * the FlameRocket component, its particle system, the fire sound, the reload view and the UI
 * gauges. show and hide resume a reload that ran while the weapon was put away and switch the
 * attack-range display. init is guarded by isInit, so properties are applied only once.
 */
using UnityEngine;
 
public class FlameEmitter : Emitter
{    
    /// <summary>
    /// Spare magazines left; each reload consumes one.
    /// </summary>
    private int remainAmounts;
    /// <summary>
    /// Seconds of flame left in the current magazine, kept between 0 and property_magazineSize.
    /// </summary>
    private float remainMagazineSize;
    
    public float property_damage = 5f;
    
    public int property_amounts = 100;

    public float property_magazineSize = 5f;
    
    public float property_attackRange = 8f;
    
    public FlameRocket flame;
    
    void Start() {
        init();
    }
    
    protected override void init() {
        if (isInit) {
            return;
        }
        
        isInit = true;
        if (GameController.isPropertyGetFromDataStore) {
            WeaponProperty property = GameController.getRocketProperty(GreatWeaponType.FLAME);
            this.property_damage = property.damage;
            this.property_amounts = property.amounts;
            this.property_magazineSize = property.magazineSize;
            this.property_attackRange = property.attackRange;
        }
                
        remainAmounts = property_amounts;
        remainMagazineSize = property_magazineSize;
        
        // Sets particle lifetime so the flame travels exactly the attack range: a range of 8 with
        // a start speed of 16 gives 0.5 seconds.
        flame.particleSystem.startLifetime = property_attackRange / flame.particleSystem.startSpeed; 
    }
 
    public override void reset() {
        base.reset();
        remainAmounts = property_amounts;
        remainMagazineSize = property_magazineSize;
    }
    
    void Update()
    {
        switch (state) {
            case EmitterState.EMITING:
                remainMagazineSize -= Time.deltaTime;
                // When the fuel runs out it is clamped to 0. With no spare magazine the weapon
                // goes idle with input disabled; otherwise a reload starts at once and consumes
                // one spare.
                if (remainMagazineSize < 0) {
                    remainMagazineSize = 0;
                    if (remainAmounts <= 0) {
                        emitterInput.disableInput();
                        changeState(EmitterState.NULL);
                        MonoInstance<InfoHintController>.instance.showTxt("No Ammo.", 2);
                        remainAmounts = 0;
                    } else {
                        emitterInput.disableInput();
                        timeFlag = 0;
                        changeState(EmitterState.LOADING);
                        MonoInstance<WeaponReloadView>.instance.show();

                        remainAmounts -= 1;
                    }
                    
                    // Either way the flame stops, including the raycasting FlameRocket, and so
                    // does its sound.
                    flame.particleSystem.Stop();
                    flame.enabled = false;
                    
                    MonoInstance<AudioController>.instance.stop(AudioType.FLAME_FIRE);
                }
                
                UIPlaying.instance.updateSecondMagazine(remainMagazineSize, property_magazineSize);
                break;
            case EmitterState.LOADING:
                timeFlag += Time.deltaTime;
                // The reload finishes once more than loadingTime seconds have accumulated,
                // refilling the magazine to full.
                if (timeFlag > loadingTime) {
                    remainMagazineSize = property_magazineSize;
                    emitterInput.enableInput();
                    timeFlag = 0;
                    changeState(EmitterState.NULL);
                    
                    UIPlaying.instance.updateSecondMagazine(remainMagazineSize, property_magazineSize);
                    UIPlaying.instance.updateMagazine(remainAmounts, property_amounts);

                    MonoInstance<WeaponReloadView>.instance.hide();
                }
                break;
               
        }
    }
    
    public override void onStartPersistEmit() {
        flame.particleSystem.Play();
        flame.enabled = true;
        changeState(EmitterState.EMITING);
        
        MonoInstance<TaskSystem>.instance.onUseGreatWeapon();
        MonoInstance<AudioController>.instance.play(AudioType.FLAME_FIRE);
    }
    
    public override void onEndPersistEmit() {
        flame.particleSystem.Stop();
        flame.enabled = false;
        changeState(EmitterState.NULL);
        
        MonoInstance<AudioController>.instance.stop(AudioType.FLAME_FIRE);
    }
    
    public override void show() {
        base.show();
        UIPlaying.instance.enableSecondMagazine(true);
        
        if (state == EmitterState.LOADING) {
            // A reload that was running when the weapon was hidden keeps counting: the time since
            // hideTime is added, so the reload either completes here or continues with input
            // blocked.
            timeFlag += Time.time - hideTime;
            if (timeFlag > loadingTime) {
                remainMagazineSize = property_magazineSize;
                emitterInput.enableInput();
                timeFlag = 0;
                changeState(EmitterState.NULL);
            } else {
                emitterInput.disableInput();
                MonoInstance<WeaponReloadView>.instance.show();
            }
        } else {
            timeFlag = 0;
            changeState(EmitterState.NULL);
            // Input stays disabled only when both the spares and the current magazine are empty.
            if (remainAmounts <= 0 && remainMagazineSize <= 0) {
                emitterInput.disableInput();
            } else {
                emitterInput.enableInput();
            }
        }
        
        UIPlaying.instance.updateMagazine(remainAmounts, property_amounts);
        UIPlaying.instance.updateSecondMagazine(remainMagazineSize, property_magazineSize);
        MonoInstance<AttackRange>.instance.show(property_attackRange);
    }
    
    public override void hide() {
        base.hide();
        // Hiding while firing stops the flame and its sound so nothing keeps burning on the
        // inactive weapon.
        if (state == EmitterState.EMITING) {
            flame.particleSystem.Stop();
            flame.enabled = false;
            changeState(EmitterState.NULL);
            MonoInstance<AudioController>.instance.stop(AudioType.FLAME_FIRE);
        }
        MonoInstance<AttackRange>.instance.hide();
    }
    
    /// <summary>
    /// A manual reload is ignored while already loading, when there are no spare magazines, or when
    /// the magazine is within 0.01 seconds of full. Otherwise it stops the flame, takes one spare
    /// and starts LOADING.
    /// </summary>
    public override void reload() {
        if (state == EmitterState.LOADING) {
            return;
        }
        if (remainAmounts <= 0) {
            return;
        }
        if (Mathf.Abs(remainMagazineSize - property_magazineSize) < 0.01) {
            return;
        }
        
        flame.particleSystem.Stop();
        flame.enabled = false;
        
        remainAmounts -= 1;
        
        emitterInput.disableInput();
        timeFlag = 0;
        changeState(EmitterState.LOADING);
        MonoInstance<WeaponReloadView>.instance.show();
        
        MonoInstance<AudioController>.instance.stop(AudioType.FLAME_FIRE);
    }
    
    public override void onAddAmmo(int count) {
        // When the weapon is fully empty and not reloading, one of the added magazines goes
        // straight into the weapon: adding 3 to 0 spares leaves 2 spares and a full magazine.
        if (state != EmitterState.LOADING && remainAmounts <= 0 && -0.0001 < remainMagazineSize && remainMagazineSize < 0.0001) {
            remainAmounts += count;
            if (remainAmounts > 0) {
                remainAmounts -= 1;
            }
            remainMagazineSize = property_magazineSize;
        } else {
            remainAmounts += count;
        }
        
        // Spares are capped at property_amounts.
        if (remainAmounts > property_amounts) {
            remainAmounts = property_amounts;
        }
        // Input and UI are updated only when this emitter is the one the input drives.
        if (emitterInput != null && emitterInput.emitter == this) {
            if (state != EmitterState.LOADING) {
                emitterInput.enableInput();
            }
            UIPlaying.instance.updateMagazine(remainAmounts, property_amounts);
            UIPlaying.instance.updateSecondMagazine(remainMagazineSize, property_magazineSize);
        }
    }
}
