// Stand-in for the in-game web view: it reports the page it would open.
using UnityEngine;

namespace RalbeVex.Public {
	public static class AY_WebView {
		public static void ShowSupport() {
			Debug.Log("AY_WebView: would open the support page");
		}
	}
}
