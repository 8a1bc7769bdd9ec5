/*
 * While enabled, swaps the skinned mesh onto an instanced material using the granule shader and
 * fades its alpha toward zero. On disable it puts back the original shared material.
 */
using UnityEngine;

public class GranuleHide : MonoBehaviour {

	public Shader granuleShader;					//颗粒化shader
	private Shader originShader;					//原始shader
	private Material orginMat;						//原始材质
	private Texture mainTexture;					//主贴图
	public Texture granuleTexture;					//颗粒化贴图
	private Renderer render;						//渲染器
	private Material mat;							//材质

	private void Awake()						//初始化
	{
		render = GetComponent<SkinnedMeshRenderer>();
		// Captured in Awake before any instanced material exists, so these are the authored
		// values.
		mainTexture = render.sharedMaterial.mainTexture;
		originShader = render.sharedMaterial.shader;
		orginMat = render.sharedMaterial;
	}

	void OnEnable()								//脚本启用时调用
	{
		setGranuleShader();
	}

	void OnDisable()							//脚本禁用时调用
	{
		resetShader();
	}

	void  Update()								//模型随着颗粒化的推进而消失
	{
		// Alpha drops by 1 per second, so a fully opaque colour fades out in about one second.
		if (mat.color.a >= 0)					//当材质的透明度小于0时，不再执行
		{
			mat.color = new Color(mat.color.r, mat.color.g, mat.color.b, mat.color.a - Time.deltaTime);//设置材质颜色
		}
	}

	public void setGranuleShader()				//设置颗粒material
	{
		// render.material creates a per-object copy, leaving the shared material untouched.
		mat = render.material;					//设置材质
		mat.shader = granuleShader;				//设置Shader
		mat.mainTexture = mainTexture;			//设置材质的主贴图
		mat.SetTexture("_MaskTex", granuleTexture);//设置材质的颗粒化贴图
	}

	public void resetShader()					//重置shader
	{
		if(render != null)						//当具有渲染器时
		{
			// Restores the colour on the instanced material too, so the next enable does not start
			// already faded.
			mat.color = orginMat.color;			//恢复原始颜色
			render.sharedMaterial = orginMat;	//材质沿用它原本的材质
		}
	}
}
