using UnityEngine;

public class testTextAsset : MonoBehaviour {
	public TextAsset textAsset;
	public string[] lines;
	public string s;
	// Use this for initialization
	void Start () 
	{
		tStr(ref s);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public string[] splitLines(string text)
	{
		// Splits on '\n' only, so "\r\n" text keeps a trailing '\r'.
		return text.Split(new char[]{'\n'});
	}
	
	public void tStr(ref string ss){
		ss += "aaaaaaaaaaaaaaaa";
	}
}
