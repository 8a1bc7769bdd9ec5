/*
 * Implements the shock wave great weapon: each shot spends one charge and starts the ShockWave
 * effect, then enforces a loadingTime cooldown. Shots are refused while a wave is still expanding.
 * show and hide also toggle the AttackRange indicator for the damage radius, and show resumes a
 * cooldown that was interrupted by switching weapons.
 */
using UnityEngine;



public class ShockWaveEmitter : Emitter
{
    #region 可调整成员



    public ShockWave shockWave;





    public float property_damage =20;

    /// <summary>
    /// Passed to each zombie hit along with the damage.
    /// </summary>
    public float property_controlTime = 2;


    public int property_amounts = 100;//初始子弹数量



    public float property_damageRadius = 15f;




    #endregion







    int remainAmounts;


    void Start()
    {


        init();


    }




    protected override void init()
    {


        if (isInit)
        {
            return;
        }

        isInit = true;



        #region 数值调整


        if (GameController.isPropertyGetFromDataStore)
        {
            WeaponProperty property = GameController.getRocketProperty(GreatWeaponType.SHOCK_WAVE);



            this.property_damage = property.damage;





            this.property_controlTime = property.controlTime;





            this.property_amounts = property.amounts;



            this.property_damageRadius = property.damgeRadius;


        }

        #endregion



        //子弹数量信息
        remainAmounts = property_amounts;



        // shockWave.init runs after the properties are loaded, so the wave takes the final damage
        // radius as its end range.
        shockWave.init();



    }



    public override void reset()
    {
        base.reset();

        remainAmounts = property_amounts;
    }





    void Update()
    {

        if (state == EmitterState.LOADING)
        {
            timeFlag += Time.deltaTime;


            if (timeFlag > loadingTime)
            {
                timeFlag = 0;

                emitterInput.enableInput();
                changeState(EmitterState.NULL);



                MonoInstance<WeaponReloadView>.instance.hide();


            }
        }



    }

    
/// <summary>
    /// 强制使用
    /// </summary>
    public override void forceEmit()
    {

        // A forced emit starts a wave without spending a charge, starting a cooldown or playing
        // the sound.
        shockWave.clickToShock = true;

        MonoInstance<CameraController>.instance.shakeExplode(false);
    }


    public override void onSingleEmit()
    {
        // While a wave is active, the shot is ignored entirely and no charge is spent.
        if (shockWave.isShocking)
        {
            return;
        }


        this.remainAmounts--;




        // On the last charge no cooldown is started; input stays off until onAddAmmo enables it.
        if (remainAmounts <= 0)
        {
            emitterInput.disableInput();



            MonoInstance<InfoHintController>.instance.showTxt("No Ammo.", 2);


            this.remainAmounts = 0;


        }

        else
        {
            timeFlag = 0;


            emitterInput.disableInput();


            changeState(EmitterState.LOADING);


            MonoInstance<WeaponReloadView>.instance.show();
        }


        UIPlaying.instance.updateMagazine(this.remainAmounts, property_amounts);


        // The early return guarantees this is true, so every accepted shot starts a wave and plays
        // the sound.
        if (!shockWave.isShocking)
        {
            shockWave.clickToShock = true;

            MonoInstance<TaskSystem>.instance.onUseGreatWeapon();


            MonoInstance<AudioController>.instance.play(AudioType.SHOCK_WAVE);
        }


        MonoInstance<CameraController>.instance.shakeExplode(false);
    }

    public override void show()
    {
        base.show();

        UIPlaying.instance.enableSecondMagazine(false);


        //考虑加入移除时间的情况，LOADING状态


        if (state == EmitterState.LOADING)
        {
            // Time spent hidden counts toward the cooldown.
            timeFlag += Time.time - hideTime;//hideTime 上一次存储的终止时间

            if (timeFlag > loadingTime)
            {
                emitterInput.enableInput();
                changeState(EmitterState.NULL);

            }
            else
            {
                //重启reload状态
                emitterInput.disableInput();
                MonoInstance<WeaponReloadView>.instance.show();

            }


        }
        else if (remainAmounts <= 0)
        {
            emitterInput.disableInput();
        }
        else
        {
            emitterInput.enableInput();
        }



        //UI 显示更新
        UIPlaying.instance.updateMagazine(remainAmounts, property_amounts);



        MonoInstance<AttackRange>.instance.show(this.property_damageRadius);


    }


    public override void hide()
    {

        base.hide();


        MonoInstance<AttackRange>.instance.hide();
    }



    public override void onAddAmmo(int count)
    {


        this.remainAmounts += count;

        // Any overflow above property_amounts is discarded.
        if (remainAmounts > property_amounts)
        {
            remainAmounts = property_amounts;
        }


        if (this.emitterInput != null && emitterInput.emitter == this)
        {
            if (state != EmitterState.LOADING)
            {
                emitterInput.enableInput();
            }
            UIPlaying.instance.updateMagazine(this.remainAmounts, property_amounts);
        }



    }



}
