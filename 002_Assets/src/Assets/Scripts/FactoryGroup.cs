/*
 * Pools several prefabs under one ObjectType, choosing the prefab by an index passed as user data
 * or at random. Each object's ObjectBase.type2 is tagged with that index, so idle objects are
 * matched back to the prefab they came from.
 */
using UnityEngine;
using System.Collections.Generic;

public class FactoryGroup : FactoryBase {

	/*物体预制体数组*/
	public GameObject[] prefabList;
	/*预支名字列表*/
	public string[] prefabNameList;

	public override GameObject create (object userData)
	{
		int index = 0;
		/*用户数据获取索引*/
		if (userData != null) {
			// userData must be a boxed int, because any other type fails this cast.
			index = (int)userData;
		} else {
			/*随机获取*/
			index = Random.Range (0, prefabList.Length);
		}
		/*超出预制体 则返回*/
		if (index >= prefabList.Length) {
			return null;
		}
		int i = 0;
		/*从可用列表中获取对象*/
		GameObject obj = findObjectFromList (this.usebleList, index, ref i);
		if (obj == null) {
			/*可用列表没有的话 实例化*/
			GameObject prefab = prefabList [index];
			obj = MonoBehaviour.Instantiate (prefab) as GameObject;
			/*工厂级别为基类的父节点*/
			obj.transform.parent = this.transform;
			/*获得自动回收标志*/
			AutoRecycler autoRecycler = obj.GetComponent<AutoRecycler> ();
			if (autoRecycler != null) {
				/*赋予回收类型*/
				autoRecycler.objectType = this.objectType;
			}
			/*回调*/
			onInstance (obj);
		} else {
			/*列表中有删除该对象*/
			this.usebleList.RemoveAt (i);
		}
		/*位置*/
		if (isPresetPos) {
			obj.transform.position = presetPos;
		}
		/*角度*/
		if (isPresetRotation) {
			obj.transform.rotation = presetRotation;
		}
		/*获得基类标志*/
		ObjectBase ob = obj.GetComponent<ObjectBase> ();
		if (ob != null) {
			/*设置基类类型 基类多态*/
			ob.type = this.objectType;
			/*ob的基类类型*/
			ob.type2 = index;
			if(!ob.isInit){
				ob.isInit = true;
				ob.init ();
			}
			/*显示*/
			ob.show ();
			/*重置*/
			ob.reset ();
		}
		return obj;
	}

	// 从列表中查找 
	public GameObject findObjectFromList(List<GameObject> list, int type2, ref int index){
		if (list == null) {
			return null;
		}
		for (int i = 0; i < list.Count; ++i) {
			GameObject obj = list [i];
			// 获得基类元素类脚本
			ObjectBase ob = obj.GetComponent<ObjectBase> ();
			if (ob != null && ob.type2 == type2) {
				index = i;
				return obj;
			}
		}
		return null;
	}
}
