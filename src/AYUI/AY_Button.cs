using UnityEngine.UI;

namespace AYUI {
	/// <summary>
	/// The views' button; AY_DialogView wires it to BtnActions by its name.
	/// </summary>
	public class AY_Button : Button {
	}
}
