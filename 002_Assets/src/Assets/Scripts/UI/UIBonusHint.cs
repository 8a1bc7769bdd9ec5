/*
 * Shows a floating "+N" or "+N%" bonus number with an icon chosen by bonus type. It either plays
 * its default animation in place, or fades while flying toward a target position that Update
 * recomputes each frame. Both play paths set the recycler duration to the animation length, so the
 * hint is handed back once it finishes.
 */
using UnityEngine;

/// <summary>
/// 游戏中显示获得经验、金钱的飘动数字动画
/// </summary>
public class UIBonusHint : ObjectBase
{
	public Animation animationHolder;
	public MyText txtAdd;
	public MyImage imgBonus;
	public Texture[] bonusTextures;
	public BonusType bonusType;
	
	public bool isMoveToTarget;
	public float timeFlag;
	public Vector2 startPos;
	public Vector2 targetPos;
	public AutoRecycler recycler;
	public AnimationCurve curve;
	
	private float playAnimTime=1;
	private float playToTargetAnimTime=1f;
	
	public void setAddCount(int count)
	{
		txtAdd.text="+"+count;
	}
	
	public void setAddPercent(int percent)
	{
		txtAdd.text="+"+percent+"%";
	}
	
	public void setBonusType(BonusType _bonusType)
	{
		bonusType=_bonusType;
		// The texture array is indexed by the enum value, so it needs one entry per BonusType in
		// enum order.
		imgBonus.setTexture(bonusTextures[(int)bonusType]);
	}
	
	public override void show ()
	{
		base.show ();
		// Alpha is set to zero so the icon starts invisible when shown.
		imgBonus.guiTexture.color=new Color(0.5f,0.5f,0.5f,0f);
	}
	
	public void playAnim()
	{
		animationHolder.Stop();
		animationHolder.Play();
		isMoveToTarget=false;
		recycler.duration=playAnimTime;
	}
	
	/// <summary>
	/// 移动目标，返回动画时间
	/// </summary>
	/// <param name='_targetPos'>
	/// Target position.
	/// </param>
	public float playAnim(Vector2 _targetPos)
	{
		animationHolder.Stop();
		animationHolder.Play("ui_bonus_add_alpha");
		isMoveToTarget=true;
		timeFlag=0;
		startPos=transform.position;
		targetPos=_targetPos;
		// Each flight lasts a random 0.9 to 1.1 seconds, so several hints launched together do not
		// move in lockstep; the value is also returned for the caller.
		playToTargetAnimTime=1f+Random.Range(-0.1f,0.1f);
		recycler.duration=playToTargetAnimTime;
		animationHolder.transform.localPosition=Vector3.zero;
		
		// Picks the axis that gets the curve in Update: the curve drives y when the target's y
		// exceeds its own x, otherwise it drives x.
		if(targetPos.y>targetPos.x)
		{
			isMoveToUp=true;
		}
		else
		{
			isMoveToUp=false;
		}
		
		return playToTargetAnimTime;
	}
	
	private bool isMoveToUp;
	
	private void Update()
	{
		if(isMoveToTarget)
		{
			timeFlag+=Time.deltaTime;
			// Rate is elapsed time over flight time. With a 1 s flight, 0.5 s in gives rate 0.5 on
			// the linear axis and curve(0.5) on the other axis; Mathf.Lerp clamps past 1, so the
			// hint stays at the target.
			float rate=timeFlag/playToTargetAnimTime;
			float curveRate=curve.Evaluate(rate);
			float _x=Mathf.Lerp(startPos.x,targetPos.x,isMoveToUp?rate:curveRate);
			float _y=Mathf.Lerp(startPos.y,targetPos.y,isMoveToUp?curveRate:rate);
			transform.position=new Vector3(_x,_y,transform.position.z);
		}
	}
}
