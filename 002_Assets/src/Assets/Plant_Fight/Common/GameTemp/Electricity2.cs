/*
 * Bends a chain of bones from rootBone to target into a flickering lightning shape. Each frame,
 * bone i aims at a point a fraction (i+1)/n of the way out, along a direction that blends the
 * root's forward direction into the direction of the target. curve scales that distance. Positions
 * are then smoothed with a lerp whose speed comes from curve2. Inner bones can also jitter in
 * position and re-roll their scale on per-bone timers, while the last bone follows the target
 * without jitter.
 */
using UnityEngine;

public class Electricity2 : MonoBehaviour {

	public Transform target;				//目标
	public Transform rootBone;				//根骨骼
	public Transform[] bones;				//骨骼列表
	private int bonesLength;				//骨骼长度
	private Regulator[] timeRegulatorList;	//时间调节器列表
	private Vector3[] wantedScaleList;		//期待大小数组
	public AnimationCurve curve;			//曲率
	public MyCurve mCurve;					//曲率
	public float randomPosFactor = 8;		//随机位置因子
	public bool isRandomPos;				//是否启用随机位置
	public bool isRandomScale;				//是否启用随机大小
	public Vector2 randomScaleRange = new Vector2(0.3f, 1.5f);
	public AnimationCurve curve2;			//曲率
	public MyCurve mCurve2;					//曲率

	private Vector3 rootBoneOffsetToCamera;
	public Transform cameraTransform;		//摄像机对象
	public Quaternion[] orginRotationList;	//骨骼原始角度数组
	public Vector3[] boneWorldPosList;

	// Use this for initialization
	void Start () 
	{
		mCurve = new MyCurve(curve);
		mCurve2 = new MyCurve(curve2);

		bonesLength = bones.Length;

		timeRegulatorList = new Regulator[bonesLength];
		for (int i = 0; i < timeRegulatorList.Length; i++)
		{
			timeRegulatorList[i] = new Regulator(0.2f);
			// Forced ready so every bone picks a scale on the first frame instead of lerping
			// toward a zero vector.
			timeRegulatorList[i].forceReady();
		}

		wantedScaleList = new Vector3[bonesLength];

		orginRotationList = new Quaternion[bonesLength];
		boneWorldPosList = new Vector3[bonesLength];
		for (int i = 0; i < bonesLength; i++)
		{
			// Starting positions seed the smoothing so bones begin from their authored layout.
			boneWorldPosList[i] = bones[i].position;
		}

		if (cameraTransform == null)
		{
			cameraTransform = Camera.main.transform;
		}

		rootBoneOffsetToCamera = cameraTransform.position - rootBone.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		float dis = Vector3.Distance(target.position, rootBone.position);
		Vector3 rootBoneFromDir = rootBone.forward;
		Vector3 dir = (target.position - rootBone.position).normalized;

		for (int i = 0; i < bonesLength; i++)
		{
			// With 4 bones the fractions are 0.25, 0.5, 0.75 and 1, so only the last bone reaches
			// the target's full distance.
			float normalizedDis = (float)(i + 1) / (float)bonesLength;

			//闪电最靠近根骨骼的方向应该是正前方
			Vector3 currentLeapDir = (normalizedDis * dir + (1- normalizedDis) * rootBoneFromDir).normalized;
			Vector3 curPos = rootBone.position + currentLeapDir * normalizedDis * dis * mCurve.evaluate(normalizedDis);
			
			//最后一个骨骼应该在目标对象上
			if (i != bonesLength - 1)
			{
				//随机移动矫正
				if (isRandomPos)
				{
					if (i < 1)
					{
						// The bone nearest the root jitters by one unit; the others jitter by
						// randomPosFactor units.
						curPos += Random.onUnitSphere;
					}
					else
					{
						curPos += Random.onUnitSphere * randomPosFactor;
					}
				}

				//将位置矫正与骨骼坐标进行插值，达到骨骼平滑移动
				//插值时间取决于当前骨骼曲率数值
				boneWorldPosList[i] =  Vector3.Lerp(boneWorldPosList[i], curPos, Time.deltaTime * (2f + 3f * mCurve2.evaluate(normalizedDis)));
				bones[i].position = boneWorldPosList[i];
				
				//随机大小
				if (isRandomScale)
				{
					//一定时间间隔后重新改变各骨骼大小
					if (timeRegulatorList[i].isReady(Time.deltaTime))
					{
						// The first two bones stay near full size (0.8 to 1.2); the rest use
						// randomScaleRange.
						if (i <2)
						{
							float _scale = Random.Range(0.8f, 1.2f);
							wantedScaleList[i] = new Vector3(_scale, _scale, _scale);
						}
						else
						{
							float _scale = Random.Range(randomScaleRange.x, randomScaleRange.y);
							wantedScaleList[i] = new Vector3(_scale, _scale, _scale);
						}
					}
					//将大小与骨骼大小进行插值，达到骨骼大小平滑过渡
					bones[i].localScale =  Vector3.Lerp(bones[i].localScale, wantedScaleList[i], 
					                                    Time.deltaTime * 5f);
				}
			}
			else
			{
				boneWorldPosList[i] =  Vector3.Lerp(boneWorldPosList[i], curPos, Time.deltaTime * 10f);
				bones[i].position = boneWorldPosList[i];
			}
			
			
		}
		
	}
}
