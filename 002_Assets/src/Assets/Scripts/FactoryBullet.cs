using UnityEngine;

/// <summary>
/// The prefab is picked at Start by GameController.gunType, which must index into bulletPrefabs.
/// </summary>
public class FactoryBullet : FactoryBase {

	/*子弹图片预支数组*/
	public GameObject[] bulletPrefabs;

	/*开始执行函数*/
	void Start () {
		/*根据 守卫者 的类型获得对应图片*/
		this.prefab = bulletPrefabs [GameController.gunType];
	}
}
