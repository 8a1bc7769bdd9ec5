/*
 * Loads the named AudioClips from Resources in a coroutine, one per frame, and puts a child
 * GameObject with an AudioSource for each clip under one persistent instance. Static fields keep
 * state across scene loads. A second copy destroys itself in Start, and once the first instance is
 * destroyed, hasPreloadOver stops a later instance from loading again.
 */
using UnityEngine;
using System.Collections;

public class PreLoadAudio : MonoBehaviour {

	public string[] audioNames;
	private static AudioClip[] audioClips;
	private static bool isInit;
	private static bool hasPreloadOver;
	private static PreLoadAudio instance;

	private static void init(PreLoadAudio preLoadAudio){
		if(isInit){
			return;
		}

		isInit = true;

		audioClips = new AudioClip[preLoadAudio.audioNames.Length];
	}

	
	// Use this for initialization
	void Start () {
		if(instance != null){
			Destroy(this.gameObject);
			return;
		}

		instance = this;

		init(this);
		
		if(!hasPreloadOver){
			StartCoroutine(this.loadAudio());
		}

		DontDestroyOnLoad(this.gameObject);
	}

	private IEnumerator loadAudio(){
		for(int i = 0;i < audioNames.Length;i++){
			AudioClip a = Resources.Load(audioNames[i]) as AudioClip;
			if(a != null){
				audioClips[i] = a;

				Debug.Log("load new audio:"+ a.name + " at time:" + Time.realtimeSinceStartup);

				GameObject g = new GameObject(a.name);
				g.transform.parent = this.transform;
				AudioSource aSource = g.AddComponent<AudioSource>();
				aSource.clip = a;
			}else{
				Debug.LogWarning("null audio:"+audioNames[i]);
			}
			
			// Yields after each name, so the loading is spread over frames.
			yield return 0;
		}
		yield return 0;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnDestroy(){
		hasPreloadOver = true;
	}
}
