/*
 * On Start, copies LightmapSettings into fields the inspector can show: the far and near texture
 * for each slot, the lightmaps mode and the baked color space. Ticking setNullScaleTex clears
 * lightmapNear on every slot once.
 */
using UnityEngine;

public class LightmapTest : MonoBehaviour {
	public LightmapData[] lmpDatas;
	public Texture2D[] lightMapTexs;
	public Texture2D[] lightMapScaleTexs;
	public LightmapsMode mode;
	public ColorSpace colorSpace;
	public bool setNullScaleTex;
	
	// Use this for initialization
	void Start () {
		this.lmpDatas = LightmapSettings.lightmaps;
		this.lightMapTexs = new Texture2D[this.lmpDatas.Length];
		this.lightMapScaleTexs = new Texture2D[this.lmpDatas.Length];
		for(int i = 0;i < this.lightMapTexs.Length;i++){
			this.lightMapTexs[i] = this.lmpDatas[i].lightmapFar;
			this.lightMapScaleTexs[i] = this.lmpDatas[i].lightmapNear;
		}
		
		this.mode = LightmapSettings.lightmapsMode;
		this.colorSpace = LightmapSettings.bakedColorSpace;
	}
	
	// Update is called once per frame
	void Update () {
		if(this.setNullScaleTex){
			// The flag is reset at once, so the clearing runs on only one frame per tick.
			this.setNullScaleTex = false;
			for(int i = 0;i < this.lmpDatas.Length;i++){
				this.lmpDatas[i].lightmapNear = null;
				this.lightMapScaleTexs[i] = this.lmpDatas[i].lightmapNear;
			}
			// The edited array is assigned back so that LightmapSettings takes the cleared
			// entries.
			LightmapSettings.lightmaps = this.lmpDatas;
		}
	}
}
