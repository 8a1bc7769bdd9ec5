/*
 * Tracks created objects in usingList. recycle destroys them and notifies PresetObjectController,
 * while reset pools every live object instead.
 */
using UnityEngine;

public class FactoryPresetObject : FactoryGroup {
	// 初始化
	public override GameObject create (object userData)
	{
		GameObject obj = base.create (userData);
		this.usingList.Add (obj);
		return obj;
	}
	// 控制释放
	public override void recycle (GameObject oj)
	{
		this.usingList.Remove (oj);
		Object.Destroy (oj);
		// 预支控制中添加到释放队列
		PresetObjectController.instance.onDestroyPreset (this.objectType);
	}

	public override void reset () {
		// 逆遍历
		for (int i = usingList.Count-1; i >= 0; --i) {
			base.recycle(usingList[i]);
			usingList.RemoveAt(i);
		}
	}
}
