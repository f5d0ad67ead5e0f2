// Stand-in for Unity: the transform tree and UI rectangles.
// Written from the game's callers; not Unity's source.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[SerializeField] private Vector3 m_LocalPosition;
		[SerializeField] private Vector3 m_LocalScale = Vector3.one;
		[SerializeField] private Vector3 m_LocalEulerAngles;
		private Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalEulerAngles; } set { m_LocalEulerAngles = value; } }
		public Transform parent { get { return m_Parent; } set { SetParent(value); } }
		public int childCount { get { return m_Children.Count; } }

		/// <summary>
		/// The position in the root's space: the local positions added up the parents.
		/// </summary>
		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + m_LocalPosition; }
			set { m_LocalPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		/// <summary>
		/// Local values are kept as they are; the object wakes if it is now active.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = parent;
			if (parent != null) parent.m_Children.Add(this);
			Engine.Awake(gameObject);
		}

		public Transform GetChild(int index) { return m_Children[index]; }

		public Transform Find(string name)
		{
			foreach (var child in m_Children) {
				if (child.name == name) return child;
			}
			return null;
		}

		public void Rotate(Vector3 axis, float angle) { m_LocalEulerAngles = m_LocalEulerAngles + axis * angle; }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(.5f, .5f);
		public Vector2 anchorMax = new Vector2(.5f, .5f);
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(.5f, .5f);

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		/// <summary>
		/// Its size is sizeDelta plus the share of the parent's rect between the anchors.
		/// </summary>
		public Rect rect
		{
			get {
				var size = sizeDelta;
				var p = parent as RectTransform;
				if (p != null) {
					var pr = p.rect;
					size = size + new Vector2((anchorMax.x - anchorMin.x) * pr.width, (anchorMax.y - anchorMin.y) * pr.height);
				}
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}
	}

	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			var p = rect.position;
			localPoint = new Vector2(screenPoint.x - p.x, screenPoint.y - p.y);
			return true;
		}
	}
}
