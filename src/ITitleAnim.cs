/*
 * Base component whose Play and AnimWithSize do nothing until overridden.
 */
using UnityEngine;

public class ITitleAnim : MonoBehaviour {
	public virtual void Play(string animName)
	{
	}

	public virtual void AnimWithSize()
	{
	}
}
