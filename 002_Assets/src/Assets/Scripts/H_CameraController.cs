/*
 * Moves the camera through three timed motions in Update: an intro from a feature pose back to the
 * start pose, a deceleration forward after the car dies, and a return to the start pose that then
 * starts the car driving. The intro and the return share timeFlag. LateUpdate separately eases a
 * holder sideways after the car.
 */
using UnityEngine;

public class H_CameraController : MonoInstance<H_CameraController> {
	
		private bool isCarDie, isShowFeature, isBack;
		public AnimationCurve curve;
		public Transform xMoveHolder, featureTrans;
		private Vector3 originPos, startBackPos;
		private Quaternion originRotation;
		private float accelerate, speed, slowDownDistance = 50;
		private float backToOriginTime = 2f, featureTime = 2f, timeFlag;
		public float deltaFactor = 5f;
		
		/// <summary>
		/// The start pose is stored before jumping to the feature pose, so the camera stays there
		/// until showFeature animates it back.
		/// </summary>
		new void Awake () {
				base.Awake();
				originPos = transform.position;
				originRotation = transform.rotation;
				transform.position = featureTrans.position;
				transform.rotation = featureTrans.rotation;
		}
		
		public void reset () {
				transform.position = originPos;
				isCarDie = false;
		}
		
		void Update () {
				if (isShowFeature) {
						timeFlag += Time.deltaTime;
						if (timeFlag > featureTime) {
								isShowFeature = false;
						}
						float factor = curve.Evaluate(timeFlag/featureTime);
						transform.position = Vector3.Lerp(featureTrans.position, originPos, factor);
						transform.rotation = Quaternion.Lerp(featureTrans.rotation, originRotation, factor);
				}
				if (isCarDie) {
						speed -= Time.deltaTime * accelerate;
						if (speed < 0) {
								speed = 0;
								isCarDie = false;
						} else {
								transform.position += Vector3.forward * speed * Time.deltaTime;
						}
				}
				if (isBack) {
						timeFlag += Time.deltaTime;
						if (timeFlag > backToOriginTime) {
								timeFlag = backToOriginTime;
								isBack = false;
								transform.position = originPos;
								MonoInstance<H_Car>.instance.startDrive();
						} else {
								transform.position = Vector3.Lerp(startBackPos, originPos, curve.Evaluate(timeFlag/backToOriginTime));
						}
				}
		}
		
		public void LateUpdate () {
				// deltaFactor drifts back toward 5, so a raised value only briefly speeds up the
				// sideways follow.
				deltaFactor = Mathf.Lerp(deltaFactor, 5f, Time.deltaTime * 1f);
				// The holder follows 70% of the car's x; for example, a car at x = 10 pulls the
				// holder toward x = 7.
				xMoveHolder.localPosition = new Vector3(Mathf.Lerp(xMoveHolder.localPosition.x, MonoInstance<H_Car>.instance.transform.position.x * 0.7f, Time.deltaTime * deltaFactor), 0, 0);
		}
		
		public void startCarDieMove (float startSpeed) {
				isCarDie = true;
				// This uses a = v²/2d, so the camera stops after exactly slowDownDistance; for
				// example, a start speed of 20 gives a = 4 and a stop after 5 s and 50 units.
				accelerate = startSpeed * startSpeed / (2 * slowDownDistance);
				speed = startSpeed;
		}
		
		public void backToOrigin () {
				isBack = true;
				startBackPos = transform.position;
				timeFlag = 0;
				isCarDie = false;
		}
		
		public void showFeature () {
				isShowFeature = true;
				timeFlag = 0;
		}
}
