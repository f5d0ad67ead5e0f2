/*
 * Slides the object by one full width or height of its parent canvas's rect, choosing axis and
 * sign from the animation name. Names starting with "to" move it away from where it stands; names
 * starting with "from" place it at that offset and move it back. Other names do nothing.
 */
using UnityEngine;
using AYUI;

/// <summary>
/// Screen move effect.
/// </summary>
public class ScreenMoveEffect : MonoBehaviour, AYUI.UIFrame.IAY_AnimClip {
	
	[SerializeField]
	private float m_Duration = .3f;

	public void Play (string animName)
	{
		if(animName.StartsWith("to")) {
			var canvas = GetComponentInParent<Canvas>();
			var rectSize = canvas.GetComponent<RectTransform>().rect;
			var config = AY_Tween.Hash("islocal", true, "time", m_Duration, "easetype", AY_Tween.EaseType.easeOutSine);
			// Only the first direction found counts, checked as Right, Left, Top, Bottom; e.g.
			// "toRight" on a canvas 1080 wide moves local x from 0 to 1080.
			if(animName.Contains("Right")) {
				config["x"] = transform.localPosition.x + rectSize.width;
			}
			else if(animName.Contains("Left")) {
				config["x"] = transform.localPosition.x - rectSize.width;
			}
			else if(animName.Contains("Top"))
			{
				config["y"] = transform.localPosition.y + rectSize.height;
			}
			else if(animName.Contains("Bottom")) {
				config["y"] = transform.localPosition.y - rectSize.height;
			}
			AY_Tween.MoveTo(gameObject, config);

		} 
		else if(animName.StartsWith("from")) {
			var canvas = GetComponentInParent<Canvas>();
			var rectSize = canvas.GetComponent<RectTransform>().rect;
			var config = AY_Tween.Hash("islocal", true, "time", m_Duration, "easetype", AY_Tween.EaseType.easeOutSine);
			if(animName.Contains("Right")) {
				config["x"] = transform.localPosition.x + rectSize.width;
			}
			else if(animName.Contains("Left")) {
				config["x"] = transform.localPosition.x - rectSize.width;
			}
			else if(animName.Contains("Top"))
			{
				config["y"] = transform.localPosition.y + rectSize.height;
			}
			else if(animName.Contains("Bottom")) {
				config["y"] = transform.localPosition.y - rectSize.height;
			}
			AY_Tween.MoveFrom(gameObject, config);
		}
	}
}
