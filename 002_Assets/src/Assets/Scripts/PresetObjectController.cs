using UnityEngine;

// 预制物体控制 关卡开始时摆放道具僵尸、道具箱、油桶
public class PresetObjectController : MonoInstance<PresetObjectController>
{
	// 摆放点
	public Transform[] presetPosList;
	// 无尽模式每个阶段的预制数量 (BONUS_ZOMBIE, BONUS_BOX, OIL_BOX)
	public int[] endlessPresetCountList = new int[]{2, 2, 2};
	private int[] currentPresetCountList;

	// 按数量生成 数量依次为 BONUS_ZOMBIE, BONUS_BOX, OIL_BOX
	public void createPresets(int[] presetCountList){
		if (presetCountList == null) {
			presetCountList = endlessPresetCountList;
		}
		currentPresetCountList = presetCountList;
		// 随机打乱摆放点
		int[] posIndexList = MathHelper.getRandomNoRepeatNums(presetPosList.Length);
		int posIndex = 0;
		for (int i = 0; i < presetCountList.Length; i++) {
			for (int j = 0; j < presetCountList[i] && posIndex < presetPosList.Length; j++) {
				Transform t = presetPosList[posIndexList[posIndex]];
				posIndex++;
				MonoInstance<FactoryController>.instance.create((ObjectType)((int)ObjectType.BONUS_ZOMBIE + i), t.position, t.rotation);
			}
		}
	}

	// 重新摆放本关的预制物体
	public void reset(){
		clearAll();
		createPresets(currentPresetCountList);
	}

	// 清除所有预制物体
	public void clearAll(){
		MonoInstance<FactoryController>.instance.clearType(ObjectType.BONUS_ZOMBIE);
		MonoInstance<FactoryController>.instance.clearType(ObjectType.BONUS_BOX);
		MonoInstance<FactoryController>.instance.clearType(ObjectType.OIL_BOX);
	}

	// 预制物体被摧毁
	public void onDestroyPreset(ObjectType type){
		if (GameController.isLog) {
			Debug.Log("preset destroyed:" + type);
		}
	}
}
