/*
 * Reveals this object's direct children one by one in random order, fading each in and setting it
 * drifting randomly without end. Init must run first to gather the children and hide them at alpha
 * 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AYUI;


/// <summary>
/// Bubble effect.
/// 各个mask icon依次及隐
/// </summary>
public class BubbleEffect : ISimpleEffect {
	private int count;

	private List<GameObject> bubbles;

	public override void Init () 
	{
		bubbles = new List<GameObject> ();
		count = transform.childCount;
		for(int i = 0; i < count; i++) {
			var child = transform.GetChild (i).gameObject;
			bubbles.Add (child);
			var cg = child.AddComponent<CanvasGroup>();
			cg.alpha = 0;
		}
	}

	private void DoEffect(float dur = .3f, float perTime = .2f) 
	{
		if(gameObject.activeSelf) 
			StartCoroutine(Effect(dur, perTime));
	}

	private IEnumerator Effect(float dur, float perTime) 
	{
		var interval = dur / count;
		while (bubbles.Count > 0) {
			var go = bubbles [Random.Range (0, bubbles.Count)];
			LoopRandomMove (go);
			AY_Tween.UGUIFadeTo (go, AY_Tween.Hash ("alpha", 1, "time", perTime));
			// Picked bubbles leave the list, so one pass empties it and a second StartEffect
			// reveals nothing until Init runs again.
			bubbles.Remove (go);
			
			yield return new WaitForSeconds (interval);
		}
	}

	private void LoopRandomMove(GameObject go)
	{
		// Each 2 s move shifts up to 270 units per axis and names this method as its oncomplete,
		// with the same object, so the drift repeats.
		AY_Tween.MoveTo (go, AY_Tween.Hash("x", go.transform.localPosition.x + Random.Range(-270f, 270f), 
			"y", go.transform.localPosition.y + Random.Range(-270f, 270f), 
			"isLocal", true, "time", 2f, "easetype", AY_Tween.EaseType.linear, 
			"oncompletetarget", gameObject,
			"oncomplete", "LoopRandomMove", "oncompleteparams", go));
	}

	public override void StartEffect ()
	{
		DoEffect (.3f, 0.2f);
	}

	public override void StopEffect ()
	{
		count = transform.childCount;
		for(int i = 0; i < count; i++) {
			var child = transform.GetChild (i).gameObject;
			AY_Tween.UGUIFadeTo (child, AY_Tween.Hash ("alpha", 0, "time", .1f));
		}
	}
}
