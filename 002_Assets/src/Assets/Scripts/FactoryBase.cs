/*
 * Pools GameObjects of one ObjectType: create hands out an idle object from usebleList or
 * instantiates the prefab when none is idle, and recycle hides an object and returns it to
 * usebleList for reuse. Placement comes from the preset flags, which FactoryController sets just
 * before each create call. Base create never adds to usingList; subclasses that track live objects
 * do that themselves, and destroyAll tears down both lists.
 */
using System.Collections.Generic;
using UnityEngine;

// 工厂类基类 控制实例化 回收对象
public class FactoryBase : MonoBehaviour
{
	public FactoryController factoryCtrl;
	public ObjectType objectType;
	public int maxObjectCount;
	public GameObject prefab;
	public List<GameObject> usebleList;
	public List<GameObject> usingList;
	
	// 是否预制位置
	public bool isPresetPos = false;
	public Vector3 presetPos;
	// 是否预制角度
	public bool isPresetRotation = false;
	public Quaternion presetRotation;
	
	/// <summary>
	/// Registration needs factoryCtrl assigned in the inspector; without it the factory cannot be
	/// reached through FactoryController.
	/// </summary>
	private void Awake(){
		if (factoryCtrl != null) {
		// 注册工厂
			factoryCtrl.registerFacory(this);
		}
	}

	public virtual GameObject create(object userData){
		GameObject g;
		// 可用列表为空, 且可生产
		if (usebleList.Count == 0) {
			if (prefab == null) {
				return null;
			}
			// produce
			g = MonoBehaviour.Instantiate(prefab) as GameObject;
			// 设置父类
			g.transform.parent = this.transform;
			// 获得自动回收标示
			AutoRecycler autoRecycler = g.GetComponent<AutoRecycler>();
			if (autoRecycler != null) {
				// 设置对象类型
				autoRecycler.objectType = this.objectType;
			}
			// 实例化回调
			onInstance(g);
		} else {
			// Reuses the oldest idle object, since recycle appends to the end of the list.
			g = usebleList[0];
			usebleList.RemoveAt(0);
		}
		// 是否位置设置
		if (isPresetPos) {
			g.transform.position = presetPos;
		}
		if (isPresetRotation) {
			g.transform.rotation = presetRotation;
		}
		// 获得基类标示	
		ObjectBase ob = g.GetComponent<ObjectBase>();
		if (ob != null) {
			// 设置类型
			ob.type = objectType;
			// isInit limits init to the first hand-out of an object, while show and reset run on
			// every create, whether the object is reused or new.
			if (!ob.isInit) {
				// 基类初始化
				ob.init();
				ob.isInit = true;
			}
			// 调用显示、重置回调
			ob.show();
			ob.reset();
		}
		// 返回
		return g;
	}

	// 回收
	public virtual void recycle(GameObject oj){
		ObjectBase ob = oj.GetComponent<ObjectBase>();
		if (ob != null) {
			ob.hide();
		}
		// 添加到可用列表
		this.usebleList.Add(oj);
	}

	// 重置
	public virtual void reset(){}

	// 实例化
	protected virtual void onInstance(GameObject oj){}

	// 摧毁
	public virtual void destroyAll(){
		for (int i = 0; i < usebleList.Count; i++) {
			// 基类标示 
			ObjectBase ob = usebleList [i].GetComponent<ObjectBase> ();
			if (ob != null) {
				// 摧毁
				ob.onDestroy ();
			}
			// 摧毁
			GameObject.Destroy (usebleList [i]);
		}
		for (int i = 0; i < usingList.Count; i++) {
			// 基类标示 
			ObjectBase ob = usingList [i].GetComponent<ObjectBase> ();
			if (ob != null) {
				// 摧毁
				ob.onDestroy ();
			}
			// 摧毁
			GameObject.Destroy (usingList [i]);
		}
		usingList.Clear ();
		usebleList.Clear ();
	}
}
