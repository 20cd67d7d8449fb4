/*
 * Holds a bike's speed limits and acceleration; clone returns a separate copy of the three values.
 */
using UnityEngine;

public class cBikeParams {
	public float m_maxSpeed;
	public float m_minSpeed;
	public float m_acc;

	public cBikeParams clone()
	{
		return new cBikeParams{
			m_maxSpeed = m_maxSpeed,
			m_minSpeed = m_minSpeed,
			m_acc = m_acc
		};
	}
}
