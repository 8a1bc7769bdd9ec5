/*
 * Places bonus zombies, bonus boxes and oil boxes at preset points when a level starts, creating
 * them through FactoryController. Only points lying in a direction the camera may look at are
 * used, and they are shuffled so each point is used at most once. The counts are remembered, so
 * reset can clear the three object types and place them again.
 */
using UnityEngine;
using System.Collections.Generic;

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
		// Null means endless mode, which uses the inspector counts.
		if (presetCountList == null) {
			presetCountList = endlessPresetCountList;
		}
		currentPresetCountList = presetCountList;
		// 只用能看到的方向上的摆放点
		List<Transform> posList = new List<Transform>();
		foreach (Transform t in presetPosList) {
			if (canLook(t.position)) {
				posList.Add(t);
			}
		}
		// 随机打乱摆放点
		int[] posIndexList = MathHelper.getRandomNoRepeatNums(posList.Count);
		int posIndex = 0;
		// Slot i creates ObjectType BONUS_ZOMBIE + i, so the count list must follow ObjectType
		// order from BONUS_ZOMBIE. Placement stops when the points run out, so later types may get
		// fewer. Example: {1, 2, 0} places one bonus zombie and two bonus boxes.
		for (int i = 0; i < presetCountList.Length; i++) {
			for (int j = 0; j < presetCountList[i] && posIndex < posList.Count; j++) {
				Transform t = posList[posIndexList[posIndex]];
				posIndex++;
				MonoInstance<FactoryController>.instance.create((ObjectType)((int)ObjectType.BONUS_ZOMBIE + i), t.position, t.rotation);
			}
		}
	}

	// 摆放点所在方向是否在限制的视角内
	bool canLook(Vector3 pos){
		GameStateController gsc = MonoInstance<GameStateController>.instance;
		if (!gsc.isClampCameraAngle) {
			return true;
		}
		CarDirection dir;
		// The direction comes from the larger of |x| and |z| of the world position, with ties
		// going to z. Example: (3, 0, -5) is BACK.
		if (Mathf.Abs(pos.z) >= Mathf.Abs(pos.x)) {
			dir = pos.z > 0 ? CarDirection.FORWARD : CarDirection.BACK;
		} else {
			dir = pos.x > 0 ? CarDirection.RIGHT : CarDirection.LEFT;
		}
		return System.Array.IndexOf(gsc.canLookDirections, dir) >= 0;
	}

	// 重新摆放本关的预制物体
	public void reset(){
		clearAll();
		// Before any createPresets call the stored counts are null, so this falls back to the
		// endless counts.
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
