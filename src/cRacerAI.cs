/*
 * An AI racer that always throttles, levels the bike in the air by its z rotation, and switches
 * MaxSpeed between the bike's min and max speeds to stay within 10 units of m_playerPosX.
 */
using UnityEngine;

public class cRacerAI : cRacer {

	/// <summary>
	/// Starting at 5 makes the first check fire after about 10 seconds; that check only records x,
	/// and each later check, 15 seconds apart, compares against it.
	/// </summary>
	private float m_timeToCheckIsBikeLocked = 5.0f;
	/// <summary>
	/// -1234 marks that no position has been recorded yet.
	/// </summary>
	private float m_preX = -1234.0f;
	
	public override void update(CarController2D controller)
	{
		if(!m_isActive)
		{
			m_vertAxis = 0.0f;
			m_horAxis = 0.0f;

			return;
		}

		m_timeToCheckIsBikeLocked += Time.deltaTime;

		if(m_timeToCheckIsBikeLocked > 15.0f)
		{
			if(m_preX == -1234.0f)
			{
				m_preX = controller.transform.position.x;
			}
			else
			{
				// Moving less than 5 units along x over one interval counts as stuck and requests
				// a reset.
				if(Mathf.Abs(m_preX - controller.transform.position.x)<5.0f)
				{
					m_isNeedReset = true;
					Debug.Log("RESET LOCKED BIKE!");
				}
			}
			m_preX = controller.transform.position.x;
			m_timeToCheckIsBikeLocked = 0.0f;
		}

		m_vertAxis = 1.0f;
		
		if(!controller.m_isGroundedMy)
		{
			// A z angle above 90 gets axis -1, and anything from 0 to 90 gets +1.
			if(controller.transform.eulerAngles.z > 90.0f)
			{
				m_horAxis = -1.0f;
			}
			else
			{
				m_horAxis = 1.0f;
			}
		}
		else
		{	
			m_horAxis = 0.0f;
		}

		if(controller.transform.position.x > m_playerPosX + 10.0f && controller.MaxSpeed != m_bikeParams.m_minSpeed)
		{
			controller.MaxSpeed = m_bikeParams.m_minSpeed;
		}
		if(controller.transform.position.x < m_playerPosX - 10.0f && controller.MaxSpeed != m_bikeParams.m_maxSpeed)
		{
			controller.MaxSpeed = m_bikeParams.m_maxSpeed;
		}
	}

	private float changeToTargetValue(float targetVal, float curVal, float speed)
	{
		if(curVal > targetVal)
		{
			curVal -= Time.deltaTime * speed;
			if(curVal < targetVal)
			{
				curVal = targetVal;
			}
			return curVal;
		}
		
		if(curVal < targetVal)
		{
			curVal += Time.deltaTime;
			if(curVal > targetVal)
			{
				curVal = targetVal;
			}
		}

		return curVal;
	}
}
