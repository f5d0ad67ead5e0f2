using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace AYUI.UIFrame {
	/// <summary>
	/// Base of every dialog and screen. AY_ViewManager copies the view from its prefab and runs its
	/// life: OnInit, OnLoad, then OnUnload when it closes.
	/// </summary>
	public class AY_DialogView : MonoBehaviour {
		/// <summary>
		/// The anim clip a dialog plays as it closes.
		/// </summary>
		public const string DIALOG_CLOSE = "exit";
		public const int SCREEN_FORWARD = 1;

		/// <summary>
		/// Button name to action; InitButton wires each AY_Button below the view whose name is a key.
		/// </summary>
		public Dictionary<string, System.Action> BtnActions = new Dictionary<string, System.Action>();
		public UnityEvent<object> onBeginClose = new UnityEvent<object>();

		protected object closeDetail;
		protected bool _closing;
		private bool m_Interactable = true;

		public string viewName { get; set; }
		public AY_ViewManager viewManager { get; set; }
		public bool interactable { get { return m_Interactable; } }

		public RectTransform rectTransform {
			get { return transform as RectTransform; }
		}

		/// <summary>
		/// The effect of a screen change: the clip the new screen enters with and the one the old
		/// screen leaves with.
		/// </summary>
		public static Hashtable GetEffectParam(string toView, string fromView, int direction) {
			bool forward = direction == SCREEN_FORWARD;
			return AY_Tween.Hash("enter", forward ? "fromRight" : "fromLeft", "exit", forward ? "toLeft" : "toRight");
		}

		public virtual void OnInit() {
			InitButton();
		}

		public virtual void OnLoad(object args) {
		}

		public virtual void OnUnload() {
		}

		/// <summary>
		/// A click runs its action only while this view and the view manager are interactable.
		/// btn_CloseDialog closes the view unless the subclass has taken that name.
		/// </summary>
		protected virtual void InitButton() {
			if (!BtnActions.ContainsKey("btn_CloseDialog")) {
				BtnActions.Add("btn_CloseDialog", OnBtnCloseDialogClick);
			}
			foreach (var btn in GetComponentsInChildren<AY_Button>(true)) {
				System.Action action;
				if (BtnActions.TryGetValue(btn.name, out action)) {
					btn.onClick.AddListener(() => {
						if (interactable && viewManager.interactable) action();
					});
				}
			}
		}

		/// <summary>
		/// Closes this view once with the default effect; later calls do nothing.
		/// </summary>
		protected virtual void NormalClose() {
			if (!_closing) {
				_closing = true;
				onBeginClose.Invoke(closeDetail);
				viewManager.CloseDialog(viewName, AY_EffectType.Default);
			}
		}

		/// <summary>
		/// The top dialog's answer to the device's back key.
		/// </summary>
		protected virtual void OnAndroidBackClick() {
			NormalClose();
		}

		protected virtual void OnBtnCloseDialogClick() {
			NormalClose();
		}

		public void SetEnable() {
			m_Interactable = true;
		}

		public void SetDisable() {
			m_Interactable = false;
		}

		public void WaitForFramesDo(int frames, System.Action action) {
			StartCoroutine(GameUtils.FramesDo(frames, action));
		}
	}
}
