/*
 * Holds a wheel at the world height it started at while its parent moves. The wheel hangs below
 * the parent only after the parent has lifted it more than maxOffset.
 */
using UnityEngine;

public class H_WheelSpring : MonoBehaviour {
    public Transform wheel;
    float wheelRadius;
    public float maxOffset = 0.15f;

    void Start()
    {
        wheelRadius = wheel.position.y;
    }
    void Update()
    {
        if (wheel.position.y < wheelRadius)
        {
            wheel.position = new Vector3(wheel.position.x, wheelRadius, wheel.position.z);
            wheel.localPosition = new Vector3(0, wheel.localPosition.y, 0);
        }
        else
        {
            // Once local y is at or below -maxOffset (0.15 by default), the wheel is left wherever
            // the parent carries it.
            if (wheel.localPosition.y > -maxOffset)
            {
                wheel.position = new Vector3(wheel.position.x, wheelRadius, wheel.position.z);
                wheel.localPosition = new Vector3(0, wheel.localPosition.y, 0);
            }
        }
    }

    public void reset()
    {
        wheel.localPosition = new Vector3(0,0,0);
    }
}
