/*
 * Drives dust particles for the back and front wheels of the human-controlled bike. Start moves
 * every assigned particle system onto the configured sorting layer and silences it. Each frame, a
 * wheel group emits at rate 10 only while W or Up is held, the body's speed lies within that
 * wheel's range, and that wheel is grounded; otherwise its rate is 0.
 */
using UnityEngine;

public class cBikeDustCtrl : MonoBehaviour {

	public string m_particleLayerName;
	public ParticleSystem[] m_psBackWheel;
	public float m_minSpeedBW;
	public float m_maxSpeedBW;
	public ParticleSystem[] m_psFrontWheel;
	public float m_minSpeedFW;
	public float m_maxSpeedFW;
	CarController2D m_carController;

	// Use this for initialization
	void Start () {
		m_carController = GetComponent<CarController2D>();
		for(int i = 0; i < m_psBackWheel.Length; i ++)
		{
			// Null slots in either array are skipped here and in Update.
			if(m_psBackWheel[i])
			{
				m_psBackWheel[i].renderer.sortingLayerName = m_particleLayerName;
				m_psBackWheel[i].emissionRate = 0.0f;
			}
		}

		for(int i = 0; i < m_psFrontWheel.Length; i ++)
		{
			if(m_psFrontWheel[i])
			{
				m_psFrontWheel[i].renderer.sortingLayerName = m_particleLayerName;
				m_psFrontWheel[i].emissionRate = 0.0f;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {

		// AI bikes keep the zero emission rates set in Start.
		if(!m_carController.m_racer.m_isHumanControl)
			return;

		float _speed = rigidbody2D.velocity.magnitude;

		// Speed is the 2D rigidbody's velocity magnitude, and the range check includes both ends.
		if(isUpButton() && _speed >= m_minSpeedBW && _speed <= m_maxSpeedBW && m_carController.BackWheel.IsGrounded)
			for(int i = 0; i < m_psBackWheel.Length; i ++)
			{
				if(m_psBackWheel[i])
				{
					m_psBackWheel[i].emissionRate = 10.0f;
				}
			}
		else
			for(int i = 0; i < m_psBackWheel.Length; i ++)
			{
				if(m_psBackWheel[i])
				{
					m_psBackWheel[i].emissionRate = 0.0f;
				}
			}

		if(isUpButton() && _speed >= m_minSpeedFW && _speed <= m_maxSpeedFW && m_carController.FrontWheel.IsGrounded)
				for(int i = 0; i < m_psFrontWheel.Length; i ++)
				{
				if(m_psFrontWheel[i])
				{
					m_psFrontWheel[i].emissionRate = 10.0f;
				}
				}
			else
				for(int i = 0; i < m_psFrontWheel.Length; i ++)
				{
				if(m_psFrontWheel[i])
				{
						m_psFrontWheel[i].emissionRate = 0.0f;
				}
				}

	}

	bool isUpButton()
	{
		if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow 	)){
			return true;
		}
		return false;
	}
}
