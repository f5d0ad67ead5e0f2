using UnityEngine;

/// <summary>
/// Pulses its object's scale until cancelled.
/// </summary>
public class ButtonAutoEffect : MonoBehaviour {
	private const float PULSE_SCALE = .1f;
	private const float PULSE_TIME = .8f;

	private bool m_Pulsing;
	private float m_StartTime;
	private Vector3 m_Scale;

	public void SetAutoScaleAnim(bool auto) {
		if (auto == m_Pulsing) {
			return;
		}
		if (auto) {
			m_Scale = transform.localScale;
			m_StartTime = Time.time;
		}
		else {
			transform.localScale = m_Scale;
		}
		m_Pulsing = auto;
	}

	/// <summary>
	/// Stops the pulse and restores the scale it started from.
	/// </summary>
	public void CancelAutoAnim() {
		SetAutoScaleAnim(false);
	}

	void Update() {
		if (m_Pulsing) {
			float wave = Mathf.Abs(Mathf.Sin((Time.time - m_StartTime) * Mathf.PI / PULSE_TIME));
			transform.localScale = m_Scale * (1f + PULSE_SCALE * wave);
		}
	}
}
