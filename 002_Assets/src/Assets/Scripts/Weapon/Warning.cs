/*
 * Shows four directional warning indicators when zombies approach the end of their path. Every 0.5
 * s, Update counts each newly close zombie once against its target direction, and each death of a
 * counted non-bonus zombie decrements that count. updateState shows an indicator while its count
 * is positive. The view rotates with the camera's yaw, and each indicator fades out as the camera
 * faces its direction.
 */
using UnityEngine;

public class Warning : MonoInstance<Warning>
{
	public Transform cameraTrans;
	public float warningDistance=5;
	public bool isWarning;
	public float sqrWarnigDistance;
	/// <summary>
	/// These arrays are indexed by the zombie creator's direction value, which must stay within 0
	/// to 3.
	/// </summary>
	public bool[] isWarningList=new bool[4];
	public int[] warningCountList=new int[4];
	public Renderer[] warningViewList=new Renderer[4];
	public Material[] warningViewMatList=new Material[4];
	public Transform cameraTransform;
	
	public float lerpLengthAdd=22.5f;
	public float zeroAlphaSpace=10f;
	
	public Regulator timeRegulator=new Regulator(.5f);
	
	private void Start()
	{
		EventManager.registerZombieDieEvent(onZombieDie);
		for(int i=0;i<warningViewMatList.Length;i++)
		{
			warningViewMatList[i]=warningViewList[i].material;
			warningViewList[i].enabled=false;
		}
	}
	
	public void reset()
	{
		isWarning=false;
		for(int i=0;i<warningViewList.Length;i++)
		{
			warningViewList[i].enabled=false;
		}
		
		for(int i=0;i<warningCountList.Length;i++)
		{
			warningCountList[i]=0;
		}
	}
	
	public void setWarningRange(float range)
	{
		// The warning starts 4 units outside the given range; the squared value is what Update
		// compares against.
		warningDistance=range+4;
		sqrWarnigDistance=warningDistance*warningDistance;
	}
	
	private void Update()
	{
		if(timeRegulator.isReady(Time.deltaTime))
		{
			for(int i=0;i<MonoInstance<ZombieListGetter>.instance.currentZombies.Count;i++)
			{
				Zombie z=MonoInstance<ZombieListGetter>.instance.currentZombies[i];
				if(!z.hasWarning)
				{
					// Each zombie is counted at most once, because hasWarning is set after its
					// first entry into warning distance.
					if((z.pathHelper.getEndPos()-z.getPos()).sqrMagnitude<sqrWarnigDistance)
					{
						int carDirection=(int)z.creator.toCarDirection;
						warningCountList[carDirection]++;
						
						updateState(carDirection);
						
						z.hasWarning=true;
					}
				}
			}
		}
		
		if(isWarning)
		{
			// Copies the camera's yaw into this object's z rotation; that angle then drives the
			// indicator fading.
			transform.eulerAngles=new Vector3(transform.eulerAngles.x,transform.eulerAngles.y,cameraTransform.eulerAngles.y);
			
			updateWarningView(transform.eulerAngles.z);
		}
	}
	
	/// <summary>
	/// Indicator 0 is centred on 0 degrees and indicator i on 90*i. Within zeroAlphaSpace of its
	/// centre an indicator is invisible, and alpha then rises linearly to 1 at 45+lerpLengthAdd
	/// degrees away. Outside that window alpha is 1.
	/// </summary>
	private void updateWarningView(float angle)
	{
		if(angle<0)
		{
			angle+=360;
		}
		else if(angle>360)
		{
			angle-=360;
		}
		
		float alpha=0;
		if(warningViewList[0].enabled)
		{
			if(angle>315-lerpLengthAdd||angle<45+lerpLengthAdd)
			{
				float angleP=angle;
				// Angles near 360 are mirrored so they measure distance from 0.
				if(angle>315-lerpLengthAdd)
				{
					angleP=360-angle;
				}
				
				if(angleP>-zeroAlphaSpace&&angleP<zeroAlphaSpace)
				{
					angleP=0;
				}
				else if(angleP>=zeroAlphaSpace)
				{
					angleP-=zeroAlphaSpace;
				}
				else
				{
					angleP+=zeroAlphaSpace;
				}
				
				// With the defaults, the divisor is 45+22.5-10 = 57.5. At 30 degrees, angleP
				// becomes 30-10 = 20, so alpha is about 0.35.
				alpha=angleP/(45+lerpLengthAdd-zeroAlphaSpace);
				warningViewMatList[0].color=new Color(1,1,1,Mathf.Abs(alpha));
			}
			else
			{
				warningViewMatList[0].color=new Color(1,1,1,1f);
			}
		}

		for(int i=1;i<warningViewMatList.Length;i++)
		{
			if(warningViewList[i].enabled)
			{
				// Windows overlap neighbours by lerpLengthAdd. For i=1 with defaults the window is
				// 22.5 to 157.5 degrees.
				if(angle>(i-1)*90+45-lerpLengthAdd&&angle<i*90+45+lerpLengthAdd)
				{
					float angleP=angle-90*i;
					
					if(angleP>-zeroAlphaSpace&&angleP<zeroAlphaSpace)
					{
						angleP=0;
					}
					else if(angleP>=zeroAlphaSpace)
					{
						angleP-=zeroAlphaSpace;
					}
					else
					{
						angleP+=zeroAlphaSpace;
					}
					
					alpha=angleP/(45+lerpLengthAdd-zeroAlphaSpace);
					warningViewMatList[i].color=new Color(1,1,1,Mathf.Abs(alpha));
				}
				else
				{
					warningViewMatList[i].color=new Color(1,1,1,1f);
				}
			}
		}
	}
	
	public void updateState(int carDirection)
	{
		if(warningCountList[carDirection]>0)
		{
			warningViewList[carDirection].enabled=true;
			isWarning=true;
		}
		else
		{
			// The indicator for this direction hides, but isWarning clears only when every
			// direction's count is zero.
			warningViewList[carDirection].enabled=false;
			for(int i=0;i<warningCountList.Length;i++)
			{
				if(warningCountList[i]>0)
				{
					return;
				}
			}
			isWarning=false;
		}
	}
	
	public void onZombieDie(Zombie zombie)
	{
		// Bonus zombies are skipped, so their deaths never decrement a count.
		if(zombie.isBonusZombie)
		{
			return;
		}
		
		if(zombie.hasWarning)
		{
			int carDirection=(int)zombie.creator.toCarDirection;

			warningCountList[carDirection]--;
			updateState(carDirection);
		}
	}
}
