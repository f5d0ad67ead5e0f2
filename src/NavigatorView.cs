using UnityEngine;

/// <summary>
/// An item view that shows the data it is given.
/// </summary>
public class NavigatorView : MonoBehaviour {
	protected object data;

	public virtual void SetData(object value) {
		data = value;
	}
}
