/*
 * Holds the pause prefab's button references for UIPause.
 */
using UnityEngine;

public class UIPauseGetter : MonoBehaviour
{
	public MyButton btResume;

	public MyButton btRestart;

	public MyButton btQuit;

	public MyButton btOption;
}
