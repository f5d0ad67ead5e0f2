/*
 * Re-raises pointer enter, down and up on this object as three UnityEvents, each carrying the
 * GameObject's name so one listener can tell which object was hit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Rate星星触发器
/// </summary>
public class RateStarTrigger : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler
{
	public class StarTrigger : UnityEngine.Events.UnityEvent<string> { }

	public StarTrigger onEnter = new StarTrigger();
	public StarTrigger onDown = new StarTrigger();
	public StarTrigger onUp = new StarTrigger();

	public void OnPointerEnter (PointerEventData eventData)
	{
		onEnter.Invoke(name);
	}

	public void OnPointerDown (PointerEventData eventData)
	{
		onDown.Invoke(name);
	}

	public void OnPointerUp (PointerEventData eventData)
	{
		onUp.Invoke(name);
	}
}
