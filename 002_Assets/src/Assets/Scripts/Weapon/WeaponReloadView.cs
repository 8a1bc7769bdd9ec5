/*
 * Shows a spinning reload indicator while an emitter reloads, and hides the aim in the meantime.
 */
using UnityEngine;


public class WeaponReloadView : MonoInstance<WeaponReloadView>
{
    public Transform[] reloadViewList;
    public float[] rotateSpeedList;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        for (int i = 0; i < reloadViewList.Length; i++)
        {
            // Each transform spins at the speed with the same index, so both arrays must match in
            // length.
            reloadViewList[i].Rotate(Vector3.forward, rotateSpeedList[i] * Time.deltaTime, Space.Self);
        }

    }


    public void reset()
    {

        gameObject.SetActiveRecursively(false);
    }



    public void show()
    {

        gameObject.SetActiveRecursively(true);

        MonoInstance<Aim>.instance.setVisble(false);
    }



    public void hide()
    {

        // Hiding the indicator makes the aim visible again.
        gameObject.SetActiveRecursively(false);

        MonoInstance<Aim>.instance.setVisble(true);
    }


}
