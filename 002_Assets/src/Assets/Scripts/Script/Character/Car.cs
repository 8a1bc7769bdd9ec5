/*
 * Tracks the car's health. healFlag is the current value and property_health is the maximum,
 * loaded from PropertyData when GameController asks for it. onAttacked subtracts damage, marks the
 * car dead and ends the game once health reaches zero. addHealth refills health up to the maximum.
 * Each health change is pushed to the UI.
 */
using UnityEngine;

public class Car : MonoInstance<Car> {
	
	public float healFlag = 0;
	//血量
	public float property_health = 100;
	//重量
	public float property_weight = 10;
	//报警范围
	public float property_warnigRange = 5;
	//是否死掉了
	public bool hasDie = false;
	
	void Start(){
		if(GameController.isPropertyGetFromDataStore)
		{
			int[] levelList = MathHelper.get2DArrayLine<int>(GameController.carLevelList,GameController.carType);
			CarProperty cp =  PropertyData.getAllCarProperty(GameController.carType,levelList);
			
			property_health = cp.health;
			property_warnigRange = cp.warnigRange;
		}
		
		
		// The car starts at full health.
		healFlag = property_health;
		
		Warning.instance.setWarningRange(property_warnigRange);
		Radar.instance.setWarningRange(property_warnigRange);
	}
	
	public void reset(){
		healFlag = property_health;
		UIPlaying.instance.updateHealth(healFlag,property_health);
		hasDie = false;
	}
	
	public void onAttacked(float damage){
		if(GameStateController.instance.hasOver)
			return;

		// Once dead, further hits are ignored, so onGameOver(false) fires only once.
		if(healFlag <= 0)
			return;
		
		healFlag -= damage;
		if(healFlag <= 0)
		{
			hasDie = true;
			GameStateController.instance.onGameOver(false);
			// Health is floored at 0 so the UI and the tutorial ratio never go negative.
			healFlag = 0;
		}
		
		UIPlaying.instance.updateHealth(healFlag,property_health);
		TutorialController.instance.onGunnerCarDamage(healFlag/property_health);
		
	}
	
	
	public bool hasDamaged()
	{
		// A 0.001 tolerance keeps float rounding from counting as damage.
		return Mathf.Abs(property_health - healFlag) > 0.001f;
	}
	
	public void addHealth(float h)
	{
		healFlag += h;
		
		if(healFlag > property_health)
		{
			healFlag = property_health;
		}
		
		UIPlaying.instance.updateHealth(healFlag,property_health);
	}
}
