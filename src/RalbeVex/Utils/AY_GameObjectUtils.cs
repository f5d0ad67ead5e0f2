using UnityEngine;

namespace RalbeVex.Utils {
	public static class AY_GameObjectUtils {
		/// <summary>
		/// A new object with a RectTransform, under parent.
		/// </summary>
		public static GameObject CreateUIObject(string name, GameObject parent) {
			var go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent.transform, false);
			return go;
		}
	}
}
