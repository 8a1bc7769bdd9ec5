using UnityEngine;

public class LightmapSwitcher : MonoBehaviour {

	/// <summary>
	/// Each pack carries its own lightmaps plus per-renderer indices and tiling offsets.
	/// </summary>
	public LightmapPack[] lightmapPacks;

	// Use this for initialization
	void Start () {
	
	}

	private void setToLightmap(LightmapPack pack){
	}
}
