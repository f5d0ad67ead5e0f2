// Stand-in for Facebook: not connected until a test's own call connects it.
using UnityEngine;
using UnityEngine.Events;

public static class FBHelper {
	public static UnityEvent onFBConnect = new UnityEvent();
	public static UnityEvent onFBDisconnect = new UnityEvent();

	public static class FBConnector {
		private static bool s_Connected;

		public static bool CheckConnectedAndReach() {
			return s_Connected;
		}

		/// <summary>
		/// For tests: connects or disconnects, raising onFBConnect or onFBDisconnect.
		/// </summary>
		public static void SetConnected(bool connected) {
			s_Connected = connected;
			(connected ? onFBConnect : onFBDisconnect).Invoke();
		}
	}

	public static void ShowInviteDlg() {
		Debug.Log("FBHelper: would open the invite dialog");
	}
}
