// Stand-in for the redeem server: it is not reached; half a second later every code answers
// not valid.
using UnityEngine;

namespace RalbeVex.Public {
	public static class AY_Redeem {
		private const int ANSWER_FRAMES = 30;

		/// <summary>
		/// callback gets 0 for a valid code, 1 for one that is not.
		/// </summary>
		public static void FetchRedeem(string code, System.Action<int> callback) {
			Debug.Log("AY_Redeem: fetch " + code);
			GameUtils.WaitForFramesDo(ANSWER_FRAMES, () => {
				Debug.Log("AY_Redeem: " + code + " is not valid");
				callback(1);
			});
		}
	}
}
