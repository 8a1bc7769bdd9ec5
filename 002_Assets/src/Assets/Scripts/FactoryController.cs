/*
 * Routes create, recycle and reset requests to the factory registered for each ObjectType, using
 * the enum's integer value as the slot in a fixed array. Factories register themselves from their
 * own Awake, so a request only succeeds after that has run for the matching type. Every create
 * overload writes the factory's preset position and rotation flags before calling its create,
 * because those flags are fields that would otherwise keep the values from the previous request.
 */
using UnityEngine;

// 工厂管理类
public class FactoryController : MonoInstance<FactoryController>
{
	/// <summary>
	/// Slots run from 0 to 19, so an ObjectType whose integer value is 20 or more throws
	/// IndexOutOfRangeException on registration or lookup.
	/// </summary>
	public const int OBJECT_COUNT = 20;
	private FactoryBase[] factorys = new FactoryBase[OBJECT_COUNT];
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	// 工厂注册
	public void registerFacory(FactoryBase factory)
	{
		// A second factory for an occupied type is logged and ignored, and the first one stays
		// registered.
		if (factorys[(int)factory.objectType] != null) {
			Debug.LogError("register factory repeat:" + factory.objectType);
			return;
		}
		factorys[(int)factory.objectType] = factory;
	}
	
	// 不用传递用户数据 生成GameObject
	public GameObject create(ObjectType type)
	{
		FactoryBase factory = factorys[(int)type];
		if (factory != null) {
			// Clears both flags so that an earlier positioned call does not carry its position or
			// rotation into this object.
			factory.isPresetPos = false;
			factory.isPresetRotation = false;
			return factory.create(null);
		}
		Debug.LogError("no " + type + "factory");
		return null;
	}
	
	// 传递用户数据 生成GameObject
	public GameObject create(object userData, ObjectType type)
	{
		FactoryBase factory = factorys[(int)type];
		if (factory != null) {
			factory.isPresetPos = false;
			factory.isPresetRotation = false;
			return factory.create(userData);
		}
		Debug.LogError("no " + type + "factory");
		return null;
	}
	
	// 传递用户数据 传递位置 生成GameObject
	public GameObject create(object userData, ObjectType type, Vector3 position)
	{
		FactoryBase factory = factorys[(int)type];
		if (factory != null) {
			factory.isPresetPos = true;
			factory.presetPos = position;
			factory.isPresetRotation = false;
			// 生成GameObject 
			return factory.create(userData);
		}
		Debug.LogError("no " + type + "factory");
		return null;
	}
	
	// 不需要传递用户数据 传递位置 生成GameObject 
	public GameObject create(ObjectType type, Vector3 position)
	{
		FactoryBase factory = factorys[(int)type];
		if (factory != null) {
			factory.isPresetPos = true;
			factory.presetPos = position;
			factory.isPresetRotation = false;
			return factory.create(null);
		}
		Debug.LogError("no " + type + "factory");
		return null;
	}
	
	// 不需要传递用户数据 传递位置 传递角度 生成GameObject 
	public GameObject create(ObjectType type, Vector3 position, Quaternion rotation)
	{
		FactoryBase factory = factorys[(int)type];
		if (factory != null) {
			factory.isPresetPos = true;
			factory.presetPos = position;
			factory.isPresetRotation = true;
			factory.presetRotation = rotation;
			return factory.create(null);
		}
		Debug.LogError("no " + type + "factory");
		return null;
	}
	
	// 将对象添加到可用列表
	public void recycle(ObjectType type, GameObject oj)
	{
		// 获得factory指针 调用factory的回收函数
		if (factorys[(int)type] != null) {
			factorys[(int)type].recycle(oj);
			return;
		}
		Debug.LogError("no " + type + " factory");
	}
	
	// 重置
	public void reset()
	{
		// Walks all 20 slots, skipping empty ones, and lets each registered factory run its own
		// reset.
		for (int i = 0; i < OBJECT_COUNT; ++i) {
			if (factorys[i] != null) {
				factorys[i].reset();
			}
		}
	}
	
	// 重置
	public void clearType(ObjectType type)
	{
		FactoryBase factory = factorys[(int)type];
		if (factory != null) {
			factory.reset();
		}
	}
	
	// 摧毁 
	public void destroyAllType(ObjectType type)
	{
		FactoryBase factory = factorys[(int)type];
		if (factory != null) {
			factory.destroyAll();
		}
	}
}
