/*
 * Holds one Transform reference and has no behaviour of its own.
 */
using UnityEngine;

public class P_WeaponHolderPointGetter : MonoBehaviour {

	public Transform holderPoint;

}
