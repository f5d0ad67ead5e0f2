using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Tweens an object's position, scale or CanvasGroup alpha over frames. Keys (any letter case):
/// x, y, z, alpha, time, easetype, islocal, oncomplete, oncompletetarget, oncompleteparams.
/// An axis not given keeps its value.
/// </summary>
public class AY_Tween : MonoBehaviour {
	public enum EaseType {
		linear,
		easeOutSine,
		easeOutBack
	}

	private Action<float> m_Apply;
	private Hashtable m_Args;
	private float m_Duration;
	private float m_Elapsed;
	private EaseType m_Ease;

	/// <summary>
	/// Key and value pairs to a Hashtable.
	/// </summary>
	public static Hashtable Hash(params object[] args) {
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Move(target, args, false);
	}

	/// <summary>
	/// Starts at the given values and ends where the object is.
	/// </summary>
	public static void MoveFrom(GameObject target, Hashtable args) {
		Move(target, args, true);
	}

	public static void ScaleTo(GameObject target, Hashtable args) {
		args = LowerKeys(args);
		var t = target.transform;
		Vector3 from = t.localScale, to = Axes(args, from);
		Run(target, args, f => t.localScale = from + (to - from) * f);
	}

	/// <summary>
	/// Fades the object's CanvasGroup to alpha.
	/// </summary>
	public static void UGUIFadeTo(GameObject target, Hashtable args) {
		args = LowerKeys(args);
		var group = target.GetComponent<CanvasGroup>();
		if (group == null) {
			group = target.AddComponent<CanvasGroup>();
		}
		float from = group.alpha, to = Convert.ToSingle(args["alpha"]);
		Run(target, args, f => group.alpha = from + (to - from) * f);
	}

	private static void Move(GameObject target, Hashtable args, bool reverse) {
		args = LowerKeys(args);
		var t = target.transform;
		bool local = args.ContainsKey("islocal") && (bool)args["islocal"];
		Vector3 current = local ? t.localPosition : t.position, given = Axes(args, current);
		Vector3 from = reverse ? given : current, to = reverse ? current : given;
		Run(target, args, f => {
			if (local) t.localPosition = from + (to - from) * f;
			else t.position = from + (to - from) * f;
		});
	}

	private static Hashtable LowerKeys(Hashtable args) {
		var lower = new Hashtable();
		foreach (DictionaryEntry entry in args) {
			lower[entry.Key.ToString().ToLower()] = entry.Value;
		}
		return lower;
	}

	private static Vector3 Axes(Hashtable args, Vector3 current) {
		return new Vector3(Axis(args, "x", current.x), Axis(args, "y", current.y), Axis(args, "z", current.z));
	}

	private static float Axis(Hashtable args, string key, float current) {
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : current;
	}

	/// <summary>
	/// Puts the object at the start value at once; Update takes it on from the next frame.
	/// </summary>
	private static void Run(GameObject target, Hashtable args, Action<float> apply) {
		apply(0f);
		var tween = target.AddComponent<AY_Tween>();
		tween.m_Apply = apply;
		tween.m_Args = args;
		tween.m_Duration = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.m_Ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
	}

	/// <summary>
	/// On the last frame the end value is set, the tween removed and oncomplete sent to
	/// oncompletetarget (else this object) with oncompleteparams.
	/// </summary>
	void Update() {
		m_Elapsed += Time.deltaTime;
		float t = m_Duration > 0f ? Mathf.Clamp(m_Elapsed / m_Duration, 0f, 1f) : 1f;
		m_Apply(Ease(t));
		if (t < 1f) {
			return;
		}
		Destroy(this);
		if (m_Args.ContainsKey("oncomplete")) {
			var target = m_Args["oncompletetarget"] as GameObject;
			(target != null ? target : gameObject).SendMessage((string)m_Args["oncomplete"], m_Args["oncompleteparams"]);
		}
	}

	private float Ease(float t) {
		switch (m_Ease) {
			case EaseType.easeOutSine:
				return Mathf.Sin(t * Mathf.PI / 2f);
			case EaseType.easeOutBack:
				const float s = 1.70158f;
				t -= 1f;
				return t * t * ((s + 1f) * t + s) + 1f;
			default:
				return t;
		}
	}
}
