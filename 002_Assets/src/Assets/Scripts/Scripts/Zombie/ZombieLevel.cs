/*
 * Runs the wave sequence of a level. Once startLevel sets readyToStartWave, Update counts up
 * timeFlag, then hands one wave's data to ZombieWave.startWave and disarms. onWaveEnd moves
 * waveIndex on and arms the next wave, or ends a normal level. Normal levels read waves in order
 * from levelData. Endless mode reads a 2D preset table of stages × waves and visits the stages in
 * a shuffled order kept in randomStageList. Timers freeze while zombie creation is paused or the
 * game is over.
 */
using UnityEngine;

public class ZombieLevel : MonoInstance<ZombieLevel>{
	
	public int waveIndex = 0;
	public bool readyToStartWave = false;
	public float timeFlag = 0;
	/// <summary>
	/// Reset to 0 each time a wave starts.
	/// </summary>
	public float timeStartWave = 0;//从第一个起始点开始怪物开始出来过到现在的时间
	private int[] randomStageList;
	
	public bool isFinnalWave = false;
	
	public ZombieLevelData levelData{
		get{
			return MonoInstance<GameStateController>.instance.levelData;
		}
	}
	
	void Start(){
		if(MonoInstance<GameStateController>.instance.isEndless){
			randomStageList = MathHelper.getRandomNoRepeatNums(ZombieData.endless_presetWaveList.GetLength(0));
			// The UI shows waves counting from 1, hence waveIndex + 1. Endless mode has no total.
			UIPlaying.instance.updateWaves(waveIndex + 1);
		}
		else{
			UIPlaying.instance.updateWaves(waveIndex + 1, levelData.waveDataList.Length);
		}
	}
	
	/// <summary>
	/// The wave stays disarmed until startLevel is called again.
	/// </summary>
	public void reset(){
		waveIndex = 0;
		readyToStartWave = false; 
		timeFlag = 0;
		timeStartWave = 0;
		
		MonoInstance<ZombieWave>.instance.isCreating = false;
		
		foreach(ZombieCreator creator in MonoInstance<ZombieWave>.instance.creatorList){
			creator.reset();
		}
		
		if(MonoInstance<GameStateController>.instance.isEndless){
			UIPlaying.instance.updateWaves(waveIndex + 1);
		}
		else{
			UIPlaying.instance.updateWaves(waveIndex + 1, levelData.waveDataList.Length);
		}
		isFinnalWave = false;
	}
	
	void Update () {
		if(MonoInstance<GameStateController>.instance.isPauseCreateZombie || MonoInstance<GameStateController>.instance.hasOver){
			return;
		}
		
		timeStartWave += Time.deltaTime;
		
		if(readyToStartWave){
			if(MonoInstance<GameStateController>.instance.isEndless){
				// Example: if the table has 5 waves per stage and waveIndex is 7, column 2 is
				// used. The row comes from the shuffled order, indexed by endlessStage and wrapped
				// with %.
				if(timeFlag > endlessWaveDelayTime){
					var stage = randomStageList[MonoInstance<GameStateController>.instance.endlessStage % randomStageList.Length];
					var currentPresetWaveIndex = waveIndex % ZombieData.endless_presetWaveList.GetLength(1);
					MonoInstance<ZombieWave>.instance.startWave(ZombieData.endless_presetWaveList[stage, currentPresetWaveIndex]);
					readyToStartWave = false;
					timeFlag = 0;
					timeStartWave = 0;
				}
				else{
					timeFlag += Time.deltaTime;
				}
			}
			else {
				// The index is clamped, so a start-time list shorter than the wave list reuses its
				// last delay for the later waves.
				if(timeFlag > levelData.waveStartTimeList[Mathf.Clamp(waveIndex, 0, levelData.waveStartTimeList.Length - 1)]){
					// Marks the last wave as it starts, before onWaveEnd moves waveIndex past the
					// end.
					if(waveIndex >= levelData.waveDataList.Length - 1){
						isFinnalWave = true;
					}
					MonoInstance<ZombieWave>.instance.startWave(levelData.waveDataList[Mathf.Clamp(waveIndex, 0, levelData.waveDataList.Length - 1)]);
					readyToStartWave = false;
					timeFlag = 0;
					timeStartWave = 0;
				}
				else{
					timeFlag += Time.deltaTime;
				}
			}
		}
	}
	private bool[] zombieClearTag = new bool[4];//L1_2_3_can respwan
	
	float endlessWaveDelayTime = 3;
	public void startLevel(){
		readyToStartWave = true;
		for(int i = 0;i < zombieClearTag.Length;i++){
			zombieClearTag[i] = false;
		}
	}
	
	/// <summary>
	/// The delay goes back to 3 seconds each time, and becomes 5 only after the last wave of an
	/// endless stage.
	/// </summary>
	public void onWaveEnd(){
		var showHint = true;
		endlessWaveDelayTime = 3;
		if(MonoInstance<GameStateController>.instance.isEndless){
			var stageWaveCount = ZombieData.endless_presetWaveList.GetLength(1);
			if(GameController.isLog){
				Debug.Log("stageWaveCount:" + stageWaveCount);
			}
			// True for the last wave of a stage. With 5 waves per stage, that is waveIndex 4, 9,
			// 14 and so on.
			if(waveIndex % stageWaveCount == stageWaveCount - 1){
				// When the current stage is the last in the shuffled order, a new order is drawn
				// before endlessStage increments, so the next lookup starts the new cycle.
				if(MonoInstance<GameStateController>.instance.endlessStage % randomStageList.Length == randomStageList.Length - 1){
					//最后一组preset了
					randomStageList = MathHelper.getRandomNoRepeatNums(ZombieData.endless_presetWaveList.GetLength(0));
				}
				MonoInstance<GameStateController>.instance.endlessStage++;
				if(GameController.isLog){
					Debug.Log("new stage");
				}
				
				MonoInstance<GameStateController>.instance.startNewStage();
				//show hint
				MonoInstance<InfoHintController>.instance.showStageEnd();
				// The stage-end hint replaces the wave-end hint.
				showHint = false;
				endlessWaveDelayTime = 5;
			}
		}
		
		
		waveIndex += 1;
		if(MonoInstance<GameStateController>.instance.isEndless){
			readyToStartWave = true;
			
			if(showHint){
				MonoInstance<InfoHintController>.instance.showWaveEnd();
			}
			UIPlaying.instance.updateWaves(waveIndex + 1);
		}
		else{
			// Past the last wave, the win is raised here only if the game isn't already over, so
			// it is never raised twice.
			if(waveIndex >= levelData.waveDataList.Length){
				//end
				if(!MonoInstance<GameStateController>.instance.hasOver){
					MonoInstance<GameStateController>.instance.onGameOver(true);
				}
			}
			else{
				readyToStartWave = true;
				if(showHint){
					MonoInstance<InfoHintController>.instance.showWaveEnd();
				}
				UIPlaying.instance.updateWaves(waveIndex + 1, levelData.waveDataList.Length);
			}
		}
		if(GameController.isLog){
			Debug.Log("onWaveEnd");
		}
	}
	
	/// <summary>
	/// True only when every wave has been started and ended and ZombieWave reports no zombies left.
	/// </summary>
	public bool checkIsOver(){
		return waveIndex >= levelData.waveDataList.Length && MonoInstance<ZombieWave>.instance.currentWaveAmounts <= 0;
	}
}
