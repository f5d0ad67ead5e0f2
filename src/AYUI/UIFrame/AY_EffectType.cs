namespace AYUI.UIFrame {
	/// <summary>
	/// How a view comes in or goes: None at once, Default through the view's anim clips.
	/// </summary>
	public enum AY_EffectType {
		None,
		Default
	}
}
