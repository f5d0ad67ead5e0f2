/*
 * Turns the object by angle degrees about its local z axis each time more than Interval seconds
 * have passed.
 */
using UnityEngine;

/// <summary>
/// 物件旋转2
/// </summary>
public class SelfRotation2 : MonoBehaviour {

	private float mTime ; 
	public float angle;
	public float Interval; // 每Interval秒执行一次

	void Update () {
		if( Time.time-mTime> Interval ){
			mTime = Time.time;
			transform.Rotate(Vector3.forward, angle);
		}
	}
}
