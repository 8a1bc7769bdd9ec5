/*
 * Builds the chapter grid at runtime. init() clones the chapterOne holder into eight holders laid
 * one unit apart on x and moves the coming-soon marker to the ninth slot. It then flattens every
 * holder's items into missionItems, so mission index i belongs to holder i / items-per-holder.
 */
using UnityEngine;

// snode
public class UIChapterGetter : MonoBehaviour {

	// ----------
	//   engine 
	// ----------
	public MyButton btBack;
	public MyButton btLastChapter;
	public MyButton btNextChapter;
	public MyText txtChapter;
	public UIChapterItemsHolder chapterOne;
	public UIChapterItemsHolder[] holders;
	public UIChapterMissionItem[] missionItems;
	public UIChapterList chapterList;
	public GUIText txtStarCount;
	public Animation animHintCollectStar;
	public GUIText txtHintCollectStar;
	public GUITexture imgHintCollectStar;
	public Transform commingSoon;

	public void init() {
		holders = new UIChapterItemsHolder[8];
		holders[0] = chapterOne;
		for(int i=1;i<holders.Length; ++i) {
			// create
			GameObject obj= Instantiate(chapterOne.gameObject) as GameObject;
			// Clones take suffixes 2 to 8 on the unsuffixed name; the original only gets its 1
			// after the loop.
			obj.name = chapterOne.name + (i+1);
			obj.transform.parent = chapterOne.transform.parent;
			obj.transform.localPosition = new Vector3(i,0,0);
			holders[i] = obj.GetComponent<UIChapterItemsHolder>();
		}
		chapterOne.name += 1;
		commingSoon.localPosition = new Vector3(8,0,0);
		missionItems = new UIChapterMissionItem[holders.Length*holders[0].items.Length];
		for(int i=0;i<holders.Length; ++i) {
			for(int j=0;j<holders[i].items.Length; ++j) {
				// With ten items per holder, holder 2 item 3 lands at index 23.
				missionItems[i*holders[i].items.Length+j] = holders[i].items[j];
			}
		}
	}
}
