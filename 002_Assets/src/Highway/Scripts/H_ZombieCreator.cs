/*
 * Pools attack and bonus zombies and spawns them as the taximeter reports distance. Start
 * registers two distance events whose spacing comes from H_SectionController. It also prewarms
 * five bonus zombies and four of each attack prefab; later spawns take from the stored lists or
 * instantiate when none fits. Attack zombies are capped at two per road side through
 * leftCreatedCount and rihgtCreatedCount, which recycle lowers again. Zombies move between the
 * stored and using lists through the create methods, recycle, reset and clearNearCarZombie.
 */
using UnityEngine;
using System.Collections.Generic;

public class H_ZombieCreator : MonoInstance<H_ZombieCreator> {

    public GameObject[] attackZombiePrefabList;
    int attackZombieType = 0;
    public int leftCreatedCount = 0;
    public int rihgtCreatedCount = 0;
    public GameObject bonusZombiePrefab;

    /// <summary>
    /// Inactive pooled zombies; the using lists hold the ones in play.
    /// </summary>
    public List<H_Zombie> storedAttackZombieList = new List<H_Zombie>();
    public List<H_Zombie> usingAttackZombieList = new List<H_Zombie>();
    public float startCreateDistance = 100;
    public DistanceEventObject eventOjCreateAttackZombie;

    public List<H_Zombie> storedBonusZombieList = new List<H_Zombie>();
    public List<H_Zombie> usingBonusZombieList = new List<H_Zombie>();
    public DistanceEventObject eventOjCreateBounusZombie;

    void Start()
    {
        // Each event gets its first distance now and a callback for later ones. That callback also
        // sets attackZombieType, so the type spawned at an event is the one chosen when that event
        // was scheduled.
        eventOjCreateAttackZombie = new DistanceEventObject(new DistanceEventObject.DistanceEvent(onDistanceCreateAttackZombie), getCreateAttackZombieDistance(), false, new DistanceEventObject.GetNextDistanceMethod(getCreateAttackZombieDistance));
        MonoInstance<H_Taximeter>.instance.registerDistanceEvent(eventOjCreateAttackZombie);

        eventOjCreateBounusZombie = new DistanceEventObject(new DistanceEventObject.DistanceEvent(onDistanceCreateBonusZombie), getCreateBonusZombieDistance(), false, new DistanceEventObject.GetNextDistanceMethod(getCreateBonusZombieDistance));
        MonoInstance<H_Taximeter>.instance.registerDistanceEvent(eventOjCreateBounusZombie);

        // Runs before prewarming while every list is still empty, so here it only zeroes the side
        // counters.
        reset();

        //init bonus zombie
        for (int i = 0; i < 5; i++)
        {
            GameObject ojZombie = (GameObject)Instantiate(bonusZombiePrefab);
            if (ojZombie != null)
            {
                ojZombie.transform.parent = transform;
                ojZombie.SetActiveRecursively(false);

                H_Zombie zombie = ojZombie.GetComponent<H_Zombie>();
                storedBonusZombieList.Add(zombie);
            }
        }

        //init attack zombie
        for (int i = 0; i < attackZombiePrefabList.Length; i++)
        {
            // createAttackZombie uses attackZombieType both as the type to match in the pool and
            // as an index into this prefab array.
            for (int j = 0; j < 4; j++)
            {
                GameObject ojZombie = (GameObject)Instantiate(attackZombiePrefabList[i]);
                if (ojZombie != null)
                {
                    ojZombie.transform.parent = transform;
                    ojZombie.SetActiveRecursively(false);

                    H_Zombie zombie = ojZombie.GetComponent<H_Zombie>();
                    storedAttackZombieList.Add(zombie);
                }
            }
        }
    }

    public void reset()
    {
        leftCreatedCount = 0;
        rihgtCreatedCount = 0;

        foreach (H_Zombie zombie in usingAttackZombieList)
        {
            zombie.gameObject.SetActiveRecursively(false);
            storedAttackZombieList.Add(zombie);
            // Attack zombies are reparented under the creator on return; bonus zombies below keep
            // their current parent.
            zombie.transform.parent = transform;

            if (zombie.healthProgress != null)
            {
                MonoInstance<FactoryController>.instance.recycle(ObjectType.HEALTH_PROGRESS, zombie.healthProgress.gameObject);
            }
        }
        usingAttackZombieList.Clear();

        foreach (H_Zombie zombie in usingBonusZombieList)
        {
            zombie.gameObject.SetActiveRecursively(false);
            storedBonusZombieList.Add(zombie);
        }
        usingBonusZombieList.Clear();
    }

    public void onDistanceCreateAttackZombie()
    {
        // Both kinds of zombie spawn at z 150.
        createAttackZombie(150);
    }
    public float getCreateAttackZombieDistance()
    {
        attackZombieType = MonoInstance<H_SectionController>.instance.getCreateAttackZombieType();
        return MonoInstance<H_SectionController>.instance.getAttackZombieCreateSpace();
    }

    public void onDistanceCreateBonusZombie()
    {
        createBonusZombie(150);
    }
    public float getCreateBonusZombieDistance()
    {
        return MonoInstance<H_SectionController>.instance.getBonusZombieCreateSpace();
    }

    public void createBonusZombie(float zPos)
    {
        H_Zombie zombie = null;
        if (storedBonusZombieList.Count == 0)
        {
            GameObject ojZombie = (GameObject)Instantiate(bonusZombiePrefab);
            if (ojZombie != null)
            {
                zombie = ojZombie.GetComponent<H_Zombie>();
                if (zombie == null)
                {
                    return;
                }
                ojZombie.transform.parent = transform;
            }
        }
        else
        {
            zombie = storedBonusZombieList[0];
            storedBonusZombieList.RemoveAt(0);
        }

        // setPos, isBonusZombie and isInLeft come before reset, which reads the position as
        // startPos, the bonus flag for jumping and the starting state, and the side for facing.
        zombie.gameObject.SetActiveRecursively(true);
        zombie.isBonusZombie = true;
        zombie.setPos(new Vector3(H_CreatePosHelper.getRandomXPos(zPos), 0, zPos));

        zombie.reset();
        usingBonusZombieList.Add(zombie);
    }

    void createAttackZombie(float zPos)
    {
        if (!canCreate())
        {
            return;
        }
        H_Zombie zombie = null;
        // Takes the first stored zombie of the wanted type; RemoveAt is fine inside the loop
        // because the loop breaks right after it.
        for (int i = 0; i < storedAttackZombieList.Count; i++)
        {
            if (attackZombieType == storedAttackZombieList[i].type)
            {
                zombie = storedAttackZombieList[i];
                storedAttackZombieList.RemoveAt(i);
                break;
            }
        }

        if (zombie == null)
        {
            GameObject ojZombie = (GameObject)Instantiate(attackZombiePrefabList[attackZombieType]);
            ojZombie.transform.parent = transform;
            zombie = ojZombie.GetComponent<H_Zombie>();
        }

        usingAttackZombieList.Add(zombie);
        zombie.gameObject.SetActiveRecursively(true);

        zombie.isInLeft = isCreateLeft();
        zombie.setPos(new Vector3(H_CreatePosHelper.getOneSideRandomXPos(zPos, zombie.isInLeft), 0, zPos));
        zombie.isBonusZombie = false;
        zombie.reset();
    }
    /// <summary>
    /// Refuses when the scheduled type is negative or when both sides already hold two zombies.
    /// </summary>
    bool canCreate()
    {
        if (attackZombieType < 0)
        {
            return false;
        }
        if (leftCreatedCount >= 2 && rihgtCreatedCount >= 2)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// A full side forces the other side; otherwise it is a coin flip, and the chosen side's
    /// counter goes up. With left 2 and right 1 it picks right, which brings right to 2, and
    /// canCreate then refuses.
    /// </summary>
    bool isCreateLeft()
    {
        bool isLeft = false;
        if (leftCreatedCount >= 2)
        {
            isLeft = false;
        }
        else if (rihgtCreatedCount >= 2)
        {
            isLeft = true;
        }
        else if (Random.Range(0, 2) == 0)
        {
            isLeft = true;
        }
        if (isLeft)
        {
            leftCreatedCount++;
        }
        else
        {
            rihgtCreatedCount++;
        }
        return isLeft;
    }

    public void recycle(H_Zombie zombie)
    {
        if (zombie.bloodParticle != null)
        {
            zombie.bloodParticle.Stop();
        }

        zombie.hideHealthProgress();

        // A zombie already in its stored list is left alone, so a second recycle neither
        // duplicates it nor lowers a side counter twice.
        if (zombie.isBonusZombie)
        {
            if (storedBonusZombieList.Contains(zombie))
            {
                if (GameController.isLogWarning)
                {
                    Debug.LogWarning("has stored this zombie");
                }
                return;
            }
            zombie.gameObject.SetActiveRecursively(false);

            usingBonusZombieList.Remove(zombie);
            storedBonusZombieList.Add(zombie);
        }
        else
        {
            if (storedAttackZombieList.Contains(zombie))
            {
                if (GameController.isLogWarning)
                {
                    Debug.LogWarning("has stored this zombie");
                }
                return;
            }
            zombie.gameObject.SetActiveRecursively(false);

            usingAttackZombieList.Remove(zombie);
            storedAttackZombieList.Add(zombie);

            if (zombie.isInLeft)
            {
                leftCreatedCount--;
            }
            else
            {
                rihgtCreatedCount--;
            }

            //fix count
            if (leftCreatedCount <= 0)
            {
                leftCreatedCount = 0;
            }
            if (rihgtCreatedCount <= 0)
            {
                rihgtCreatedCount = 0;
            }
        }
    }

    public void destroyAll()
    {
        destroyList(storedAttackZombieList);
        destroyList(usingAttackZombieList);
        destroyList(storedBonusZombieList);
        destroyList(usingBonusZombieList);

        storedAttackZombieList.Clear();
        usingAttackZombieList.Clear();
        storedBonusZombieList.Clear();
        usingBonusZombieList.Clear();
    }

    void destroyList(List<H_Zombie> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].hideHealthProgress();
            Destroy(list[i].gameObject);
        }
    }

    /// <summary>
    /// Recycles every active zombie nearer than z 30. The loops run backwards because recycleZombie
    /// removes the zombie from the list being walked.
    /// </summary>
    public void clearNearCarZombie()
    {
        float minDistance = 30;

        for (int i = usingBonusZombieList.Count - 1; i >= 0; i--)
        {
            H_Zombie zombie = usingBonusZombieList[i];
            if (zombie.transform.position.z < minDistance)
            {
                zombie.recycleZombie();
            }
        }

        for (int i = usingAttackZombieList.Count - 1; i >= 0; i--)
        {
            H_Zombie zombie = usingAttackZombieList[i];
            if (zombie.transform.position.z < minDistance)
            {
                zombie.recycleZombie();
            }
        }
    }
}
