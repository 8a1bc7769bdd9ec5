/*
 * A breakable box. When destroyed, it spawns overCreateType half its height above the pivot,
 * recycles itself, asks GameStateController.onBonus to drop rewards from its probability and
 * count-range lists, and plays the smash sound. When GameController.isPropertyGetFromDataStore is
 * set, health and the bonus lists come from OthersPropertyData: by endless stage in endless mode,
 * otherwise from career data. In endless mode they are reloaded on every reset, so a recycled box
 * takes the current stage's values.
 */
using UnityEngine;

public class BonusBox : AccessedSceneObject {
	
	public float probabilityBonus = 1.0f;
	public float[] bonusProbabilityList = {0.5f,0.1f,0.1f,0.1f,0.1f};
	public Vector2[] bonusCountRangeList = {new Vector2(2, 5),new Vector2(2, 5),new Vector2(2, 5),new Vector2(2, 5),new Vector2(2, 5)};

	void updateProperty(){
		if(GameController.isPropertyGetFromDataStore){
			OtherProperty op;
			if(MonoInstance<GameStateController>.instance.isEndless){
				op = OthersPropertyData.getG_bonusBoxPropertyByIndex(MonoInstance<GameStateController>.instance.endlessStage);
			}else{
				op = OthersPropertyData.getCareerG_bonusBoxProperty();
			}
			
			this.health = Mathf.RoundToInt(op.health);
			this.probabilityBonus = op.probabilityBonus;
			this.bonusProbabilityList = op.bonusWeightList;
			this.bonusCountRangeList = op.bonusCountRangeList;
		}
	}
	
	// Use this for initialization
	void Start () {
		this.updateProperty();
		this.healthFlag = this.health;
	}
	
	public override void reset ()
	{
		if(MonoInstance<GameStateController>.instance.isEndless){
			this.updateProperty();
		}
		
		base.reset();
	}
	
	public override void onShoot (Vector3 point, float damage)
	{
		// The box sound plays even when base.onShoot returned early because health was already at
		// or below zero.
		base.onShoot (point, damage);
		
		MonoInstance<AudioController>.instance.play(AudioType.SHOOT_BOX);
	}

	public override void onFlameBurn (float damage)
	{
		// Flame and laser damage are rates per second, scaled by Time.deltaTime each frame; for
		// example, damage 30 at 0.02 s per frame removes 0.6.
		this.healthFlag -= Time.deltaTime * damage;
		
		if(this.healthFlag <= 0){
			this.onInternalOver();
		}else{
			this.onInternalHited(ObjectType.NULL_START, this.transform.position);
		}
	}

	protected override void onInternalOver ()
	{
		if(this.overCreateType != ObjectType.NULL_START){
			MonoInstance<FactoryController>.instance.create(this.overCreateType, this.transform.position + this.transform.localScale.y * 0.5f * Vector3.up);
		}
		
		MonoInstance<FactoryController>.instance.recycle(this.type, this.gameObject);
		
		this.onInternalBonus();
		
		MonoInstance<AudioController>.instance.play(AudioType.BOX_SMASH);
	}
	
	private void onInternalBonus(){
		MonoInstance<GameStateController>.instance.onBonus(this.transform.position, this.bonusProbabilityList, this.bonusCountRangeList);
	}

	public override void onLaserHit (float damage)
	{
		this.healthFlag -= Time.deltaTime * damage;
		
		if(this.healthFlag <= 0){
			this.onInternalOver();
		}else{
			this.onInternalHited(ObjectType.NULL_START, this.transform.position);
		}
	}
}
