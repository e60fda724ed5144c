/*
 * Unity component holding an arbitrary user object, with overridable defaults: unit bounds at the
 * origin, always selectable, never hit, no highlight.
 */
using UnityEngine;

public class ScrollPage : MonoBehaviour {
	protected object userData;
	
	public object UserData {
		get { return userData; }
		set { userData = value; }
	}
	
	public virtual Bounds GetPageBounds() {
		return new Bounds(Vector3.zero, Vector3.one);
	}
	
	public virtual bool CanBeSelected() {
		return (true);
	}
	
	/// <summary>
	/// Returns false by default, so subclasses must override this to respond to pointers.
	/// </summary>
	public virtual bool HitTest(Vector3 pointerPosition) {
		return (false);
	}
	
	public virtual void Highlight(bool enable) {
	}
}
