/*
 * Sets a lens flare's brightness from the camera's heading and pitch. Brightness is full when the
 * camera's backward direction is within xLookAtEndAngle of world +X, and fades to zero by
 * xAlphaLerpEndAngle. Pitch above yAlphaLerpStarAngle then scales it down further.
 */
using UnityEngine;

public class LightRay : MonoBehaviour {
	
	public Transform cameraTransform;
	public LensFlare flare;
	public float xLookAtEndAngle = 45;//1/4PI
	public float xAlphaLerpEndAngle = 75;
	public float yAlphaLerpStarAngle = 15;
	public float yAlphaLerpEndAngle = 30;
	
	private static Vector3 STANDARD_FOWARD = Vector3.right;
	
	// Use this for initialization
	void Start () {
		if (cameraTransform == null)
		{
			cameraTransform = Camera.main.transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 ctrForWard = -cameraTransform.forward;
		// An angle of 0 means the camera faces world -X.
		float xAngle = Vector3.Angle(ctrForWard, STANDARD_FOWARD);
		
		float xColorFector = 1;
		if (xAngle < xLookAtEndAngle)
		{
			flare.brightness = 1;
		}
		else if (xAngle < xAlphaLerpEndAngle)
		{
			// Example with the defaults: 60 degrees gives (60 - 45) / 30 = 0.5, so brightness is
			// 0.5.
			xColorFector = (xAngle - xLookAtEndAngle) / (xAlphaLerpEndAngle - xLookAtEndAngle);
			xColorFector = Mathf.Clamp01(1 - xColorFector);
			flare.brightness = xColorFector;;
		}
		else
		{
			flare.brightness = 0;
		}
		
		if (xAngle < xAlphaLerpEndAngle)
		{
			float ctrEulerAngle = cameraTransform.eulerAngles.x;
			if (ctrEulerAngle > yAlphaLerpStarAngle)
			{
				// Pitch fades from 15 to 30 degrees; for example, 22.5 degrees halves the
				// heading-based brightness.
				flare.brightness = xColorFector * Mathf.Clamp01(1 - ((ctrEulerAngle - yAlphaLerpStarAngle) / (yAlphaLerpEndAngle - yAlphaLerpStarAngle)));
			}
			else if (ctrEulerAngle > yAlphaLerpEndAngle)
			{
				flare.brightness = 0;
			}
		}
	}
}
