// Stand-in for the app stores' billing: the store is not reached, so there is no product data,
// and half a second later a purchase answers failed and a restore answers not restored. Only a
// test's own call sets other answers or data.
using System.Collections.Generic;
using UnityEngine;

namespace RalbeVex.Public {
	public static class AY_IAPMgr {
		/// <summary>
		/// The frames a store takes to answer.
		/// </summary>
		public const int ANSWER_FRAMES = 30;

		/// <summary>
		/// The answer to a purchase: 0 success, 1 failed, 2 cancelled.
		/// </summary>
		public static int buyAnswer = 1;

		/// <summary>
		/// Product data by "productId.key".
		/// </summary>
		public static readonly Dictionary<string, string> iapData = new Dictionary<string, string>();

		public static string GetIapData(string productId, string key) {
			string value;
			return iapData.TryGetValue(productId + "." + key, out value) ? value : null;
		}

		public static void Buy(string productId, System.Action<int> callback) {
			Debug.Log("AY_IAPMgr: buy " + productId);
			GameUtils.WaitForFramesDo(ANSWER_FRAMES, () => {
				Debug.Log("AY_IAPMgr: " + productId + " answers " + buyAnswer);
				callback(buyAnswer);
			});
		}
	}

	public static class AY_ItemMgr {
		/// <summary>
		/// The answer to a restore: 0 restored, else not.
		/// </summary>
		public static int restoreAnswer = 1;

		public static void Restore(System.Action<int> callback) {
			Debug.Log("AY_ItemMgr: restore");
			GameUtils.WaitForFramesDo(AY_IAPMgr.ANSWER_FRAMES, () => {
				Debug.Log("AY_ItemMgr: restore answers " + restoreAnswer);
				callback(restoreAnswer);
			});
		}
	}
}
