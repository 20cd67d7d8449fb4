/*
 * A human racer that reads the keyboard axes, or on mobile the cBikeGlobal button flags, and
 * drives nitro: Space starts it only when fully charged, it drains one unit per second, and
 * otherwise it refills over 17 seconds.
 */
using UnityEngine;

public class cRacerHuman : cRacer {

	public override void update(CarController2D controller)
	{
		if(!m_isActive)
		{
			m_vertAxis = 0.0f;
			m_horAxis = 0.0f;
			
			return;
		}

		float _vert= Input.GetAxis("Vertical");
		float _hor = Input.GetAxis("Horizontal");

		// On mobile, the up/down flags set the horizontal axis and the right/left flags set the
		// vertical one.
		if(cBikeGlobal.m_isMobileVersion)
		{
			_vert= 0.0f;
			_hor = 0.0f;
			if(cBikeGlobal.m_mobileUp)
			{
				_hor = 1.0f;
			}
			else if(cBikeGlobal.m_mobileDown)
			{
				_hor = -1.0f;
			}

			if(cBikeGlobal.m_mobileRight)
			{
				_vert = 1.0f;
			}
			else if(cBikeGlobal.m_mobileLeft)
			{
				_vert = -1.0f;
			}
			
		}

		m_horAxis   = _hor;
		m_vertAxis = _vert; 

		if(Input.GetKey(KeyCode.Space) && m_nitro == 1.0f)
		{
			m_isNitroOn = true;
		}

		if(m_isNitroOn)
		{
			m_nitro -= Time.deltaTime;
			if(m_nitro <= 0.0f)
			{
				m_nitro = 0.0f;
				m_isNitroOn = false;
			}
		}
		else
		{
			m_nitro += Time.deltaTime/17.0f;
			if(m_nitro > 1.0f)m_nitro = 1.0f;
		}

		controller.gameObject.transform.FindChild("FX_Nitro").gameObject.SetActive(m_isNitroOn);
	}

}
