using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RalbeVex.Public;

namespace AYUI.UIFrame {
	/// <summary>
	/// Opens, stacks and closes the views. It sits on the canvas; the scene hands it the view
	/// prefabs, each named as its view. Dialogs stack over the one screen.
	/// </summary>
	public class AY_ViewManager : MonoBehaviour {
		public static AY_ViewManager main;

		/// <summary>
		/// How long a Default effect takes.
		/// </summary>
		private const float EFFECT_TIME = .3f;

		[SerializeField]
		private AY_DialogView[] m_ViewPrefabs = new AY_DialogView[0];
		[SerializeField]
		private GameObject m_LoadingHud;

		private AY_DialogView m_Screen;
		private List<AY_DialogView> m_Dialogs = new List<AY_DialogView>();
		private bool m_Interactable = true;
		private int m_HudRequest;

		public bool interactable {
			get { return m_Interactable; }
		}

		void Awake() {
			main = this;
		}

		/// <summary>
		/// The back key goes to the top dialog, as an engine message since its answer is protected.
		/// </summary>
		void Update() {
			if (Input.GetKeyDown(KeyCode.Escape) && m_Interactable && m_Dialogs.Count > 0) {
				var top = m_Dialogs[m_Dialogs.Count - 1];
				if (top.interactable) {
					top.SendMessage("OnAndroidBackClick");
				}
			}
		}

		public void SetEnable() {
			m_Interactable = true;
		}

		public void SetDisable() {
			m_Interactable = false;
		}

		/// <summary>
		/// Shows or hides the loading HUD. A delay holds the showing back; mask dims what is behind it.
		/// Each call replaces the one before.
		/// </summary>
		public static void SetLoadingHud(bool show, float delay = 0f, bool mask = true) {
			main.m_HudRequest++;
			if (show) {
				main.StartCoroutine(main.ShowLoadingHud(main.m_HudRequest, delay, mask));
			}
			else {
				main.m_LoadingHud.SetActive(false);
			}
		}

		private IEnumerator ShowLoadingHud(int request, float delay, bool mask) {
			if (delay > 0f) {
				yield return new WaitForSeconds(delay);
			}
			if (request == m_HudRequest) {
				m_LoadingHud.transform.Find("Mask").gameObject.SetActive(mask);
				m_LoadingHud.SetActive(true);
			}
		}

		public void PopupDialogByDef(string name, object args) {
			PopupDialog(name, AY_EffectType.Default, args);
		}

		public void PopupDialog(string name, AY_EffectType effect, object args) {
			var prefab = FindPrefab(name);
			if (prefab != null) {
				m_Dialogs.Add(OpenView(prefab, args, effect == AY_EffectType.None ? null : "enter"));
			}
		}

		/// <summary>
		/// Closes the open dialogs and replaces the screen. effectParam names the clips the new
		/// screen enters with ("enter") and the old one leaves with ("exit"); null for none.
		/// </summary>
		public void GotoScreen(string name, Hashtable effectParam, object args) {
			var prefab = FindPrefab(name);
			if (prefab == null) {
				return;
			}
			while (m_Dialogs.Count > 0) {
				CloseView(m_Dialogs[m_Dialogs.Count - 1], null);
			}
			if (m_Screen != null) {
				CloseView(m_Screen, Clip(effectParam, "exit"));
			}
			m_Screen = OpenView(prefab, args, Clip(effectParam, "enter"));
		}

		public void CloseDialog(string name, AY_EffectType effect) {
			CloseDialog(name, effect == AY_EffectType.None ? null : AY_Tween.Hash("name", AY_DialogView.DIALOG_CLOSE));
		}

		/// <summary>
		/// Closes the topmost dialog of that name, playing the clip named under "name".
		/// </summary>
		public void CloseDialog(string name, Hashtable effectParam) {
			for (int i = m_Dialogs.Count - 1; i >= 0; i--) {
				if (m_Dialogs[i].viewName == name) {
					CloseView(m_Dialogs[i], Clip(effectParam, "name"));
					return;
				}
			}
		}

		public void CloseCurrDialog(AY_EffectType effect) {
			if (m_Dialogs.Count > 0) {
				CloseDialog(m_Dialogs[m_Dialogs.Count - 1].viewName, effect);
			}
		}

		public void CloseCurrDialogByDef() {
			CloseCurrDialog(AY_EffectType.Default);
		}

		/// <summary>
		/// The top dialog's name; empty with none open.
		/// </summary>
		public string GetCurrDialogName() {
			return m_Dialogs.Count > 0 ? m_Dialogs[m_Dialogs.Count - 1].viewName : string.Empty;
		}

		/// <summary>
		/// The open dialogs, the top one last.
		/// </summary>
		public AY_DialogView[] GetCurrViews() {
			return m_Dialogs.ToArray();
		}

		private AY_DialogView FindPrefab(string name) {
			foreach (var prefab in m_ViewPrefabs) {
				if (prefab.name == name) {
					return prefab;
				}
			}
			AY_Debug.LogError("AY_ViewManager: no view named " + name);
			return null;
		}

		/// <summary>
		/// Copies the prefab under the canvas and runs its opening: OnInit, OnViewInit, OnLoad, the
		/// enter clip, then OnViewEnterEnd once the effect is over.
		/// </summary>
		private AY_DialogView OpenView(AY_DialogView prefab, object args, string clip) {
			var view = Instantiate(prefab);
			view.name = prefab.name;
			view.viewName = prefab.name;
			view.viewManager = this;
			view.transform.SetParent(transform, false);
			view.gameObject.SetActive(true);

			view.OnInit();
			SendToAttachments(view, "OnViewInit");
			view.OnLoad(args);
			PlayClip(view, clip);
			view.StartCoroutine(AfterEffect(clip, () => SendToAttachments(view, "OnViewEnterEnd")));
			return view;
		}

		/// <summary>
		/// Takes the view off the stack at once; it stops answering, plays its exit clip, then is
		/// unloaded and destroyed.
		/// </summary>
		private void CloseView(AY_DialogView view, string clip) {
			m_Dialogs.Remove(view);
			view.SetDisable();
			SendToAttachments(view, "OnViewExitBegin");
			PlayClip(view, clip);
			view.StartCoroutine(AfterEffect(clip, () => {
				view.OnUnload();
				Destroy(view.gameObject);
			}));
		}

		/// <summary>
		/// The clip an effect names under key; null for no effect.
		/// </summary>
		private static string Clip(Hashtable effectParam, string key) {
			return effectParam == null ? null : effectParam[key] as string;
		}

		private static IEnumerator AfterEffect(string clip, System.Action action) {
			if (clip != null) {
				yield return new WaitForSeconds(EFFECT_TIME);
			}
			action();
		}

		private static void PlayClip(AY_DialogView view, string clip) {
			if (clip != null) {
				foreach (var anim in view.GetComponentsInChildren<IAY_AnimClip>()) {
					anim.Play(clip);
				}
			}
		}

		private static void SendToAttachments(AY_DialogView view, string message) {
			foreach (var attachment in view.GetComponentsInChildren<IAY_ViewAttachment>()) {
				((Component)attachment).SendMessage(message);
			}
		}
	}
}
