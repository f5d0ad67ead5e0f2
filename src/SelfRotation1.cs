/*
 * Spins the object about its local z axis at Speed degrees per second.
 */
using UnityEngine;

/// <summary>
/// 物件旋转1
/// </summary>
public class SelfRotation1 : MonoBehaviour {

	public int Speed;

	void Update () {
		transform.Rotate(Vector3.forward, Speed * Time.deltaTime);
	}

}
