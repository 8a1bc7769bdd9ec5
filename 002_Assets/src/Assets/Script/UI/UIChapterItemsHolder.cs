/*
 * Holds the mission tiles of one chapter page for UIChapterGetter to collect.
 */
using UnityEngine;

public class UIChapterItemsHolder : MonoBehaviour {

	public UIChapterMissionItem[] items;
}
