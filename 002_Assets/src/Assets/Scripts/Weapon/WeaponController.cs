/*
 * Switches the single EmitterInput between the gun emitter and the one great weapon chosen by
 * GameController.rocketType. It updates the aim mode and the button textures, and routes ammo
 * pickups and reload requests to the right emitter.
 */
using UnityEngine;


public class WeaponController : MonoInstance<WeaponController>
{
    public EmitterInput emitterInput;


    public Emitter gunEmitter;

    public Emitter[] greatWeaponEmitters;




    /// <summary>
    /// Index into greatWeaponEmitters, fixed in Start from GameController.rocketType.
    /// </summary>
    public int indexGreatWeapon;



    /// <summary>
    /// 假定点击的时候，已经是枪的状态
    /// </summary>
    public bool isGunEmitter = true;//默认枪



    Rect relativeRect = new Rect(0, 0.1f, 0.2f, 0.1f);


    Rect realRect;



    public Texture[] gunTextures;

    public Texture[] rocketTextures;


    void Start()
    {


        indexGreatWeapon = GameController.rocketType;




        realRect = new Rect(relativeRect.x * Screen.width, relativeRect.y * Screen.height, relativeRect.width * Screen.width, relativeRect.height * Screen.height);



        //默认为枪支
        isGunEmitter = true;
        // Start calls switchWeaponImp directly, because switchWeapon(true) would return early
        // while isGunEmitter is already true.
        switchWeaponImp(gunEmitter);





    }





    public void addAmmo(int count)
    {
        // Ammo pickups always go to the chosen great weapon, even while the gun is active.
        greatWeaponEmitters[indexGreatWeapon].onAddAmmo(count);

    }

    public void reloadAmmo()
    {
        emitterInput.emitter.reload();

    }




    public void switchWeapon(bool isGun)
    {


        //相同状态，不进行切换
        if (isGunEmitter == isGun)
        {
            return;
        }



        isGunEmitter = isGun;


        if (isGunEmitter)//枪
        {
            MonoInstance<Aim>.instance.changeMode(Aim.AimState.GUN);

            switchWeaponImp(gunEmitter);


            // Texture 0 marks the selected button and texture 1 the other one.
            UIPlaying.instance.uiGetter.btGun.changeMainTexture(gunTextures[0]);

            UIPlaying.instance.uiGetter.btRocket.changeMainTexture(rocketTextures[1]);


        }
        else
        {//导弹发射
            MonoInstance<Aim>.instance.changeMode(Aim.AimState.ROCKET);

            switchWeaponImp(greatWeaponEmitters[indexGreatWeapon]);


            UIPlaying.instance.uiGetter.btGun.changeMainTexture(gunTextures[1]);

            UIPlaying.instance.uiGetter.btRocket.changeMainTexture(rocketTextures[0]);
        }

        MonoInstance<AudioController>.instance.play(AudioType.GUN_ROCKET_SWITCH);
    }



    void switchWeaponImp(Emitter emitter)
    {
        // The old emitter is hidden first so it can stop its effects before losing the input.
        if (emitterInput.emitter != null)
        {
            emitterInput.emitter.hide();
        }
        emitterInput.emitter = emitter;
        // The emitter gets the input before show, because show enables or disables that input.
        emitter.emitterInput = emitterInput;
        emitter.show();
    }




    public int getGreatWeaponPropertyAmounts()
    {
        return greatWeaponEmitters[indexGreatWeapon].getPropertyAmounts();
    }



}
