using UnityEngine;

public class LightMapRender : MonoBehaviour {

	public int lightmapIndex;
	public Vector4 lightMapRect;
	public Texture lightmap;
	
	// Use this for initialization
	void Start () {
		// Indexes the scene lightmaps with this renderer's index; an index outside that array
		// throws.
		this.lightmapIndex = this.renderer.lightmapIndex;
		this.lightMapRect = this.renderer.lightmapTilingOffset;
		this.lightmap = LightmapSettings.lightmaps[this.lightmapIndex].lightmapFar;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
