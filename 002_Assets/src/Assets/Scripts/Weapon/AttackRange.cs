/*
 * Shows a renderer scaled to a diameter of twice the given range, and hides it again.
 */
using UnityEngine;

/// <summary>
/// 默认放在INFO层
/// </summary>
public class AttackRange : MonoInstance<AttackRange>
{
	private void Start()
	{

	}
	
	public void show(float range)
	{
		renderer.enabled=true;
		transform.localScale=Vector3.one*range*2;
	}
	
	public void hide()
	{
		renderer.enabled=false;
	}
}
