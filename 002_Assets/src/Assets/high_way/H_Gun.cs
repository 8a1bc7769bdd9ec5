/*
 * Fires bursts at zombies ahead of the car from a pool of 20 bullets. startShoot begins a burst.
 * Each frame, Update then turns the weapon holder toward the nearest zombie in range and fires
 * whenever the aim is within 3 degrees and the fire interval has passed. It picks a new target
 * when the current one dies or passes. Each shot spends part of H_Collector's collect, and the
 * burst ends when useCollect returns true. A muzzle flash flickers for 0.2 seconds after each
 * shot.
 */
using System;
using UnityEngine;


public class H_Gun : MonoInstance<H_Gun> {
    public int property_damage = 1;
    public float property_rate = 0.2f;
    public int property_magazineSize = 20;

    public int magazineSize;
    public H_Bullet[] bullets;
    public int bulletIndex;
    public Transform muzzle;
    public Transform weaponHolder;
    public bool isShooting;
    public float timeFlag;
    public H_Zombie currentZombie;

    public float rotateSpeed = 90;

    public Transform muzzleFlash;
    public float muzzleTimeFlag;
    public bool isMuzzleShowing;

    public Animation recoilAnimHolder;
    public GameObject[] bulletPrefabList;
    public GameObject bulletPrefab;

    
    private void Start() {
        // gunType indexes bulletPrefabList directly, so it must fall inside the list. All 20
        // pooled bullets start inactive under the gun.
        bulletPrefab = bulletPrefabList[GameController.gunType];
        int count = 20;
        bullets = new H_Bullet[count];
        for (int i = 0; i < count; i++) {
            GameObject go = Instantiate(bulletPrefab) as GameObject;
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.SetActiveRecursively(false);
            bullets[i] = go.GetComponent<H_Bullet>();
        }

        // Stored gun stats replace the inspector defaults, with damage and magazine size rounded
        // to whole numbers.
        if (GameController.isPropertyGetFromDataStore) {
            WeaponProperty p = GameController.getCurrentGunProperty();
            property_damage = Mathf.RoundToInt(p.damage);
            property_rate = p.rate;
            property_magazineSize = Mathf.RoundToInt(p.magazineSize);
        }
    }
    public bool startShoot() {
        // Returns false while a burst is running, so a second click neither refills nor retargets.
        if (isShooting) {
            return false;
        }
        magazineSize = property_magazineSize;
        currentZombie = getTagetZombie();
        isShooting = true;
        MonoInstance<H_TaskSystem>.instance.onShoot();
        MonoInstance<AudioController>.instance.play(AudioType.RELOAD);
        return true;
    }
    public void reset() {
        foreach (H_Bullet bullet in bullets) {
            bullet.gameObject.SetActiveRecursively(false);
            bullet.transform.parent = transform.parent;
        }
        isMuzzleShowing = false;
        muzzleFlash.gameObject.active = false;

        currentZombie = null;
        weaponHolder.localRotation = Quaternion.identity;
        magazineSize = 0;
        isShooting = false;
    }

    private void Update() {
        // The flash only advances while time runs, so during a pause it stays as it was; after 0.2
        // seconds it hides.
        if (isMuzzleShowing && Time.timeScale>0.01f) {
            muzzleTimeFlag += Time.deltaTime;
            if (muzzleTimeFlag < 0.2f) {
                muzzleFlash.localScale = Vector3.one * UnityEngine.Random.Range(0.5f, 1.5f);
                muzzleFlash.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 90f));
            } else {
                isMuzzleShowing = false;
                muzzleFlash.gameObject.active = false;
            }
        }
        // Once the car has arrived or died, aiming and firing stop, though the flash still
        // finishes.
        if (MonoInstance<H_Car>.instance.hasArrived || MonoInstance<H_Car>.instance.hasDie) {
            return;
        }
        if (!isShooting) {
            return;
        }
        // timeFlag keeps growing while the gun is not aimed, so the first shot after lining up
        // fires at once. With a rate of 0.2, later shots come at most about five per second.
        timeFlag += Time.deltaTime;
        if (currentZombie != null) {
            Quaternion q = Quaternion.LookRotation(currentZombie.transform.position - weaponHolder.position);
            // The holder turns toward the target by a share of deltaTime times 3 each frame, then
            // is flattened to yaw only.
            weaponHolder.rotation = Quaternion.Lerp(weaponHolder.rotation, q, Time.deltaTime * 3);
            weaponHolder.transform.localEulerAngles = new Vector3(0, weaponHolder.transform.localEulerAngles.y, 0);

            Vector3 v = currentZombie.transform.position - weaponHolder.position;
            // Aim is compared on the horizontal plane, ignoring height.
            if (Vector2.Angle(new Vector2(weaponHolder.forward.x, weaponHolder.forward.z), new Vector2(v.x, v.z)) < 3) {
                if (timeFlag > property_rate) {
                    timeFlag = 0;
                    shoot(currentZombie);
                }
            }

            // A target that dies or falls below z 50 is dropped and replaced, possibly by null.
            if (currentZombie.hasDie || currentZombie.transform.position.z < 50) {
                currentZombie = getTagetZombie();
            }
        }else {
            currentZombie = getTagetZombie();
        }
    }
    public H_Zombie getTagetZombie() {
        H_Zombie target = null;
        // Attack zombies between z 50 and 75 come first, taking the one with the lowest z. Bonus
        // zombies between 50 and 100 are searched only when none qualifies. With no match, null is
        // returned and Update searches again next frame.
        float minDistance = 1000;
        foreach (H_Zombie z in MonoInstance<H_ZombieCreator>.instance.usingAttackZombieList) {
            if (!z.hasDie) {
                if (z.transform.position.z > 50) {
                    if (z.transform.position.z < 75) {
                        if (z.transform.position.z < minDistance) {
                            target = z;
                            minDistance = z.transform.position.z;
                        }
                    }
                }
            }
        }
        if (target == null) {
            minDistance = 1000;
            foreach (H_Zombie z in MonoInstance<H_ZombieCreator>.instance.usingBonusZombieList) {
                if (!z.hasDie) {
                    if (z.transform.position.z > 50) {
                        if (z.transform.position.z < 100) {
                            if (z.transform.position.z < minDistance) {
                                target = z;
                                minDistance = z.transform.position.z;
                            }
                        }
                    }
                }
            }
        }
        return target;
    }
    public void shoot(H_Zombie zombie) {
        if (zombie == null) {
            return;
        }
        muzzleFlash.gameObject.active = true;
        muzzleTimeFlag = 0;
        isMuzzleShowing = true;


        // Bullets are reused round robin: with 20 in the pool, index 19 wraps to 0, so a bullet
        // still in flight can be taken again.
        H_Bullet bullet = bullets[bulletIndex];
        bulletIndex = (bulletIndex + 1) % bullets.Length;
        if (bullet == null) {
            return;
        }
        bullet.transform.position = transform.position;
        if (zombie != null) {
            // Parenting to the zombie makes the bullet follow it as it moves.
            bullet.transform.parent = zombie.transform;
        }
        bullet.gameObject.SetActiveRecursively(true);

        bullet.shoot(zombie);
        magazineSize--;

        // Each shot costs 1/property_magazineSize of the collect, which is 0.05 per shot with a
        // magazine of 20. The burst ends when useCollect returns true, not when magazineSize runs
        // out.
        if (MonoInstance<H_Collector>.instance.useCollect(1f / property_magazineSize)) {
            isShooting = false;
        }
        MonoInstance<AudioController>.instance.play(AudioType.GUN_FIRE);

        recoilAnimHolder.Play();
    }
    /// <summary>
    /// Recycled bullets go under the gun's parent rather than the gun itself, the same as in reset.
    /// </summary>
    public void recycleBullet(H_Bullet bullet) {
        bullet.gameObject.SetActiveRecursively(false);
        bullet.transform.parent = transform.parent;
    }
}
