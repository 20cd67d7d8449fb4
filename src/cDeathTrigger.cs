/*
 * Flags m_racer for reset once contact with any 2D trigger lasts longer than the wait time: 0.5
 * seconds for a human racer, 2 for AI. Entering or leaving a trigger restarts the timer, and the
 * flag is never cleared here.
 */
using UnityEngine;

public class cDeathTrigger : MonoBehaviour {

	public cRacer m_racer;
	private float m_time;
	private bool m_isTriggerOn;
	private float m_waitTime = 0.5f;

	// Use this for initialization
	void Start () {
		m_time = 0.0f;
		m_isTriggerOn = false;
		if(!m_racer.m_isHumanControl)m_waitTime = 2.0f;
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		m_isTriggerOn = true;
		m_time = 0.0f;
	}

	void OnTriggerExit2D(Collider2D other)
	{
		m_isTriggerOn = false;
		m_time = 0.0f;
	}

	// Update is called once per frame
	void Update () {
	
		if(m_isTriggerOn)
		{
			m_time += Time.deltaTime;
			if(m_time > m_waitTime)
			{
				m_racer.m_isNeedReset = true;
			}
		}
	}
}
