/*
 * Holds the OK button that P_UIVideoCheckDialog compares clicks against.
 */
using UnityEngine;

public class P_UIVideoCheckDialogGetter : MonoBehaviour
{
	public MyButton btOk;
	
}
