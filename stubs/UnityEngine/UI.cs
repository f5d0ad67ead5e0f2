// Stand-in for Unity: UnityEngine.UI, the widgets the views hold. Nothing is drawn; the host
// prints what they show.
// Written from the game's callers; not Unity's source.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;

		public void SetNativeSize()
		{
			if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public struct ColorBlock
	{
		public Color disabledColor;
	}

	public class Selectable : MonoBehaviour
	{
		public enum Transition { None, ColorTint }

		public bool interactable = true;
		public Transition transition;
		public ColorBlock colors;
	}

	/// <summary>
	/// A click runs onClick only while the button is interactable and active.
	/// </summary>
	public class Button : Selectable, IPointerClickHandler
	{
		public UnityEvent onClick = new UnityEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (interactable && isActiveAndEnabled) onClick.Invoke();
		}
	}

	public class InputField : Selectable
	{
		[SerializeField] private string m_Text = "";

		public Graphic placeholder;
		public UnityEvent<string> onValueChanged = new UnityEvent<string>();
		public UnityEvent<string> onEndEdit = new UnityEvent<string>();

		/// <summary>
		/// A change raises onValueChanged; typed text hides the placeholder.
		/// </summary>
		public string text
		{
			get { return m_Text; }
			set {
				value = value ?? "";
				if (value == m_Text) return;
				m_Text = value;
				if (placeholder != null && value.Length > 0) placeholder.enabled = false;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		[SerializeField] private float m_HorizontalNormalizedPosition;

		public RectTransform content;
		public RectTransform viewport;
		public bool vertical = true;
		public float horizontalScrollbarSpacing;
		public float verticalScrollbarSpacing;
		public UnityEvent<Vector2> onValueChanged = new UnityEvent<Vector2>();

		/// <summary>
		/// A change raises onValueChanged, as a drag does.
		/// </summary>
		public float horizontalNormalizedPosition
		{
			get { return m_HorizontalNormalizedPosition; }
			set {
				if (value == m_HorizontalNormalizedPosition) return;
				m_HorizontalNormalizedPosition = value;
				onValueChanged.Invoke(new Vector2(value, 0));
			}
		}
	}

	public class HorizontalLayoutGroup : MonoBehaviour
	{
		public float spacing;
		public RectOffset padding;
		public bool childForceExpandWidth, childForceExpandHeight;
		public TextAnchor childAlignment;
	}

	public class LayoutElement : MonoBehaviour
	{
		public float minWidth, minHeight;
	}

	public class RectMask2D : MonoBehaviour { }
}
