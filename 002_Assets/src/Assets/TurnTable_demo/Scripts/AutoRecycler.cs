/*
 * Returns its GameObject to FactoryController once duration seconds have passed since the last
 * OnEnable. When a particle system is found, duration becomes its duration plus startLifetime plus
 * 0.2 s; for example, 1 + 2 + 0.2 = 3.2 s.
 */
using UnityEngine;

public class AutoRecycler : MonoBehaviour {
	public ObjectType objectType;
	public float duration;
	private float timeFlag;

	public ParticleSystem particleSys;
	
	// Use this for initialization
	void Start () {
		if(this.particleSys == null){
			this.particleSys = this.particleSystem;
		}

		if(this.particleSys != null){
			this.duration = this.particleSys.duration + this.particleSys.startLifetime + 0.2f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		this.timeFlag += Time.deltaTime;
		
		if(this.timeFlag > this.duration){
			MonoInstance<FactoryController>.instance.recycle(this.objectType, this.gameObject);
		}
	}

	void OnEnable(){
		this.timeFlag = 0;
	}
}
