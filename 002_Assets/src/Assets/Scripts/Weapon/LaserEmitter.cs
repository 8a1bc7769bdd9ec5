/*
 * Runs a continuous laser weapon whose magazine is measured in seconds of beam time and whose ammo
 * count is a number of spare magazines. onStartPersistEmit and onEndPersistEmit switch the beam on
 * and off. Update drains the magazine while state is EMITING, then starts a LOADING phase that
 * refills it after loadingTime and spends one spare magazine. show and hide keep a reload running
 * across weapon switches, and they resync the input and the two UI magazine bars. onAddAmmo and
 * reload change the counts from outside.
 */
using UnityEngine;


public class LaserEmitter : Emitter
{

    #region 可调整成员
    public Laser laser;


    public float property_damage = 40;



    public int property_amounts = 100;


    /// <summary>
    /// Seconds of beam one magazine holds, because Update subtracts Time.deltaTime from the
    /// remaining value while emitting.
    /// </summary>
    public float property_magazineSize = 5;

    public float property_attackWidth = 0.5f;


    #endregion


    /// <summary>
    /// Spare magazines left; each reload takes one, so the current magazine is not counted here.
    /// </summary>
    int remainAmounts;


    float remainMagazineSize;


    void Start()
    {

        init();

    }



    protected override void init()
    {



        // The guard matters because Start calls init, and an external call before Start would
        // otherwise reload properties and reset the counters.
        if (isInit)
        {
            return;
        }

        isInit = true;

        #region 数值调整


        if (GameController.isPropertyGetFromDataStore)
        {
            WeaponProperty property = GameController.getRocketProperty(GreatWeaponType.LASER);

            this.property_damage = property.damage;



            this.property_amounts = property.amounts;



            this.property_magazineSize = property.magazineSize;


            // The beam width is taken from the stored damage radius field.
            this.property_attackWidth = property.damgeRadius;


        }

        #endregion

        remainAmounts = property_amounts;


        remainMagazineSize = property_magazineSize;





    }



    public override void reset()
    {
        base.reset();

        remainAmounts = property_amounts;

        remainMagazineSize = property_magazineSize;


    }



    void Update()
    {

        switch (state)
        {
            case EmitterState.EMITING://正在喷射
                // Draining by frame time means a 5 second magazine empties after 5 seconds of
                // holding the beam, at any frame rate.
                remainMagazineSize -= Time.deltaTime;
                if (remainMagazineSize < 0)
                {
                    remainMagazineSize = 0;
                    // With no spare magazine the beam stops for good, and input stays disabled
                    // until show or onAddAmmo enables it again.
                    if (remainAmounts <= 0)
                    {
                        emitterInput.disableInput();

                        changeState(EmitterState.NULL);//强行终止当前发射


                        // 说出没有子弹

                        MonoInstance<InfoHintController>.instance.showTxt("No Ammo.", 2);



                    }
                    else
                    {
                        //重新装备




                        emitterInput.disableInput();

                        timeFlag = 0;



                        changeState(EmitterState.LOADING);


                        MonoInstance<WeaponReloadView>.instance.show();

                        // The spare magazine is spent when the reload starts, not when it
                        // finishes.
                        remainAmounts--;
                    }

                    // This runs on both branches, so an empty magazine always hides the beam and
                    // stops the laser sound.
                    laser.hide();
                    MonoInstance<AudioController>.instance.stop(AudioType.LASER);
                }


                UIPlaying.instance.updateSecondMagazine(this.remainMagazineSize, property_magazineSize);

                break;
            case EmitterState.LOADING:
                timeFlag += Time.deltaTime;


                // The magazine is refilled only after loadingTime has passed; input stays disabled
                // until then so the beam cannot restart early.
                if (timeFlag > loadingTime)
                {
                    remainMagazineSize = property_magazineSize;

                    emitterInput.enableInput();

                    timeFlag = 0;



                    changeState(EmitterState.NULL);

                    UIPlaying.instance.updateSecondMagazine(this.remainMagazineSize, property_magazineSize);
                    UIPlaying.instance.updateMagazine(remainAmounts, property_amounts);



                    MonoInstance<WeaponReloadView>.instance.hide();

                }

                break;

        }





    }



    public override void onStartPersistEmit()
    {
        laser.show();

        changeState(EmitterState.EMITING);

        MonoInstance<TaskSystem>.instance.onUseGreatWeapon();

        MonoInstance<AudioController>.instance.play(AudioType.LASER);
    }




    /// <summary>
    /// Both ending the hold and a forced stop land in NULL, so a new hold can start again from
    /// there.
    /// </summary>
    public override void onEndPersistEmit()
    {
        laser.hide();

        changeState(EmitterState.NULL);


        MonoInstance<AudioController>.instance.stop(AudioType.LASER);
    }

    public override void show()
    {

        base.show();



        UIPlaying.instance.enableSecondMagazine(true);//显示场





        //根据两个状态，决定当前的状态和计时，避免一方被打断，计时就停止
        if (state == EmitterState.LOADING)
        {
            // This adds the time since hideTime, so a reload keeps running while another weapon is
            // shown. For example, with loadingTime 2, 1.5 already counted and 1 second hidden, the
            // reload is done on return.
            timeFlag += Time.time - hideTime;//hideTime 上一次存储的终止时间

            if (timeFlag > loadingTime)
            {
                remainMagazineSize = property_magazineSize;

                emitterInput.enableInput();

                timeFlag = 0;

                changeState(EmitterState.NULL);


            }
            else
            {
                //重启reload状态
                emitterInput.disableInput();
                MonoInstance<WeaponReloadView>.instance.show();

            }

        }
        else
        {
            //正常射击
            timeFlag = 0;


            changeState(EmitterState.NULL);//默认状态


            // Input is disabled only when both the spare magazines and the current magazine are
            // empty.
            if (remainAmounts <= 0 && remainMagazineSize <= 0)
            {
                emitterInput.disableInput();
            }
            else
            {
                emitterInput.enableInput();
            }
        }

        UIPlaying.instance.updateMagazine(remainAmounts, property_amounts);
        UIPlaying.instance.updateSecondMagazine(this.remainMagazineSize, property_magazineSize);






    }


    public override void hide()
    {
        base.hide();

        // Only an active beam needs stopping; a LOADING state is left as it is so show can resume
        // it.
        if (state == EmitterState.EMITING)
        {
            laser.hide();

            changeState(EmitterState.NULL);
            MonoInstance<AudioController>.instance.stop(AudioType.LASER);
        }


    }

    public override void reload()
    {
        if (state == EmitterState.LOADING)
        {
            return;
        }


        // Reload does nothing without a spare magazine.
        if (this.remainAmounts <= 0)
        {
            return;
        }


        // A magazine within 0.01 seconds of full is treated as full, so no spare magazine is spent
        // on it.
        if (Mathf.Abs(remainMagazineSize - this.property_magazineSize) < 0.01f)
        {
            return;
        }

        laser.hide();

        this.remainAmounts--;


        emitterInput.disableInput();


        timeFlag = 0;


        changeState(EmitterState.LOADING);

        MonoInstance<WeaponReloadView>.instance.show();
        MonoInstance<AudioController>.instance.stop(AudioType.LASER);




    }




    public override void onAddAmmo(int count)
    {


        // Adding ammo when the weapon is fully dry, and not mid-reload, refills the current
        // magazine at once. For example, count 3 gives 3 spares, one goes into the magazine, and 2
        // remain.
        if (state != EmitterState.LOADING && remainAmounts <= 0 && Mathf.Abs(remainMagazineSize) < 0.0001f)
        {
            //如果无子弹时加弹,则当前弹匣补充，方便玩家
            this.remainAmounts += count;

            if (remainAmounts > 0)
            {
                remainAmounts--;
            }


            remainMagazineSize = property_magazineSize;
        }
        else
        {

            this.remainAmounts += count;
        }



        //最大值
        if (remainAmounts > property_amounts)
        {
            // The clamp to property_amounts is applied after the refill, so it limits only the
            // spare count.
            remainAmounts = property_amounts;
        }



        //UI 显示更新
        if (this.emitterInput != null && emitterInput.emitter == this)
        {
            // Input and UI are touched only when this emitter is the active one; during LOADING
            // input stays off so the reload is not skipped.
            if (state != EmitterState.LOADING)
            {
                emitterInput.enableInput();
            }
            UIPlaying.instance.updateMagazine(this.remainAmounts, property_amounts);
            UIPlaying.instance.updateSecondMagazine(this.remainMagazineSize, property_magazineSize);

        }
    }








}
