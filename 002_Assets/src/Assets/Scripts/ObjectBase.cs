using UnityEngine;

// 对象基类 工厂生产、回收的对象
public class ObjectBase : MonoBehaviour
{
	public ObjectType type;
	// 子类型 组工厂中的预制体索引
	public int type2;
	public bool isInit;

	// 初始化 第一次生产时调用
	public virtual void init(){}

	// 重置 每次生产时调用
	public virtual void reset(){}

	// 显示
	public virtual void show(){
		gameObject.active = true;
	}

	// 隐藏 回收时调用
	public virtual void hide(){
		gameObject.active = false;
	}

	// 摧毁
	public virtual void onDestroy(){}
}
