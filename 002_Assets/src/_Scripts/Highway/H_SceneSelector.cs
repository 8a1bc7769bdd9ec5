/*
 * Builds the highway scenery by loading a road prefab and a side prefab from Resources/Highway,
 * chosen by GameController.H_SceneIndex (0 to 3), and parenting them here. A prefab that fails to
 * load is skipped.
 */
using UnityEngine;

public class H_SceneSelector : MonoBehaviour {

	string[] roadNameList = new string[] {"Road01", "Road02", "Road03", "Road04"};
	string[] otherNameList = new string[] {"H01_mountain", "H02_side_mountain", "H03_side_mountain", "H04_side_mountain"};
	
	void Awake()
	{
		createFromResouce(roadNameList[GameController.H_SceneIndex]);
		createFromResouce(otherNameList[GameController.H_SceneIndex]);
	}
	
	void createFromResouce(string name)
	{
		Object prefab = Resources.Load("Highway/" + name);
		if(prefab != null)
		{
			GameObject obj = Instantiate(prefab) as GameObject;
			obj.transform.parent = transform;
		}
	}
}
