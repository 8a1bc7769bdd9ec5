/*
 * Tracks the distance the car covers and turns it into gameplay triggers: registered distance
 * events, periodic bonus boxes, distance notices and, in career mode, arrival at the end of the
 * route. Update computes the car speed times the frame time. It adds this to distance only while
 * game progress isn't paused, then checks the event list, the mode-specific milestones and the
 * bonus-box counter in turn. In career mode, events and bonus boxes stop once willArrive is set,
 * 300 m before the end. reset restores the per-run state so the same object can run another round.
 */
using UnityEngine;
using System.Collections.Generic;

public class H_Taximeter : MonoInstance<H_Taximeter>
{
    /// <summary>
    /// Length of the final empty stretch in career mode. It is also how far ahead the distance
    /// notice is placed and how early endless notices fire.
    /// </summary>
    public const float FINNAL_NEED_EMPTY_DISTANCE = 300;

    public float totalMeters = 2000;
    public float needRunMeters;
    public float needRemainMeters = 950;
    public bool hasArrived;
    /// <summary>
    /// Starts at -300, so the first endless 3D notice fires at distance 700, 300 before the 1000
    /// mark, matching the notice's placement 300 ahead.
    /// </summary>
    float currentFlagBase_3DNotice = -FINNAL_NEED_EMPTY_DISTANCE;
    float currentFlagBase_uiNotice;

    public List<DistanceEventObject> distanceEventOjList = new List<DistanceEventObject>();

    public float distanceCreateBonusBoxFlag;
    public float distanceCreateBonusBox;
    Vector2 bonusBoxCreateRange = new Vector2(900,1000);
    public H_BonusBox bounsBox;

    public bool willArrive;
    public GameObject ojTaxiemeterNotice;

    public float distance;
    public float deltaMove;

    bool needHintNewRecord;

    void Start()
    {
        distance = 0;
        if (!MonoInstance<H_GameStateController>.instance.isEndless)
        {
            // The career route length is the sum of all section lengths plus the final empty
            // stretch; sections of 1000 and 1500 give a needRunMeters of 2800.
            for (int i = 0; i < MonoInstance<H_SectionController>.instance.sectionsData.Length; i++)
            {
                needRunMeters += MonoInstance<H_SectionController>.instance.sectionsData[i].length;
            }
            needRunMeters += FINNAL_NEED_EMPTY_DISTANCE;
        }
        totalMeters = needRunMeters + needRemainMeters;
        distanceCreateBonusBox = Random.Range(bonusBoxCreateRange.x, bonusBoxCreateRange.y);

        needHintNewRecord = true;
        // No new-record hint is shown while no endless record exists yet, that is, while the
        // stored maximum is 0.
        if (GameData.endless_H_max_distance == 0)
        {
            needHintNewRecord = false;
        }
    }

    public void reset()
    {
        willArrive = false;
        hasArrived = false;
        animation.Stop();
        transform.position = new Vector3(transform.position.x, 1.1f, transform.position.z);

        distance = 0;
        deltaMove = 0;
        currentFlagBase_3DNotice = -FINNAL_NEED_EMPTY_DISTANCE;
        currentFlagBase_uiNotice = 0;

        bounsBox.hide();
        // Walks backwards so RemoveAt doesn't shift entries not yet visited; one-shot events are
        // dropped and repeating ones are rearmed for the new run.
        for (int i = distanceEventOjList.Count - 1; i >= 0; i--)
        {
            if (distanceEventOjList[i].isOnceNotify)
            {
                distanceEventOjList.RemoveAt(i);
            }
            else
            {
                distanceEventOjList[i].reset();
            }
        }

        if (!MonoInstance<H_GameStateController>.instance.isEndless)
        {
            H_UIPlaying.instance.refreshCareerProgress(0);
        }
        ojTaxiemeterNotice.SetActiveRecursively(false);
        needHintNewRecord = true;
        if (GameData.endless_H_max_distance == 0)
        {
            needHintNewRecord = false;
        }
    }

    public void registerDistanceEvent(DistanceEventObject eventOj)
    {
        distanceEventOjList.Add(eventOj);
    }

    void Update()
    {
        // deltaMove is computed even while paused and is still passed to the task system below;
        // only distance, the events and the bonus counter skip paused frames.
        deltaMove = H_Car.speed_Z * Time.deltaTime;
        if (!MonoInstance<H_GameStateController>.instance.isPauseGameProgress)
        {
            distance += deltaMove;
            H_UIPlaying.instance.refreshDistance(distance);
        }

        MonoInstance<H_TaskSystem>.instance.onDistanceUpdate(deltaMove);

        if (!willArrive && !MonoInstance<H_GameStateController>.instance.isPauseGameProgress)
        {
            for (int i = distanceEventOjList.Count - 1; i >= 0; i--)
            {
                if (distanceEventOjList[i].isReady(deltaMove))
                {
                    distanceEventOjList[i].onDistance();
                    if (distanceEventOjList[i].isOnceNotify)
                    {
                        distanceEventOjList.RemoveAt(i);
                    }
                    else
                    {
                        distanceEventOjList[i].reset();
                    }
                }
            }
        }

        if (MonoInstance<H_GameStateController>.instance.isEndless)
        {
            // Fires once at least 1000 m have passed since the last notice. The flag takes the
            // current distance rather than a multiple of 1000, so overshoot carries forward:
            // firing at 1003 puts the next one at 2003 or later.
            if (distance - currentFlagBase_3DNotice >= 1000)
            {
                currentFlagBase_3DNotice = distance;
                ojTaxiemeterNotice.SetActiveRecursively(true);
                ojTaxiemeterNotice.transform.position = new Vector3(0, 0, FINNAL_NEED_EMPTY_DISTANCE);
            }

            if (distance - currentFlagBase_uiNotice >= 1000)
            {
                currentFlagBase_uiNotice = distance;
                H_UIPlaying.instance.showDistanceHint(distance);
            }

            // Shown once per run, on the first frame the distance exceeds the stored endless best.
            if (needHintNewRecord && distance > GameData.endless_H_max_distance)
            {
                needHintNewRecord = false;
                H_UIPlaying.instance.showNewRecord();
            }
        }
        else
        {
            // Arrival happens once, after the full route including the empty stretch. willArrive
            // is set earlier, when only the last 300 m remain, for example at 2500 for a
            // needRunMeters of 2800.
            if (!hasArrived && distance > needRunMeters)
            {
                hasArrived = true;
                MonoInstance<H_Car>.instance.onArrive();
            }

            if (!willArrive && distance > needRunMeters - FINNAL_NEED_EMPTY_DISTANCE)
            {
                willArrive = true;
                ojTaxiemeterNotice.SetActiveRecursively(true);
                ojTaxiemeterNotice.transform.position = new Vector3(0, 0, FINNAL_NEED_EMPTY_DISTANCE);
            }
        }

        if (!MonoInstance<H_GameStateController>.instance.isPauseGameProgress)
        {
            distanceCreateBonusBoxFlag += deltaMove;
        }
        // The counter keeps growing after willArrive, but no box spawns then. Each spawn resets
        // it, draws a new gap between 900 and 1000 m and places the box at z 200.
        if (!willArrive && !MonoInstance<H_GameStateController>.instance.isPauseGameProgress && distanceCreateBonusBoxFlag > distanceCreateBonusBox)
        {
            distanceCreateBonusBoxFlag = 0;
            distanceCreateBonusBox = Random.Range(bonusBoxCreateRange.x, bonusBoxCreateRange.y);
            bounsBox.show(new Vector3(H_CreatePosHelper.getRandomXPos(200), 0, 200));
        }

        if (!MonoInstance<H_GameStateController>.instance.isEndless)
        {
            // Career progress ratio: 1400 of 2800 m gives 0.5, and it can pass 1 after arrival.
            H_UIPlaying.instance.refreshCareerProgress(distance / needRunMeters);
        }
    }
}
