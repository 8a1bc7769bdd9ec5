/*
 * Shows the nearest zombie of each level in each of four directions around the car, within a
 * warning range. Once a second, via the Regulator, updateState rebuilds these nearest picks from
 * ZombieListGetter's current zombies and places one marker per level and direction. It also lights
 * a direction flag only where zombies come from that side but none is in range yet. Every frame
 * the map turns opposite the camera's yaw. show refreshes at once rather than waiting for the next
 * tick.
 */
using UnityEngine;

public class Radar : MonoInstance<Radar> {

	public Transform leftPivot ;
	public Transform allHolder ;
	public Transform transCarDirection ;
	public Transform transMap ;
	public Animation scaner ;
	public Transform[] L1List ;
	public Transform[] L2List ;
	public Transform[] L3List ;
	public Transform cameraTrans ;
	public Renderer[] renderDirComingFlags ;
	/// <summary>
	/// A marker for a zombie at this distance sits at minDistance from the centre. setWarningRange
	/// adds this value to the range it is given.
	/// </summary>
	public const float zombieNearCarDistance = 4f ;
	private float warningDistance = 5f ;
	private Regulator timeRegulator = new Regulator(1f) ;
	private float sqrWarnigDistance ;
	/// <summary>
	/// These arrays are indexed by the creator's toCarDirection cast to int, so that value must lie
	/// between 0 and 3.
	/// </summary>
	private Zombie[] L1Zombies = new Zombie[4] ;
	private Zombie[] L2Zombies = new Zombie[4] ;
	private Zombie[] L3Zombies = new Zombie[4] ;
	private float[] L1MinSqrDistance = new float[4] ;
	private float[] L2MinSqrDistance = new float[4] ;
	private float[] L3MinSqrDistance = new float[4] ;
	private bool[] dirComingFlags = new bool[4] ;
	private float minDistance = 0.16f ;
	private float maxDistance = 0.47f ;

	private void Awake () {
		base.Awake() ;
		// Scales the pivot's x by the screen aspect divided by 1.6666666. At 1920x1080 (aspect
		// about 1.778) x grows by about 6.7%; an aspect equal to the constant leaves it unchanged.
		leftPivot.localPosition = new Vector3(leftPivot.localPosition.x * (float)Screen.width / (float)Screen.height / 1.6666666f,
			0f, 0f) ;
		hide() ;
		if (this.cameraTrans == null) {
			this.cameraTrans = Camera.main.transform ;
		}
		// A range of 20 gives a warningDistance of 24 and a squared threshold of 576.
		this.setWarningRange(20f) ;
		// The loop runs over L2List's length but also indexes L3List, so L3List must be at least
		// as long.
		for (int i = 0 ; i < this.L2List.Length ; i ++) {
			this.L2List[i].animation["radar_object_attack"].speed = 1.5f ;
			this.L2List[i].animation["radar_object_flash"].speed = 1.5f ;
			this.L3List[i].animation["radar_object_attack"].speed = 2f ;
			this.L3List[i].animation["radar_object_flash"].speed = 2f ;
		}
	}

	public void setWarningRange (float range) {
		warningDistance = range + zombieNearCarDistance ;
		sqrWarnigDistance = warningDistance * warningDistance ;
	}

	private void Update () {
		if (timeRegulator.isReady(Time.deltaTime)) {
			this.updateState() ;
		}
		updateCarDirection() ;
	}

	public void init (float startEulerY) {
		if (this.cameraTrans == null) {
			this.cameraTrans = Camera.main.transform ;
		}
		updateCarDirection() ;
	}

	public void show () {
		if (this.gameObject.active) {
			return ;
		}
		this.gameObject.SetActiveRecursively(true) ;
		this.scaner.Play() ;
		this.updateState() ;
	}

	public void hide () {
		if (!this.gameObject.active) {
			return ;
		}
		this.gameObject.SetActiveRecursively(false) ;
	}

	private void getMinDistanceZombie (Zombie[] zombies, float[] minSqrDistances, Zombie currentZombie) {
		if (currentZombie == null) {
			return ;
		}
		float sqrDistance = currentZombie.getPos().sqrMagnitude ;
		int index = (int)currentZombie.creator.toCarDirection ;
		// The minimums start at the squared warning distance. A zombie is kept only if it is
		// inside range and nearer than any earlier one in its direction, and keeping one clears
		// that direction's flag.
		if (sqrDistance < minSqrDistances[index]) {
			minSqrDistances[index] = sqrDistance ;
			zombies[index] = currentZombie ;
			this.dirComingFlags[index] = false ;
		}
	}

	private void updateState () {
		for (int i = 0 ; i < this.L1List.Length ; i ++) {
			this.L1Zombies[i] = null ;
			this.L2Zombies[i] = null ;
			this.L3Zombies[i] = null ;
			this.L1MinSqrDistance[i] = this.sqrWarnigDistance ;
			this.L2MinSqrDistance[i] = this.sqrWarnigDistance ;
			this.L3MinSqrDistance[i] = this.sqrWarnigDistance ;
			this.dirComingFlags[i] = false ;
		}
		// This pass marks every direction that has any zombie. The next pass clears the mark
		// wherever a zombie is in range, so flags stay lit only for zombies still far off.
		for (int i = 0 ; i < ZombieListGetter.instance.currentZombies.Count ; i ++) {
			int index = (int)ZombieListGetter.instance.currentZombies[i].creator.toCarDirection ;
			this.dirComingFlags[index] = true ;
		}
		for (int i = 0 ; i < ZombieListGetter.instance.currentZombies.Count ; i ++) {
			Zombie onceZombie = ZombieListGetter.instance.currentZombies[i] ;
			if (onceZombie.type == ObjectType.ZOMBIE_L1) {
				this.getMinDistanceZombie(this.L1Zombies, this.L1MinSqrDistance, onceZombie) ;
			} else if (onceZombie.type == ObjectType.ZOMBIE_L2) {
				this.getMinDistanceZombie(this.L2Zombies, this.L2MinSqrDistance, onceZombie) ;
			} else {
				this.getMinDistanceZombie(this.L3Zombies, this.L3MinSqrDistance, onceZombie) ;
			}
		}
		for (int i = 0 ; i < this.L1List.Length ; i ++) {
			this.setObjectState(this.L1Zombies[i], this.L1List[i]) ;
			this.setObjectState(this.L2Zombies[i], this.L2List[i]) ;
			this.setObjectState(this.L3Zombies[i], this.L3List[i]) ;
		}
		// Expects exactly four flag renderers, one per direction.
		for (int i = 0 ; i < 4 ; i ++) {
			this.renderDirComingFlags[i].enabled = this.dirComingFlags[i] ;
		}
	}

	private void setObjectState (Zombie nearZombie, Transform trans) {
		if (nearZombie != null) {
			trans.renderer.enabled = true ;
			// Animations play only at high quality; at other levels the marker is still shown and
			// moved.
			if (GameQuality.qualityLevel == QualityLevel.HIGH) {
				if (nearZombie.hasArriveCar) {
					trans.animation.Play("radar_object_attack") ;
				} else {
					trans.animation.Play("radar_object_flash") ;
				}
			}
			float distance = nearZombie.getPos().magnitude ;
			// Maps distance from zombieNearCarDistance to warningDistance onto
			// minDistance..maxDistance. With range 20, a zombie 14 away gives (14-4)/20 = 0.5 and
			// a radius of 0.16 + 0.31 × 0.5 = 0.315.
			float value = ((distance - zombieNearCarDistance) / (this.warningDistance - zombieNearCarDistance)) ;
			value = Mathf.Clamp01(value) ;
			float length = this.minDistance + (this.maxDistance - this.minDistance) * value ;
			Vector3 dir = nearZombie.getPos().normalized ;
			// Negates world x and puts world z on the marker's local y, projecting the ground
			// plane onto the radar face.
			trans.localPosition = new Vector3(-dir.x, dir.z, 0f) * length ;
		} else {
			trans.renderer.enabled = false ;
			trans.animation.Stop() ;
		}
	}

	private void updateCarDirection () {
		transMap.localEulerAngles = new Vector3(0f, 0f, -cameraTrans.eulerAngles.y) ;
	}
}
