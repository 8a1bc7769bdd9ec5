/*
 * Tracks the current highway section and hands out spawn parameters from it. Update adds the
 * taximeter's movement to distanceFlag and moves to the next section once distanceFlag exceeds the
 * section length. Each new section starts with a safety stretch and sets the car's normal speed;
 * in endless mode, running out of sections advances the stage. The getters draw block and zombie
 * types and spacings from the current section.
 */
using UnityEngine;
using System.Collections.Generic;

public class H_SectionController : MonoInstance<H_SectionController>
{

	public H_LevelData levelData;
	public H_SectionData[] sectionsData;
	
	public H_SectionData currentSection;

	
	public List<H_SectionData> endless_sectionsData;
	
	public int currentSectionIndex;
	/// <summary>
	/// Distance driven in the current section; set back to 0 on each switch.
	/// </summary>
	public float distanceFlag;
	
	/// <summary>
	/// False in the first section, and true at the start of each later section until safetyLength
	/// is covered.
	/// </summary>
	public bool isSafetySection;
	public bool isInterpolation = false;
	
	void Awake()
	{
		base.Awake();
		if(MonoInstance<H_GameStateController>.instance.isEndless)
		{
			endless_sectionsData = H_Data.getEndlessSections(0);
			currentSection = endless_sectionsData[currentSectionIndex];
		}else{
		
			levelData = H_Data.getLevelData(GameController.getHighwayLevelIndex());
			
			sectionsData = levelData.sectionList;
			currentSection = sectionsData[currentSectionIndex];
			
		}
	}
	
	// Use this for initialization
	void Start () 
	{
	
		MonoInstance<H_Car>.instance.setNormalSpeed(currentSection.carSpeed);
	}
	
	// Update is called once per frame
	void Update () 
	{
		distanceFlag += MonoInstance<H_Taximeter>.instance.deltaMove;
		if(isSafetySection && distanceFlag > currentSection.safetyLength)
		{
			isSafetySection = false;
		}
		if(distanceFlag > currentSection.length)
		{
			startNewSection();
		}
			
	}
	
	public void reset()
	{
		distanceFlag = 0;
		currentSectionIndex = 0;
		isSafetySection = false;
		if(MonoInstance<H_GameStateController>.instance.isEndless){
			endless_sectionsData = H_Data.getEndlessSections(0);
			currentSection = endless_sectionsData[currentSectionIndex];
		}else{
			currentSection = sectionsData[currentSectionIndex];
		}
		isInterpolation = false;
	}
	
	void startNewSection()
	{
		distanceFlag = 0;
		
		isSafetySection = true;
		
		currentSectionIndex++;
		if(MonoInstance<H_GameStateController>.instance.isEndless){
			if(currentSectionIndex >= endless_sectionsData.Count)
			{
				//跳到新的stage
				MonoInstance<H_GameStateController>.instance.endlessStage++;
				MonoInstance<H_GameStateController>.instance.onNewStage();
				
				// Past the last stage, the data alternates between the last two entries. With 5
				// entries, stage 5 uses index 3, stage 6 uses index 4, and stage 7 uses index 3
				// again.
				if(MonoInstance<H_GameStateController>.instance.endlessStage < H_Data.endless_DataList.Length)
				{
					endless_sectionsData = 
						H_Data.getEndlessSections(MonoInstance<H_GameStateController>.instance.endlessStage);
				}else{
				
					if(MonoInstance<H_GameStateController>.instance.endlessStage % 2 == 
						(H_Data.endless_DataList.Length %2)){
						endless_sectionsData = 
							H_Data.getEndlessSections(H_Data.endless_DataList.Length -2);
					}else{
						endless_sectionsData = 
							H_Data.getEndlessSections(H_Data.endless_DataList.Length -1);
					}
				}
					
				
				
				currentSectionIndex = 0;
				
				if(GameController.isLog){
					Debug.Log("new stage");
				}
			}
			currentSection = endless_sectionsData[currentSectionIndex];
		}else{
		
			// Outside endless mode, the last section repeats once reached.
			currentSectionIndex = Mathf.Clamp(currentSectionIndex, 0, sectionsData.Length - 1);
			currentSection = sectionsData[currentSectionIndex];
		}
			
		
		
		MonoInstance<H_Car>.instance.setNormalSpeed(currentSection.carSpeed);
	}
	
	public int getCreateAttackZombieType()
	{
		if(MathHelper.isProbabilityListAvaliable(currentSection.attackZombieTypeList))//有概率列表
		{
			return MathHelper.getRandomByProbalility(currentSection.attackZombieTypeList);
		}
	
	
		return -1;
	}
	
	public int getCreateRoadBlockType()
	{
		if(MathHelper.isProbabilityListAvaliable(currentSection.roadBlockTypeList))//有概率列表
		{
			return MathHelper.getRandomByProbalility(currentSection.roadBlockTypeList);
		}
	
	
		// -1 makes the block creator skip spawning.
		return -1;
	}
	
	public float getRoadBlockCreateSpace()
	{
		// The spacing range moves from the start range to the end range as the section progresses.
		Vector2 spaceRange = Vector2.Lerp(
							currentSection.roadBlockSpaceRangeStart, 
							currentSection.roadBlockSpaceRangeEnd, getSectionProgress());
			
		if(isSafetySection)
		{
			// During the safety stretch, the remaining safety distance is added to both ends. For
			// example, range (20,40) with safetyLength 50 and 10 driven gives (60,80).
			float dangerSafetoLength = Mathf.Clamp(
				currentSection.safetyLength - distanceFlag, 0, currentSection.safetyLength);
			
			
			spaceRange += dangerSafetoLength * Vector2.one;
			
		}
			
		
		float spaceToCreate = Random.Range(spaceRange.x, spaceRange.y);
		
		return spaceToCreate;
	}
	
	public float getAttackZombieCreateSpace()
	{
		Vector2 spaceRange = currentSection.attackZombieSpaceRange;
		
		float spaceToCreate = Random.Range(spaceRange.x, spaceRange.y);
		return spaceToCreate;
	}
	
	public float getBonusZombieCreateSpace()
	{
		Vector2 spaceRange = currentSection.bonusZombieSpaceRange;
		
		float spaceToCreate = Random.Range(spaceRange.x, spaceRange.y);
		return spaceToCreate;
	}
	
	float getSectionProgress()
	{
		return Mathf.Clamp01(distanceFlag / currentSection.length);
	}

}
