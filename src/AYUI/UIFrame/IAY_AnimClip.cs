namespace AYUI.UIFrame {
	/// <summary>
	/// A part of a view that plays the view's enter and exit effects by name.
	/// </summary>
	public interface IAY_AnimClip {
		void Play(string animName);
	}
}
