/*
 * Special weapon that shocks the nearest visible zombies within range, one bolt per zombie. It
 * spends one charge per successful cast and then enters a reload or locks out when empty.
 * Properties may come from the data store at init. Show and hide sync input, the magazine display
 * and the range indicator, and show credits reload time spent while hidden.
 */
using UnityEngine;

/// <summary>
/// 电表点发射器，放在UIPlaying上
/// </summary>
public class ElectricityEmitter : Emitter
{
	public Electricity[] electricity;
	
	public float property_damage=10;
	public float property_controlTime=2;
	public int property_amounts=100;
	public float property_attackRange=10;

	/// <summary>
	/// Squared range, so the distance check avoids a square root.
	/// </summary>
	private float sqrRange;
	private int remainAmounts;
	
	private void Start()
	{
		init();
	}
	
	protected override void init ()
	{
		if(isInit)
		{
			return;
		}
		isInit=true;
		
		if(GameController.isPropertyGetFromDataStore)
		{
			WeaponProperty wp=GameController.getRocketProperty(GreatWeaponType.ELECTRICITY);
			property_damage=wp.damage;
			property_amounts=wp.amounts;
			property_controlTime=wp.controlTime;
			property_attackRange=wp.attackRange;
		}

		sqrRange=property_attackRange*property_attackRange;
		remainAmounts=property_amounts;
	}
	
	public override void reset ()
	{
		base.reset ();
		remainAmounts=property_amounts;
	}

	private void Update()
	{
		// While reloading, time counts up; input re-enables once loadingTime has passed.
		if(state==EmitterState.LOADING)
		{
			timeFlag+=Time.deltaTime;
			if(timeFlag>loadingTime)
			{
				timeFlag=0;
				emitterInput.enableInput();
				changeState(EmitterState.NULL);
				
				MonoInstance<WeaponReloadView>.instance.hide();
			}
		}
	}
	
	public override void onSingleEmit ()
	{
		// The first bolt being active is treated as the previous cast still running.
		if(electricity[0].gameObject.active)
		{
			if(GameController.isLogWarning)
			{
				Debug.LogWarning("Electricity is Emiting!");
			}
			return;
		}
		
		Zombie[] zs=MonoInstance<ZombieListGetter>.instance.getVisibleZombies();
		bool isEffect=false;
		if(zs!=null&&zs.Length>0)
		{
			// Zombies are sorted nearest first, so the loop below can stop at the first one out of
			// range.
			MonoInstance<ZombieListGetter>.instance.sortZombiesByDistance(zs);
			int count=Mathf.Min(electricity.Length,zs.Length);
			// Bolts not used for targets are added to the damage of those that are. With 4 bolts
			// and 2 zombies, the rate is 2 and each zombie takes double damage.
			float damageRate=(float)electricity.Length/(float)count;
			for(int i=0;i<count;i++)
			{
				// Distance is measured from the origin via getPos.
				if(zs[i].getPos().sqrMagnitude>sqrRange)
				{
					break;
				}
				electricity[i].target=zs[i].transform;
				electricity[i].gameObject.active=true;
				zs[i].onElectricityShock(property_damage*damageRate,property_controlTime);
				isEffect=true;
			}
		}
		
		if(isEffect)
		{
			// One charge per cast however many zombies were hit.
			remainAmounts--;
			// An empty weapon does not enter reload; input stays disabled until onAddAmmo restores
			// charges.
			if(remainAmounts<=0)
			{
				emitterInput.disableInput();
				MonoInstance<InfoHintController>.instance.showTxt("No Ammo.",2);
				remainAmounts=0;
			}
			else
			{
				timeFlag=0;
				emitterInput.disableInput();
				changeState(EmitterState.LOADING);
				MonoInstance<WeaponReloadView>.instance.show();
			}
			
			UIPlaying.instance.updateMagazine(remainAmounts,property_amounts);
			MonoInstance<TaskSystem>.instance.onUseGreatWeapon();
			MonoInstance<AudioController>.instance.play(AudioType.ELECTRICITY);
		}
		else
		{
			MonoInstance<InfoHintController>.instance.showTxt("No Available Target",1);
		}
	}
	
	public override void show ()
	{
		base.show ();
		UIPlaying.instance.enableSecondMagazine(false);
		if(state==EmitterState.LOADING)
		{
			// Adds the time passed while hidden, so a reload can finish while another weapon is
			// selected.
			timeFlag+=Time.time-hideTime;
			if(timeFlag>loadingTime)
			{
				emitterInput.enableInput();
				changeState(EmitterState.NULL);
			}
			else
			{
				emitterInput.disableInput();
				MonoInstance<WeaponReloadView>.instance.show();
			}
		}
		else if(remainAmounts<=0)
		{
			emitterInput.disableInput();
		}
		else
		{
			emitterInput.enableInput();
		}
		UIPlaying.instance.updateMagazine(remainAmounts,property_amounts);
		
		MonoInstance<AttackRange>.instance.show(property_attackRange);
	}
	
	public override void hide ()
	{
		base.hide ();
		MonoInstance<AttackRange>.instance.hide();
	}

	public override void onAddAmmo (int count)
	{
		remainAmounts+=count;
		// Charges are capped at the maximum.
		if(remainAmounts>property_amounts)
		{
			remainAmounts=property_amounts;
		}
		
		// Input and magazine display are touched only when this is the selected emitter, and input
		// is not enabled mid-reload.
		if(emitterInput!=null&&emitterInput.emitter==this)
		{
			if(state!=EmitterState.LOADING)
			{
				emitterInput.enableInput();
			}
			UIPlaying.instance.updateMagazine(remainAmounts,property_amounts);
		}
	}
}
