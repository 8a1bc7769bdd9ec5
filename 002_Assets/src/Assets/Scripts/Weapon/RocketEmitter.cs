/*
 * Fires single rockets with a cooldown between shots and a finite rocket count. onSingleEmit calls
 * emit to spawn a pooled Rocket at a fixed screen point, aimed where the camera's centre ray hits,
 * and then enters LOADING for property_rate seconds. Update ends the cooldown. show resumes a
 * cooldown interrupted by switching weapons. onAddAmmo tops up the count and clamps it to the
 * maximum.
 */
using UnityEngine;


public class RocketEmitter : Emitter
{

    #region  可调整成员

    /// <summary>
    /// Horizontal screen position of the launch point, multiplied by MyScreen.screenScale.x once in
    /// init.
    /// </summary>
    public float x;

    public float y;



    public float property_damageRadius = 5;
    public float property_damage = 5;
    public int property_amounts = 100;
    /// <summary>
    /// Cooldown in seconds between shots, used as the LOADING length.
    /// </summary>
    public float property_rate = 1;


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

        // Setting isInit before the scaling below matters, because a second pass would multiply x
        // and y by the screen scale again.
        isInit = true;


        #region 数值调整


        if (GameController.isPropertyGetFromDataStore)
        {
            WeaponProperty property = GameController.getRocketProperty(GreatWeaponType.ROCKET);

            this.property_damage = property.damage;

            this.property_rate = property.rate;//每次发射需要的时间


            this.property_damageRadius = property.damgeRadius;

            this.property_amounts = property.amounts;

        }

        #endregion



        #region 数据预处理
        x *= MyScreen.screenScale.x;
        y *= MyScreen.screenScale.y;

        #endregion







        remainAmounts = property_amounts;


    }

    public override void reset()
    {
        base.reset();
        remainAmounts = property_amounts;

    }


    void Update()
    {



        //根据状态设置的时间来决定下一次发射
        if (state == EmitterState.LOADING)
        {
            timeFlag += Time.deltaTime;

            if (timeFlag > property_rate)
            {
                emitterInput.enableInput();
                changeState(EmitterState.NULL);

                MonoInstance<WeaponReloadView>.instance.hide();

            }

        }

    }





    public override void onSingleEmit()
    {


        MonoInstance<CameraController>.instance.rocketEmitShake();
        emit();

        // The count is decremented after emit whether or not a rocket was spawned.
        this.remainAmounts--;




        // On the last rocket no cooldown is started; input simply stays disabled until onAddAmmo
        // enables it.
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


    }

    public override void onAddAmmo(int count)
    {
        this.remainAmounts += count;

        // Any overflow above property_amounts is discarded.
        if (remainAmounts > property_amounts)
        {
            remainAmounts = property_amounts;
        }

        // Input and the UI are updated only when this emitter is active; input is left off during
        // LOADING so the cooldown still applies.
        if (this.emitterInput != null && emitterInput.emitter == this)
        {
            if (state != EmitterState.LOADING)
            {
                emitterInput.enableInput();
            }
            UIPlaying.instance.updateMagazine(this.remainAmounts, property_amounts);
        }


    }




    public override void show()
    {

        base.show();





        UIPlaying.instance.enableSecondMagazine(false);


        if (state == EmitterState.LOADING)
        {
            // Time spent hidden counts toward the cooldown, so switching away and back does not
            // extend it.
            timeFlag += Time.time - hideTime;//hideTime 上一次存储的终止时间

            if (timeFlag > property_rate)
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


        UIPlaying.instance.updateMagazine(remainAmounts, property_amounts);
    }



    public void emit()
    {

        GameObject ojRocket = MonoInstance<FactoryController>.instance.create(ObjectType.ROCKET);

        Rocket rocket = null;
        // The factory can return null, and the object may lack a Rocket component; in either case
        // nothing is fired.
        if (ojRocket != null)
        {
            rocket = ojRocket.GetComponent<Rocket>();
        }

        if (rocket == null)
        {
            return;
        }


        rocket.emitter = this;



        Camera cam = Camera.main;



        // The rocket spawns 2 units in front of the camera at the scaled screen point, not at the
        // screen centre.
        rocket.transform.position = cam.ScreenToWorldPoint(new Vector3(this.x, this.y, 2));



        //获知射线射到的点，方向
        Vector3 pointToRay;


        RaycastHit m_RaycastHit;
        if (Physics.Raycast(cam.transform.position, cam.transform.forward, out m_RaycastHit))
        {
            pointToRay = m_RaycastHit.point;
        }
        else
        {
            // If nothing is hit, the rocket aims at the farthest point it can reach along the
            // camera's forward direction.
            pointToRay = cam.transform.position + cam.transform.forward * rocket.distanceToAlive;//看能达到的最远距离
        }


        // The direction runs from the offset spawn point to the aim point, so rockets converge on
        // the crosshair target.
        Vector3 direction = (pointToRay - rocket.transform.position).normalized;


        rocket.transform.LookAt(pointToRay);


        // A 45 degree roll about the rocket's own forward axis changes only its orientation, not
        // its flight direction.
        rocket.transform.Rotate(Vector3.forward, 45, Space.Self);


        rocket.shoot(direction);


        rocket.reset();


        MonoInstance<TaskSystem>.instance.onUseGreatWeapon();



        MonoInstance<AudioController>.instance.play(AudioType.ROCKED_FIRE);

    }








}
