/*
 * At high quality, clones the prefab once under each posList anchor and stores the clones in ojs;
 * at any other quality nothing is spawned.
 */
using UnityEngine;

//管理场景中背景杂物的动态显示
public class StaticView : MonoBehaviour {

    public GameObject prefab ;

    public Transform[] posList ;

    public GameObject[] ojs ;


    // Use this for initialization
    void Start () {
        if (GameQuality.qualityLevel == QualityLevel.HIGH)
        {
            this.ojs = new GameObject[this.posList.Length];
            for (int i = 0; i < this.ojs.Length; i++)
            {
                GameObject go = Instantiate(this.prefab) as GameObject;
                this.ojs[i] = go;
                go.transform.parent = this.posList[i];
                // Zeroing the local position after parenting puts each clone exactly on its
                // anchor.
                go.transform.localPosition = Vector3.zero ;
            }
        }		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
