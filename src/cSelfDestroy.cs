/*
 * Counts m_lifeTime down each frame, then destroys its GameObject once it reaches zero.
 */
using UnityEngine;

public class cSelfDestroy : MonoBehaviour
{
	public float m_lifeTime = 1;
	void Update ()
	{
		m_lifeTime -= Time.deltaTime;
		if (m_lifeTime <= 0)
			Destroy (gameObject);
	}
}
