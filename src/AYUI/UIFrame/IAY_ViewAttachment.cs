namespace AYUI.UIFrame {
	/// <summary>
	/// Marks a behaviour that follows its view's life. The view manager sends it the messages
	/// OnViewInit, OnViewEnterEnd and OnViewExitBegin, which may be private.
	/// </summary>
	public interface IAY_ViewAttachment {
	}
}
