/*
 * FramesDo yields once per frame, the given number of times, then runs the action. WaitForFramesDo
 * hosts it on one runner object, created on first use and then reused.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs actions a number of frames later.
/// </summary>
public class GameUtils : MonoBehaviour {
	private static GameUtils s_Runner;

	public static void WaitForFramesDo(int frames, System.Action action) {
		if (s_Runner == null) {
			s_Runner = new GameObject("GameUtils").AddComponent<GameUtils>();
		}
		s_Runner.StartCoroutine(FramesDo(frames, action));
	}

	public static IEnumerator FramesDo(int frames, System.Action action) {
		for (int i = 0; i < frames; i++) {
			yield return null;
		}
		action();
	}
}
