/*
 * Base type for the carport switchers; its virtual methods do nothing unless a subclass overrides
 * them.
 */
using UnityEngine;

public class P_SwitcherBase : MonoBehaviour {

	public int type;
    public virtual void onEnter()
    { }
	public virtual void toIndex(int index, bool needSwitchFeature)
    { }
    public virtual void toNext()
    { }
    public virtual void toLast()
    { }

	public virtual void showFeature ()
	{}
	public virtual void hideFeature ()
	{}
}
