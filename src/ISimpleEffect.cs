/*
 * Abstract base for effects that are initialized, started and stopped.
 */
using UnityEngine;


public abstract class ISimpleEffect : MonoBehaviour {

	public abstract void Init ();
	public abstract void StartEffect ();
	public abstract void StopEffect ();
}
