/*
 * Draws a four-part crosshair for gun mode and a single rocket sight. The crosshair spreads open
 * when a shot is fired, eases back, and changes colour when something targetable lies under it.
 * Spread is kept as a fraction of screen height. resizeAim places the parts in viewport
 * coordinates, and Update animates currentSpace through stay, open and close states.
 * updateCameraZoom then pushes the camera controller forward in proportion to how far the spread
 * is open. Every 0.1 seconds updateGunAimState turns the spread into a screen square and tests
 * zombies, bonus zombies, then oil, box and landmine objects against it, stopping at the first
 * hit. setAccuracy sets the spread limits only once, until isInit is cleared again.
 */
using UnityEngine;

public class Aim : MonoInstance<Aim> {
	public enum AimState
	{
		GUN = 0,
		ROCKET = 1
	}
	public const int STAY_STATE = 0;
	public const int LARGE_UP_STATE = 1;
	public const int SMALL_DOWN_STATE =	2;
	public GUITexture aimRocket;
	public Transform[] aimParts;

	/// <summary>
	/// Smallest spread allowed, as a fraction of screen height. Start replaces it with 2 /
	/// Screen.height. Since each arm sits half the spread from centre, opposite arms never come
	/// closer than two pixels apart; on a 1080-pixel screen that is about 0.00185.
	/// </summary>
	private static float MIN_SPACE = 0.004166667f;
	private float currentMinSpace = 0.004166667f;
	private float currentMaxSpace;
	private float currentMaxRandomSpace;
	/// <summary>
	/// Height over width. Multiplying a height fraction by this gives the matching width fraction,
	/// so horizontal arms open the same pixel distance as vertical ones.
	/// </summary>
	public float ratioX2Y;
	private float zPosAim;
	public float targetSpace;
	public float currentSpace;
	public int state;
	private Vector2 screenCenter;
	private AimState aimState;
	public float timeFlag;
	public AnimationCurve curveBackToMin;
	private float backToMinTime = 0.5f;
	private float backToMinStartSpace;
	private bool hasFirstAimed;

	private Regulator timeRegulator = new Regulator(0.1f);
	private bool isShow = true;
	private bool isInit;

	//瞄准状态要用到的对象
	public FactoryBase oilFactory;
	public FactoryBase boxFactory;
	public FactoryBase landmineFactory;
	
	private bool isGunAimed = true;
	public Color gunAimedColor;
	public Color gunUnaimedColor;

	// Use this for initialization
	void Start () 
	{
		MIN_SPACE = 2f / Screen.height;
		ratioX2Y = (float)Screen.height / (float)Screen.width;
		zPosAim = aimParts[0].position.z;
		aimPartsTextureScale();
		// Uses currentMinSpace as it stands now, which is the field default unless setAccuracy has
		// already run.
		resizeAim(currentMinSpace);
		targetSpace = currentMinSpace;
		screenCenter = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		updateGunAimState();
	}

	public void reset()
	{
		enabled = true;
		changeMode(Aim.AimState.GUN);
	}

	// Update is called once per frame
	void Update () 
	{
		if (aimState == AimState.ROCKET)
		{
			// In rocket mode the gun crosshair is hidden. The spread still shrinks toward the
			// minimum so the camera zoom settles back, and target checks are skipped.
			currentSpace = Mathf.Lerp(currentSpace, currentMinSpace, Time.deltaTime * 2f);
			resizeAim(currentSpace);
			
			updateCameraZoom();
			
			return;
		}
		switch (state) 
		{
		case STAY_STATE:
			break;
		case LARGE_UP_STATE:
			timeFlag += Time.deltaTime;
			// Open phase: a fast lerp toward the random targetSpace for 0.1 seconds. It then
			// records where it reached, so the close phase starts from that value.
			currentSpace = Mathf.Lerp(currentSpace, targetSpace, Time.deltaTime * 15f);
			resizeAim(currentSpace);
			
			if (timeFlag > 0.1f)
			{
				state = SMALL_DOWN_STATE;
				timeFlag = 0;
				backToMinStartSpace = currentSpace;
			}
			break;
		case SMALL_DOWN_STATE:
			timeFlag += Time.deltaTime;
			
			// Close phase: timeFlag / backToMinTime runs from 0 to 1 over 0.5 seconds, so the
			// shape of curveBackToMin over that range sets how the spread eases back to the
			// minimum.
			currentSpace = Mathf.Lerp(backToMinStartSpace, 
			                               currentMinSpace, 
			                               curveBackToMin.Evaluate(timeFlag / backToMinTime));
			resizeAim(currentSpace);
			
			if (timeFlag > backToMinTime)
			{
				state = STAY_STATE;
			}
			break;
		default:
			break;
		}

		updateCameraZoom();

		if (timeRegulator.isReady(Time.deltaTime))
		{
			updateGunAimState();
		}
	}

	/// <summary>
	/// 设置瞄准器大小
	/// </summary>
	/// <param name="accuracy">Accuracy.</param>
	public void setAccuracy(float accuracy)
	{
		//只执行一次
		if (isInit)
			return;

		isInit = true;

		// Worked example: the first-aim call onShot(new Vector2(2, 3)) passes 3, giving max 0.05,
		// random floor 0.045 and min 0.025. MIN_SPACE only wins on screens shorter than 80 pixels.
		accuracy /= 60f;
		currentMaxSpace = accuracy;
		currentMaxRandomSpace = currentMaxSpace * 0.9f;		//最大随机间隔的射击误差
		currentMinSpace = currentMaxSpace * 0.5f;
		if (currentMinSpace < MIN_SPACE)
			currentMinSpace = MIN_SPACE;

		// Both clamps keep min ≤ random floor ≤ max even when MIN_SPACE has pushed the minimum up.
		if (currentMaxRandomSpace < currentMinSpace)
			currentMaxRandomSpace = currentMinSpace;
		if (currentMaxSpace < currentMaxRandomSpace)
			currentMaxSpace = currentMaxRandomSpace;

		resizeAim(currentMinSpace);
	}

	/// <summary>
	/// 射击时调用
	/// </summary>
	/// <param name="spaceRange">Space range.</param>
	public void onShot(Vector2 spaceRange)
	{
		setAccuracy(spaceRange.y);
		state = LARGE_UP_STATE;
		targetSpace = Random.Range(currentMaxRandomSpace, currentMaxSpace);
		timeFlag = 0;
	}

	public void resizeAim (float space)
	{
		currentSpace = space;
		space *= 0.5f;
		// Positions are viewport coordinates with the centre at 0.5. Example: spread 0.05 on a
		// 16:9 screen (ratio 0.5625) puts the left arm at x = 0.5 - 0.025 × 0.5625 ≈ 0.486, and
		// the top arm at y = 0.525.
		aimParts[0].position = new Vector3(0.5f - space * ratioX2Y, 0.5f, zPosAim);
		aimParts[1].position = new Vector3(0.5f + space * ratioX2Y, 0.5f, zPosAim);
		aimParts[2].position = new Vector3(0.5f, 0.5f + space, zPosAim);
		aimParts[3].position = new Vector3(0.5f, 0.5f - space, zPosAim);
	}

	public void updateCameraZoom()
	{
		// Offset grows from 0 at minimum spread to 0.5 units along the camera's forward direction
		// at maximum spread.
		Vector3 endOffset = 0.5f * CameraController.instance.transform.forward 
			* (currentSpace - currentMinSpace) / (currentMaxSpace - currentMinSpace);

		
		float ctrEulerAngle = CameraController.instance.transform.eulerAngles.x;
		// Converts pitch from 0..360 to a signed angle. scaleFactor is 1 when level or looking up,
		// and falls to 0 at 15 degrees down; for example, 7.5 degrees gives 0.5.
		if (ctrEulerAngle > 180)
			ctrEulerAngle -= 360;
		float scaleFactor = Mathf.Clamp01(1 - (ctrEulerAngle / 15));
		
		// Keeps the camera's height but replaces x and z with the scaled offset itself rather than
		// adding it. The camera is therefore drawn toward a point within 0.5 units of the world
		// origin horizontally.
		Vector3 targetPos = new Vector3(endOffset.x * scaleFactor, 
				CameraController.instance.transform.position.y, 
				endOffset.z * scaleFactor);
		CameraController.instance.transform.position = 
			Vector3.Lerp(CameraController.instance.transform.position, 
			             targetPos, Time.deltaTime * 2f);
	}

	/// <summary>
	/// 设置瞄准器贴图尺寸匹配屏幕高度
	/// </summary>
	private void aimPartsTextureScale()
	{
		foreach (Transform tran in aimParts)
		{
			scaleTexture(tran.guiTexture);
		}
		scaleTexture(aimRocket);
		
	}

	/// <summary>
	/// 根据屏幕比例，缩放GUITexture
	/// </summary>
	/// <param name="guiTex">GUITexture对象</param>
	private void scaleTexture(GUITexture guiTex)
	{
		if (guiTex != null)
		{
			float x = guiTex.pixelInset.x * MyScreen.screenScale.y;
			float y = guiTex.pixelInset.y * MyScreen.screenScale.y;
			float width = guiTex.pixelInset.width * MyScreen.screenScale.y;
			float height = guiTex.pixelInset.height * MyScreen.screenScale.y;
			
			guiTex.pixelInset = new Rect(x, y, width, height);
		}
	}

	/// <summary>
	/// 设置瞄准器在整个脚本中的显示状态。在回合游戏场景，瞄准器应该总是显示，所以应该正常使用该功能。
	/// </summary>
	/// <param name="isEnable">启用为true，禁用为false.</param>
	public void setVisble(bool isEnable)
	{
		// isShow is remembered so changeMode leaves the textures alone while the aim is hidden.
		isShow = isEnable;

		if (isEnable)
		{
			switch (aimState)
			{
			case AimState.GUN:
				aimRocket.enabled = false;
				foreach (Transform tran in aimParts)
				{
					tran.guiTexture.enabled = true;
				}
				break;
			case AimState.ROCKET:
				aimRocket.enabled = true;
				foreach (Transform tran in aimParts)
				{
					tran.guiTexture.enabled = false;
				}
				break;
			default:
				break;
			}
		}
		else
		{
			aimRocket.enabled = false;
			foreach (Transform tran in aimParts)
			{
				tran.guiTexture.enabled = false;
			}
		}
	}

	/// <summary>
	/// 更改瞄准器模式
	/// </summary>
	public void changeMode(AimState newState)
	{
		if (aimState == newState)
			return;

		aimState = newState;
		
		// The mode still changes while disabled or hidden; a later setVisble(true) shows the parts
		// for whichever mode is current.
		if (!enabled || !isShow)
			return;

		//有效状态下才可触发
		switch (aimState)
		{
		case AimState.GUN:
			aimRocket.enabled = false;
			foreach (Transform tran in aimParts)
			{
				tran.guiTexture.enabled = true;
			}
			break;
		case AimState.ROCKET:
			aimRocket.enabled = true;
			foreach (Transform tran in aimParts)
			{
				tran.guiTexture.enabled = false;
			}
			break;
		default:
			break;
		}
	}

	public Vector3 getAimRandomPos()
	{
		// Returns a pixel point inside the circle whose radius is half the spread times screen
		// height. The Vector2 result becomes a Vector3 with z of 0.
		return screenCenter + Random.insideUnitCircle * currentSpace * 0.5f * Screen.height;
	}

	/// <summary>
	/// 更新目标状态
	/// </summary>
	private void updateGunAimState()
	{
		// wh is half the square's side in pixels, so the square is centred on the screen and as
		// wide as the crosshair spread.
		float wh = currentSpace * 0.5f * Screen.height;
		Vector3 botLeftCorner = screenCenter - new Vector2(wh, wh);
		Rect newRect = new Rect(botLeftCorner.x, botLeftCorner.y, wh * 2, wh * 2);

		bool isAimed = false;
		
		//遍历僵尸列表
		Zombie tempZombie;
		Vector3 cameraRightDir = Camera.main.transform.right;
		for (int i = 0; i < ZombieListGetter.instance.currentZombies.Count; i++)
		{
			tempZombie = ZombieListGetter.instance.currentZombies[i];
			if (isZombieAimed(newRect, tempZombie, cameraRightDir))
			{
				isAimed = true;
				break;
			}
		}

		if (!isAimed)
		{
			//若僵尸未瞄准，遍历特殊僵尸列表
			Zombie bonusZombie;
			for (int i = 0; i < ZombieListGetter.instance.bonusZombieFactory.usingList.Count; i++)
			{
				bonusZombie = ZombieListGetter.instance.bonusZombieFactory.usingList[i].GetComponent<Zombie>();

				if (bonusZombie != null && isZombieAimed(newRect, bonusZombie, cameraRightDir))
				{
					isAimed = true;
					break;
				}
			}
		}

		Vector3 cameraForwardDir = Camera.main.transform.forward;
		//遍历场上物件
		//油桶
		if (!isAimed)
		{
			// isAimed goes by ref so each helper does nothing once an earlier check has found a
			// target.
			getSceneAccessOjectsAime(oilFactory, ref isAimed, newRect, cameraRightDir, cameraForwardDir);
		}
		
		//箱子
		if (!isAimed)
		{
			getSceneAccessOjectsAime(boxFactory, ref isAimed, newRect, cameraRightDir, cameraForwardDir);
		}
		//地雷
		if (!isAimed)
		{
			getSceneAccessOjectsAime(landmineFactory, ref isAimed, newRect, cameraRightDir, cameraForwardDir);
		}

		setGunAimState(isAimed);
	}

	/// <summary>
	/// 判断僵尸是否瞄准
	/// </summary>
	/// <returns><c>true</c> if this instance is zombie aimed the specified aimRect zombie; otherwise, <c>false</c>.</returns>
	/// <param name="aimRect">Aim rect.</param>
	/// <param name="zombie">Zombie.</param>
	private bool isZombieAimed(Rect aimRect, Zombie zombie, Vector3 cameraRightDir)
	{
		if (zombie.isVisible == false)
		{
			return false;
		}

		return isWorldRectAimed (aimRect, cameraRightDir, zombie.getPos(), zombie.bodyWidth, zombie.bodyHeight);
	}

	private void getSceneAccessOjectsAime(FactoryBase factory, ref bool isAimed, Rect aimRect, Vector3 cameraRightDir,
		Vector3 cameraForwardDir)
	{
		AccessedSceneObject sceneObject;
		if (!isAimed && factory != null)
		{
			for (int i = 0; i < factory.usingList.Count; i++)
			{
				sceneObject = factory.usingList[i].GetComponent<AccessedSceneObject>();
				
				if (isSceneAccessObjectAimed(aimRect, sceneObject, cameraRightDir, cameraForwardDir))
				{
					isAimed = true;
					break;
				}
			}
		}
	}

	private bool isSceneAccessObjectAimed(Rect aimRect, AccessedSceneObject accessOj,
		Vector3 cameraRightDir, Vector3 cameraForwardDir)
	{
		// Also rejects an object whose world position, taken as a vector from the world origin,
		// points against the camera's forward direction.
		if (accessOj == null || Vector3.Dot(cameraForwardDir, accessOj.transform.position) < 0)
		{
			return false;
		}

		return isWorldRectAimed (aimRect, cameraRightDir, accessOj.transform.position, 
		                         accessOj.aimWidth, accessOj.aimHeight);
	}

	/// <summary>
	/// Builds an upright box from the object's base, spanning aimWidth along the camera's right and
	/// aimHeight upward. Both corners are projected to screen pixels. The box counts as aimed
	/// unless it lies wholly to one side of aimRect.
	/// </summary>
	private bool isWorldRectAimed(Rect aimRect, Vector3 cameraRightDir, Vector3 pos, float aimWidth, float aimHeight)
	{
		float halfW = aimWidth * 0.5f;
		Vector3 botLeftCorner = pos - cameraRightDir * halfW;
		Vector3 topRightCorner =  pos + Vector3.up * aimHeight + cameraRightDir * halfW;
		Vector2 botLefCornerScreenPos = Camera.main.WorldToScreenPoint(botLeftCorner);
		Vector2 topRightCornerScreenPos = Camera.main.WorldToScreenPoint(topRightCorner);
		
		if (botLefCornerScreenPos.x > aimRect.xMax ||
		    botLefCornerScreenPos.y > aimRect.yMax ||
		    topRightCornerScreenPos.x < aimRect.xMin ||
		    topRightCornerScreenPos.y < aimRect.yMin)
		{
			return false;
		}
		return true;
	}


	private void setGunAimState(bool isAimed)
	{
		if (isAimed != isGunAimed)
		{
			// The first time a target is found, a shot with range (2, 3) opens the crosshair and
			// sets the limits. isInit is then cleared so a later setAccuracy call can set them
			// again.
			if (isAimed && !hasFirstAimed)
			{
				hasFirstAimed = true;
				onShot(new Vector2(2f, 3f));
				isInit = false;
			}

			isGunAimed = isAimed;
			
			for (int i = 0; i < aimParts.Length; i++)
			{
				// Colours are written only when the aimed state flips, not every check.
				aimParts[i].guiTexture.color = isAimed ? gunAimedColor : gunUnaimedColor;
			}
		}
	}
}
