/*
 * Limits live blood objects to three: while usingList holds three, create returns null until one
 * is recycled.
 */
using UnityEngine;

public class FactoryScreenBlood : FactoryBase {
	// 血液初始化
	public override GameObject create (object userData)
	{
		// 判断显示血液数量
		if (this.usingList.Count >= 3) {
			return null;
		}
		GameObject obj = base.create (userData);
		this.usingList.Add (obj);
		return obj;
	}
	// 血液回收
	public override void recycle (GameObject oj)
	{
		base.recycle (oj);
		this.usingList.Remove (oj);
	}
}
