// Stand-in for Unity: UnityEngine.Events, the listener lists the game's code wires.
// Written from its callers; not Unity's source.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		private readonly List<Delegate> m_Calls = new List<Delegate>();

		protected void Add(Delegate call) { m_Calls.Add(call); }
		protected void Remove(Delegate call) { m_Calls.Remove(call); }

		/// <summary>
		/// A copy of the list, so a listener may add or remove listeners while it is invoked.
		/// </summary>
		protected Delegate[] Calls { get { return m_Calls.ToArray(); } }

		/// <summary>
		/// The copy Instantiate gives a copied object: a fresh event that keeps only the listeners
		/// on objects inside the copied tree, pointed at their copies.
		/// </summary>
		internal UnityEventBase CopyFor(Dictionary<Object, Object> map)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (var call in m_Calls) {
				var target = call.Target as Object;
				Object mapped;
				if (!ReferenceEquals(target, null) && map.TryGetValue(target, out mapped)) {
					copy.m_Calls.Add(Delegate.CreateDelegate(call.GetType(), mapped, call.Method));
				}
			}
			return copy;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { foreach (UnityAction call in Calls) call(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in Calls) call(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> call in Calls) call(arg0, arg1); }
	}
}
