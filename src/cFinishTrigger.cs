/*
 * Receives 2D trigger-enter callbacks and keeps an active flag that starts as true.
 */
using UnityEngine;

public class cFinishTrigger : MonoBehaviour
{
	private bool	m_isActive	= true;

	void OnTriggerEnter2D (Collider2D other)
	{

	
	}
}
