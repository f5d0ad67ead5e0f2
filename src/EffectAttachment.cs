/*
 * Runs inspector-listed simple effects and particle systems along a view's lifecycle: OnViewInit
 * initializes the effects and hides the particles, OnViewEnterEnd starts everything, and
 * OnViewExitBegin stops and hides it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AYUI.UIFrame;

public class EffectAttachment : MonoBehaviour, IAY_ViewAttachment {
	[SerializeField]
	private ISimpleEffect[] m_OnEnterEffects = new ISimpleEffect[0];

	[SerializeField]
	private ParticleSystem[] m_OnEnterParticles = new ParticleSystem[0];

	void Start () {
	}
		
	void OnViewInit()
	{
		foreach(var p in m_OnEnterEffects) {
			p.Init();
		}
		foreach(var p in m_OnEnterParticles) {
			// Rewinds before hiding so the next play starts from the beginning.
			p.time = 0;
			p.Stop ();
			p.gameObject.SetActive (false);
		}
	}

	IEnumerator StopParticleOnComplete(ParticleSystem particle)
	{
		// Hides each particle shortly after one play cycle: its duration plus 0.05 s.
		yield return new WaitForSeconds(particle.duration + .05f);
		particle.Stop ();
		particle.gameObject.SetActive (false);
	}

	void OnViewEnterEnd()
	{
		foreach(var p in m_OnEnterEffects) {
			p.StartEffect();
		}
		foreach(var p in m_OnEnterParticles) {
			p.gameObject.SetActive (true);
			p.time = 0;
			p.Play ();
			StartCoroutine (StopParticleOnComplete (p));
		}
	}
		
	void OnViewExitBegin()
	{
		foreach(var p in m_OnEnterEffects) {
			p.StopEffect ();
		}
		foreach(var p in m_OnEnterParticles) {
			p.Stop ();
			p.gameObject.SetActive (false);
		}
	}
}
