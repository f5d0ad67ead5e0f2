// Stand-in for Unity: the player loop, coroutines, destruction and Instantiate's copy.
// Written from what the game's code expects of the engine; not Unity's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal float m_WakeTime;
		internal int m_Frame;
	}

	/// <summary>
	/// The host's entry: Frame runs one frame of the player.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		private static readonly List<Coroutine> s_Routines = new List<Coroutine>();
		private static readonly List<Object> s_ToDestroy = new List<Object>();
		private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		private const BindingFlags k_Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		private static readonly object k_Skip = new object();

		/// <summary>
		/// Advances time, calls Start once then Update on the active behaviours, resumes coroutines
		/// and ends the frame's destructions. The keys given are down for this frame.
		/// </summary>
		public static void Frame(float deltaTime, params KeyCode[] keysDown)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Input.s_Down.UnionWith(keysDown);
			try {
				var behaviours = new List<MonoBehaviour>();
				foreach (var go in s_Objects.ToArray()) {
					if (go.activeInHierarchy) behaviours.AddRange(go.GetComponents<MonoBehaviour>());
				}
				foreach (var b in behaviours) {
					if (!b.m_Started && b.isActiveAndEnabled) {
						b.m_Started = true;
						Call(b, "Start", null);
					}
				}
				foreach (var b in behaviours) {
					if (b && b.m_Started && b.isActiveAndEnabled) Call(b, "Update", null);
				}
				foreach (var routine in s_Routines.ToArray()) Resume(routine);
			}
			finally {
				Input.s_Down.Clear();
				foreach (var obj in s_ToDestroy.ToArray()) DestroyNow(obj);
				s_ToDestroy.Clear();
			}
		}

		internal static Component Attach(GameObject go, Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			component.m_GameObject = go;
			go.m_Components.Add(component);
			return component;
		}

		/// <summary>
		/// Calls Awake once on each behaviour below go, when go is active in the hierarchy.
		/// </summary>
		internal static void Awake(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (var b in go.GetComponentsInChildren<MonoBehaviour>()) {
				if (b.m_Awoken) continue;
				b.m_Awoken = true;
				Call(b, "Awake", null);
			}
		}

		/// <summary>
		/// Calls the method of that name declared on the component's class or a base, private ones
		/// too, with the value when it takes one. False when there is none.
		/// </summary>
		internal static bool Call(Component c, string name, object value)
		{
			var type = c.GetType();
			var key = type.FullName + ":" + name;
			MethodInfo method;
			if (!s_Methods.TryGetValue(key, out method)) {
				for (var t = type; method == null && t != null; t = t.BaseType) {
					foreach (var m in t.GetMethods(k_Members)) {
						if (m.Name == name && m.GetParameters().Length <= 1) method = m;
					}
				}
				s_Methods[key] = method;
			}
			if (method == null) return false;
			var args = method.GetParameters().Length == 0 ? null : new[] { value };
			method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine { m_Owner = owner, m_Routine = routine, m_Frame = -1 };
			s_Routines.Add(coroutine);
			Resume(coroutine);
			return coroutine;
		}

		/// <summary>
		/// Runs a coroutine to its next yield, at most once a frame; it ends with its owner.
		/// </summary>
		private static void Resume(Coroutine c)
		{
			if (!c.m_Owner || !c.m_Owner.gameObject.activeInHierarchy) {
				s_Routines.Remove(c);
				return;
			}
			if (c.m_Frame == Time.frameCount || Time.time < c.m_WakeTime) return;
			c.m_Frame = Time.frameCount;
			if (!c.m_Routine.MoveNext()) {
				s_Routines.Remove(c);
				return;
			}
			var wait = c.m_Routine.Current as WaitForSeconds;
			c.m_WakeTime = wait == null ? 0f : Time.time + wait.m_Seconds;
		}

		internal static void DestroyLater(Object obj)
		{
			if (obj) s_ToDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			var go = obj as GameObject;
			if (go == null) {
				var c = (Component)obj;
				c.m_Destroyed = true;
				c.gameObject.m_Components.Remove(c);
				return;
			}
			var parent = go.transform.parent;
			if (parent != null) parent.m_Children.Remove(go.transform);
			MarkDestroyed(go);
		}

		private static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			s_Objects.Remove(go);
			foreach (var c in go.m_Components) c.m_Destroyed = true;
			foreach (var child in go.transform.m_Children) MarkDestroyed(child.gameObject);
		}

		/// <summary>
		/// Copies the tree of the original: components of the same types, their public and
		/// [SerializeField] fields, and references into the tree pointing at the copies.
		/// </summary>
		internal static T Copy<T>(T original) where T : Object
		{
			var source = original as GameObject;
			if (source == null) source = ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(source, null, map);
			foreach (var pair in map) {
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			}
			copy.name = source.name + "(Clone)";
			copy.m_Active = source.m_Active;
			Awake(copy);
			return (T)map[original];
		}

		private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.m_Active = false;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (var c in source.m_Components) {
				if (!(c is Transform)) map[c] = Attach(copy, c.GetType());
			}
			copy.transform.SetParent(parent);
			foreach (var child in source.transform.m_Children) CopyTree(child.gameObject, copy.transform, map);
			if (parent != null) copy.m_Active = source.m_Active;
			return copy;
		}

		private static void CopyFields(object source, object copy, Dictionary<Object, Object> map)
		{
			for (var t = source.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (var f in t.GetFields(k_Members)) {
					if (f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					var value = CopyValue(f.GetValue(source), map);
					if (value != k_Skip) f.SetValue(copy, value);
				}
			}
		}

		/// <summary>
		/// What the player keeps of a field's value in a copy; k_Skip for what it does not keep,
		/// which leaves the copy's own initial value.
		/// </summary>
		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null || value is string || value.GetType().IsValueType) return value;
			var obj = value as Object;
			if (!ReferenceEquals(obj, null)) {
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			var evt = value as Events.UnityEventBase;
			if (evt != null) return evt.CopyFor(map);
			var type = value.GetType();
			var array = value as Array;
			if (array != null) {
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				var list = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value) list.Add(CopyValue(item, map));
				return list;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System.")) {
				var copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return k_Skip;
		}
	}
}
