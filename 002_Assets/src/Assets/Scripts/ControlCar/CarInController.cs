/*
 * Runs the car-entry intro. startCarIn builds the car, gun and rocket from Resources by type
 * index, disables H_Car and the camera, plays this object's animation and schedules a brake sound.
 * A black fade starts when the car animation ends, or earlier if the player taps. At 0.7 s into
 * the fade the camera is positioned and enabled, the car is hidden and the game state is
 * initialised; at 2.0 s this object is destroyed. hasDarkOut and isSkip keep the timed path and
 * the tap path from both starting a fade.
 */
using UnityEngine;

public class CarInController : MonoInstance<CarInController>
{
    public Transform weaponHolder;
    public Transform carHolder;
    public float speed = 0;
    public GUITexture imgBlack;
    public CameraController cameraCtrl;

    private bool isSkip = false;
    private bool hasDarkOut = false;

	private bool isTouchDown = false;//解决怪物死亡后进入下一关时，应该忽略其 touchUp事件

    public void startCarIn()
    {
        isSkip = false;
        hasDarkOut = false;
        // Type indices are 0-based but the prefab names are 1-based; for example, carType 0 loads
        // "Highway/Car_1_Root". A missing prefab is skipped.
        Object prefabRoot = Resources.Load("Highway/Car_" + (GameController.carType + 1) + "_Root");
        if (prefabRoot != null)
        {
            GameObject go = Object.Instantiate(prefabRoot) as GameObject;
            if (go != null)
            {
                go.transform.parent = carHolder;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;

                // Moves weaponHolder under the car prefab's holder point so the weapons follow the
                // car's animation. The prefab must have a P_WeaponHolderPointGetter component.
                weaponHolder.parent = go.GetComponent<P_WeaponHolderPointGetter>().holderPoint;
                weaponHolder.localPosition = Vector3.zero;
                weaponHolder.localRotation = Quaternion.identity;
            }
        }

        //构建枪
        prefabRoot = Resources.Load("Highway/gun" + (GameController.gunType + 1) + "_point");
        if (prefabRoot != null)
        {
            GameObject go = Object.Instantiate(prefabRoot) as GameObject;
            if (go != null)
            {

                // The gun and the rocket are both placed at weaponHolder's origin with no offset.
                go.transform.parent = weaponHolder;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
            }
        }

        prefabRoot = Resources.Load("Highway/rocket" + (GameController.rocketType + 1) + "_Point");
        if (prefabRoot != null)
        {
            GameObject go = Object.Instantiate(prefabRoot) as GameObject;
            if (go != null)
            {
                go.transform.parent = weaponHolder;
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
            }
        }


        if (H_Car.instance != null)
        {
            H_Car.instance.enabled = false;
        }


        animation.Play();
        // The brake sound plays at 1.5 s and the timed fade starts at 2.5 s.
        Invoke("onCarAnimOver", 2.5f);
        Invoke("onCarBrake", 1.5f);



        // The camera controller stays disabled during the intro so its LateUpdate input cannot
        // move the camera.
        cameraCtrl.enabled = false;
    }

    public void destroy()
    {
        // The camera is moved to this object's parent before Destroy, so it survives if it was
        // placed under this object.
        cameraCtrl.transform.parent = transform.parent;
        Destroy(gameObject);
        // A collection and an unused-asset unload follow the destroy so the intro's loaded
        // resources can be released.
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }



    private void onCarBrake()
    {
        if (!isSkip)
            AudioController.instance.play(AudioType.CAR_BRAKE);
    }

    private void updateWheel(float speed)
    {
        for (int i = 0; i < H_Car.instance.forwardWheels.Length; i++)
        {
            // Wheels turn deltaTime*speed*100 degrees per frame; for example, speed 3 at 0.02 s
            // gives 6 degrees.
            H_Car.instance.forwardWheels[i].Rotate(Vector3.right, (Time.deltaTime * speed * 100), Space.Self);
        }
        for (int j = 0; j < H_Car.instance.backWheels.Length; j++)
        {
            H_Car.instance.backWheels[j].Rotate(Vector3.right, (Time.deltaTime * speed * 100), Space.Self);
        }
    }

    void Update()
    {
        if (H_Car.instance != null)
        {
            updateWheel(speed);
        }
        if (!hasDarkOut)
        {
            if (Input.GetMouseButtonDown(0))
            {
				isTouchDown = true;
            }
            // A skip needs a release that follows a press seen during the intro, not a lone
            // release.
            if (isTouchDown && Input.GetMouseButtonUp(0))
            {
                isSkip = true;
                imgBlack.animation.Play();
                Invoke("onImgBlackAnimOver", 2.0f);
                Invoke("onImgBlackAnimHalf", 0.7f);
                hasDarkOut = true;
            }
        }
    }

    private void onCarAnimOver()
    {
        // If a tap already started the fade, the timed fade is skipped.
        if (isSkip)
            return;

        imgBlack.animation.Play();
        Invoke("onImgBlackAnimOver", 2.0f);
        Invoke("onImgBlackAnimHalf", 0.7f);
        hasDarkOut = true;
    }

    private void onImgBlackAnimHalf()
    {

        // Puts the camera at eye height and resets it to the start yaw with zero pitch, hidden by
        // the half-dark fade.
        cameraCtrl.transform.position = new Vector3(0, 2.5f, 0);
        cameraCtrl.enabled = true;
        carHolder.gameObject.SetActiveRecursively(false);

        cameraCtrl.transform.eulerAngles = new Vector3(0, cameraCtrl.starEulerY, cameraCtrl.transform.eulerAngles.z);
        GameStateController.instance.init();
        cameraCtrl.cameraHolder.animation.Play("camera_in");
        animation.Stop();
    }

    private void onImgBlackAnimOver()
    {
        destroy();
    }
}
