/*
 * Holds the pre-mission screen's widgets that UIPrepare fills and toggles.
 */
using UnityEngine;

public class UIPrepareGetter : MonoBehaviour {

	// -------------
	//   data
	// -------------
	public MyButton btPlay;
	public GameObject ojTasks;
	public GUIText[] txtTaskNames;
	public GUIText[] txtTaskConditions;
	public GUIText txtTitle;
	public GameObject ojNightVision;
	public MyButton btNightVision;
}
