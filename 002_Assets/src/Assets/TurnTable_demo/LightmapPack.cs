/*
 * Captures the scene's baked lightmap state into serialized arrays and later reapplies it.
 * getCurrentLightmapData copies each LightmapSettings far texture, plus every renderer's lightmap
 * index and tiling offset. setToThisLightmap rebuilds LightmapSettings.lightmaps from the stored
 * textures and writes each index and offset back to the renderer at the same position, so renders
 * must keep the same order between the two calls.
 */
using UnityEngine;

public class LightmapPack : MonoBehaviour {
	public Texture2D[] lightmaps;
	public Renderer[] renders;
	public int[] renderLightmapIndexList;
	public Vector4[] renderLightmapRects;

	public bool willGetCurrentData;//将要获取当前数据

	public void setToThisLightmap(){
		// The length check rejects a pack that was never captured, or whose renders array changed
		// size after capture.
		if(renderLightmapIndexList.Length != renders.Length){
			Debug.LogError("hasn't get lightmap data");
			return;
		}

		if(lightmaps == null || lightmaps.Length == 0 || lightmaps[0] == null){
			Debug.LogError("lightmaps is invalid");
			return;
		}

		LightmapData[] lmpDatas = new LightmapData[lightmaps.Length];
		for(int i = 0;i < lmpDatas.Length;i++){
			lmpDatas[i] = new LightmapData();
			lmpDatas[i].lightmapFar = lightmaps[i];
		}
		LightmapSettings.lightmaps = lmpDatas;

		for(int i = 0;i < renderLightmapIndexList.Length;i++){
			renders[i].lightmapIndex = renderLightmapIndexList[i];
		}
		for(int i = 0;i < renderLightmapRects.Length;i++){
			renders[i].lightmapTilingOffset = renderLightmapRects[i];
		}
	}

	public void getCurrentLightmapData(){
		lightmaps = new Texture2D[LightmapSettings.lightmaps.Length];
		for(int i = 0;i < lightmaps.Length;i++){
			lightmaps[i] = LightmapSettings.lightmaps[i].lightmapFar;
		}
		
		renderLightmapIndexList = new int[renders.Length];
		for(int i = 0;i < renderLightmapIndexList.Length;i++){
			renderLightmapIndexList[i] = renders[i].lightmapIndex;
		}
		
		renderLightmapRects = new Vector4[renders.Length];
		for(int i = 0;i < renderLightmapRects.Length;i++){
			renderLightmapRects[i] = renders[i].lightmapTilingOffset;
		}
	}
}
