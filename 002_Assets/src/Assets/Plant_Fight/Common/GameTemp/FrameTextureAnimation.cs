/*
 * Cycles a material's main texture through textures, advancing one frame each time rate seconds
 * pass and wrapping back to the first.
 */
using UnityEngine;

public class FrameTextureAnimation : MonoBehaviour {

	public Texture[] textures;
	private int index;
	private int length;
	private Material materail;
	private Regulator timeRegulator = new Regulator(0.03f);
	public float rate = 0.03f;

	// Use this for initialization
	void Start () {
		// renderer.material gives this object its own material copy, so other objects are not
		// affected.
		materail = renderer.material;
		length = textures.Length;
		timeRegulator.setTimePeriod(rate);
	}
	
	// Update is called once per frame
	void Update () {
		if (timeRegulator.isReady(Time.deltaTime))
		{
			// index starts at 0, so the first tick shows textures[1].
			index = (index + 1) % length;
			materail.mainTexture = textures[index];
		}
	}
}
