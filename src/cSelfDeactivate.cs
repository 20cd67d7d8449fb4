/*
 * Counts m_time down each frame, then deactivates its GameObject once it reaches zero.
 */
using UnityEngine;

public class cSelfDeactivate : MonoBehaviour
{
	public float m_time = 1;
	void Update ()
	{
		m_time -= Time.deltaTime;
		if (m_time <= 0)
			gameObject.SetActive( false);
	}
}
