// Stand-in for Unity: objects, components and game objects, as the game's code calls them.
// Written from its callers; not Unity's source.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string m_Name = "";
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		/// <summary>
		/// A destroyed object compares equal to null, as in the player.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object obj) { return !IsNull(obj); }
		/// <summary>
		/// Equals is plain reference equality here, so a destroyed object does not equal null
		/// through it, unlike the == above and unlike Unity's Equals, which treats it as null.
		/// </summary>
		public override bool Equals(object other) { return base.Equals(other); }
		public override int GetHashCode() { return base.GetHashCode(); }
		private static bool IsNull(Object obj) { return ReferenceEquals(obj, null) || obj.m_Destroyed; }

		public static T Instantiate<T>(T original) where T : Object { return Engine.Copy(original); }
		public static void Destroy(Object obj) { Engine.DestroyLater(obj); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null) { m_GameObject.SendMessage(methodName, value); }

		/// <summary>
		/// This stub also returns components on inactive objects, both on this object and on its
		/// parents; Unity's GetComponentInParent returns only components on active objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent) {
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
	}

	public class Behaviour : Component
	{
		[SerializeField] private bool m_Enabled = true;

		/// <summary>
		/// In this stub, setting enabled only stores the flag; Unity also calls OnEnable or
		/// OnDisable when the value changes on an active object.
		/// </summary>
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_Active = true;

		public Transform transform { get; private set; }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			transform = (Transform)Engine.Attach(this, rect ? typeof(RectTransform) : typeof(Transform));
			Engine.s_Objects.Add(this);
			foreach (var type in components) {
				if (type != typeof(RectTransform)) AddComponent(type);
			}
		}

		/// <summary>
		/// Activating an object wakes the behaviours below it that have not woken yet.
		/// </summary>
		public void SetActive(bool value)
		{
			// Unlike Unity, no OnEnable or OnDisable is called on this object or below it; only
			// Awake is called, and only for behaviours that have not woken yet.
			m_Active = value;
			Engine.Awake(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent<Component>(required.m_Type) == null) AddComponent(required.m_Type);
			}
			var component = Engine.Attach(this, type);
			Engine.Awake(this);
			return component;
		}

		public T GetComponent<T>() { return GetComponent<T>(typeof(T)); }

		private T GetComponent<T>(Type type)
		{
			foreach (var c in m_Components) {
				if (type.IsInstanceOfType(c)) return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			foreach (var c in m_Components) {
				if (c is T) found.Add((T)(object)c);
			}
			return found.ToArray();
		}

		/// <summary>
		/// The object itself and those below it, depth first; inactive ones only when asked.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!go.m_Active && !includeInactive) return;
			found.AddRange(go.GetComponents<T>());
			foreach (var child in go.transform.m_Children.ToArray()) Collect(child.gameObject, includeInactive, found);
		}

		/// <summary>
		/// Calls the method of that name, private ones too, on every behaviour of this object.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (var c in m_Components.ToArray()) {
				received |= c is MonoBehaviour && Engine.Call(c, methodName, value);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
