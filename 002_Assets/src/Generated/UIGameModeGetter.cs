/*
 * Mode buttons and best-record labels that UIGameMode reads.
 */
using UnityEngine;

public class UIGameModeGetter : MonoBehaviour
{
	public MyButton btEndless_G;

	public MyButton btEndless_H;

	public GUIText txtRecordGunner;

	public GUIText txtRecordHighway;
}
