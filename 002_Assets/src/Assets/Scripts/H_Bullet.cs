/*
 * A bullet that moves in its parent's local space toward a fixed point one unit up from the
 * parent's origin. On passing that point it applies the gun's damage to the target zombie and
 * hands itself back to the gun for reuse.
 */
using UnityEngine;

public class H_Bullet : MonoBehaviour {
		public H_Zombie targetZombie;
		private Vector3 targetLocalPos = new Vector3(0, 1, 0);
		public Vector3 startLocalPos;
		public float distanceToAlive, timeToAlive;
		public float distanceFlag, timeFlag;
		public float speed = 100f;
		public Vector3 direction;

		public void reset () {
				distanceFlag = 0;
				timeFlag = 0;
		}
		
		public void shoot (H_Zombie zombie) {
				targetZombie = zombie;
				startLocalPos = transform.localPosition;
				Vector3 toZombie = (zombie.transform.position - transform.position).normalized;
				Vector3 toCamera = (Camera.main.transform.position - transform.position).normalized;
				// The two cross products give an up vector that is perpendicular to the flight
				// direction and lies in the plane holding the zombie and camera directions, so the
				// bullet's face turns toward the camera.
				Vector3 up = Vector3.Cross(toZombie, toCamera);
				up = Vector3.Cross(toZombie, -up);
				transform.rotation = Quaternion.LookRotation(toZombie, up);
		}
		
		void Update () {
				if (targetZombie != null) {
						direction = (targetLocalPos - transform.localPosition).normalized;
						transform.localPosition += direction * speed * Time.deltaTime;
						// A negative dot product means the bullet is now on the far side of the
						// target point from where it started, which catches overshoot at high
						// speed.
						if (Vector3.Dot(startLocalPos - targetLocalPos, transform.localPosition - targetLocalPos) < 0) {
								targetZombie.onShoot(MonoInstance<H_Gun>.instance.property_damage);
								MonoInstance<H_Gun>.instance.recycleBullet(this);
						}
				}
		}
}
