using AYUI.UIFrame;
using RalbeVex.Public;

public static class RateHelper {
	/// <summary>
	/// Opens the rating dialog; from names the button that asked.
	/// </summary>
	public static void HandleRateBtnClicked(string from) {
		AY_ViewManager.main.PopupDialogByDef("RateDialog", from);
	}

	public static void HandleEmailBtnClickedWithRate() {
		AY_RalbeVex.SendSupportMail();
	}
}
