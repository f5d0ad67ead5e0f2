using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace AYUI.UIFrame {
	/// <summary>
	/// A click flips isOn, then raises onClick with the toggle's name. It is in UIFrame, where
	/// SettingDialog finds it.
	/// </summary>
	public class AY_Toggle : Selectable, IPointerClickHandler {
		public bool isOn;
		public UnityEvent<string> onClick = new UnityEvent<string>();

		public void OnPointerClick(PointerEventData eventData) {
			if (interactable && isActiveAndEnabled) {
				isOn = !isOn;
				onClick.Invoke(name);
			}
		}
	}
}
