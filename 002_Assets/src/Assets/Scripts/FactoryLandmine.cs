/*
 * Keeps a usingList of live landmines by adding each created one and removing it again when it is
 * recycled.
 */
using UnityEngine;

// 地雷管理
public class FactoryLandmine : FactoryBase {
	// 初始化
	public override GameObject create (object userData)
	{
		// 产生地雷
		GameObject obj = base.create (userData);
		this.usingList.Add (obj);
		return obj;
	}
	// 地雷回收
	public override void recycle (GameObject oj)
	{
		base.recycle (oj);
		this.usingList.Remove (oj);
	}
}
