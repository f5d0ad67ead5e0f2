// Stand-in for the platform's mail: it reports the mail it would open.
using UnityEngine;

namespace RalbeVex.Public {
	public static class AY_RalbeVex {
		public static void SendSupportMail() {
			Debug.Log("AY_RalbeVex: would open the support mail");
		}
	}
}
