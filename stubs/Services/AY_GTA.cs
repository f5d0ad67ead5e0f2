// Stand-in for the analytics service: nothing is sent; each event is reported in the log.
using UnityEngine;

namespace RalbeVex.Public {
	public static class AY_GTA {
		public static void TrackeventRateStar(int star, int popTime, string from) {
			Report("RateStar", star, popTime, from);
		}

		public static void TrackeventRateStar2(string view, string action) {
			Report("RateStar2", view, action);
		}

		public static void TrackeventSet(string button) {
			Report("Set", button);
		}

		public static void TrackeventTutorialView(string view, string from) {
			Report("TutorialView", view, from);
		}

		public static void TrackeventShopView(string from) {
			Report("ShopView", from);
		}

		public static void TrackeventShopClick(string button) {
			Report("ShopClick", button);
		}

		private static void Report(string evt, params object[] args) {
			Debug.Log("AY_GTA " + evt + ": " + string.Join(", ", args));
		}
	}
}
