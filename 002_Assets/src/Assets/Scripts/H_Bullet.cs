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
				Vector3 temp1 = (zombie.transform.position - transform.position).normalized;
				Vector3 temp2 = (Camera.main.transform.position - transform.position).normalized;
				Vector3 temp3 = Vector3.Cross(temp1, temp2);
				temp3 = Vector3.Cross(temp1, -temp3);
				transform.rotation = Quaternion.LookRotation(temp1, temp3);
		}
		
		void Update () {
				if (targetZombie != null) {
						direction = (targetLocalPos - transform.localPosition).normalized;
						transform.localPosition += direction * speed * Time.deltaTime;
						if (Vector3.Dot(startLocalPos - targetLocalPos, transform.localPosition - targetLocalPos) < 0) {
								targetZombie.onShoot(MonoInstance<H_Gun>.instance.property_damage);
								MonoInstance<H_Gun>.instance.recycleBullet(this);
						}
				}
		}
}
