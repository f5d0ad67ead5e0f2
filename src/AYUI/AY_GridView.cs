using UnityEngine;

namespace AYUI {
	/// <summary>
	/// A list whose items are its children; they grow in on enter and shrink away on exit.
	/// </summary>
	public class AY_GridView : MonoBehaviour {
		private const float ANIM_TIME = .3f;

		public void PlayItemsEnterAnim() {
			PlayItemsAnim(0f, 1f, AY_Tween.EaseType.easeOutBack);
		}

		public void PlayItemsExitAnim() {
			PlayItemsAnim(1f, 0f, AY_Tween.EaseType.linear);
		}

		private void PlayItemsAnim(float from, float to, AY_Tween.EaseType ease) {
			for (int i = 0; i < transform.childCount; i++) {
				var item = transform.GetChild(i);
				item.localScale = new Vector3(from, from, 1);
				AY_Tween.ScaleTo(item.gameObject, AY_Tween.Hash("x", to, "y", to, "time", ANIM_TIME, "easetype", ease));
			}
		}
	}
}
