/*
 * Flashes a set of renderers by moving them onto one cloned material and ping-ponging its colour
 * toward flashColor. Each call to startFlash restarts a flashTime timer; when it runs out, the
 * original shared material is restored.
 */
using UnityEngine;

public class ObjectFlash : MonoBehaviour {
	
	public Renderer[] flashRenders;				//渲染器列表
	public Color flashColor = Color.red;		//闪烁颜色
	public float flashTime = 1;					//闪烁时间
	public float flashRate = 0.5f;				//闪烁速度
	private Material flashMat;
	private Material sharedMat;
	public bool isFlashing;
	public float timeFlag;
	public float flashAllTime;
	
	private Color orginColor;
	
	// Use this for initialization
	void Start () {
		sharedMat = flashRenders[0].sharedMaterial;
		// Cloned from the first renderer only, so during a flash every listed renderer takes that
		// renderer's look.
		flashMat = new Material(sharedMat);
		flashMat.name = sharedMat.name + "_m_clone";
		orginColor = flashMat.color;
	}
	
	// Update is called once per frame
	void Update () {
		if (isFlashing)
		{
			timeFlag += Time.deltaTime;
			flashAllTime += Time.deltaTime;
			// PingPong runs between 0 and flashRate, so the colour never gets further than
			// flashRate of the way to flashColor; at 0.5 it peaks halfway.
			flashMat.color = Color.Lerp(orginColor, flashColor, 
			                                 Mathf.PingPong(flashAllTime, flashRate));
			
			
			
			if (timeFlag > flashTime)
			{
				isFlashing = false;
				onEndFlash();
			}
		}
	}
	
	public virtual void startFlash()
	{
		// Calling again mid-flash only resets the timer, which extends the flash without swapping
		// materials again.
		if (!isFlashing)
		{
			for (int i = 0; i < flashRenders.Length; i++)
			{
				flashRenders[i].sharedMaterial = flashMat;
			}
			
		}
		timeFlag = 0;
		isFlashing = true;
	}
	
	private void onEndFlash()
	{
		flashMat.color = sharedMat.color;
		for (int i = 0; i < flashRenders.Length; i++)
		{
			flashRenders[i].sharedMaterial = sharedMat;
		}
		// Resetting the ping-pong clock makes the next flash start from the original colour.
		flashAllTime = 0;
	}
}
