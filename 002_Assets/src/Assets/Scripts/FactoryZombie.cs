/*
 * Tracks live zombies from a FactoryGroup in usingList. reset pools every live one, walking
 * backwards so that RemoveAt does not skip any entries.
 */
using UnityEngine;

public class FactoryZombie : FactoryGroup {
	// 怪物初始化
	public override GameObject create (object userData)
	{
		GameObject obj = base.create (userData);
		this.usingList.Add (obj);
		return obj;
	}
	// 怪物释放
	public override void recycle (GameObject oj)
	{
		//调用基类
		base.recycle (oj);
		// 应用列表释放
		this.usingList.Remove (oj);
	}
	// 怪物重置
	public override void reset () {
		// 重置所有
		for (int i = usingList.Count-1; i >= 0; --i) {
			// 基类重置
			base.recycle(usingList[i]);
			// 使用列表去除
			usingList.RemoveAt(i);
		}
	}
}
