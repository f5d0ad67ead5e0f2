using UnityEngine;

namespace AYUI.UIFrame {
	public static class AY_ViewUtil {
		/// <summary>
		/// Stretches the rect to fill its parent.
		/// </summary>
		public static void TransformFullParent(RectTransform rect) {
			rect.anchorMin = Vector2.zero;
			rect.anchorMax = Vector2.one;
			rect.sizeDelta = Vector2.zero;
			rect.anchoredPosition = Vector2.zero;
		}
	}
}
