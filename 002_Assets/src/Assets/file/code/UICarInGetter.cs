/*
 * Empty component that marks the root of the instantiated car-in screen content.
 */
using UnityEngine;

public class UICarInGetter : MonoBehaviour
{
}
