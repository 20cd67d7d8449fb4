/*
 * Racer state shared by the bike components: subclasses fill the axes in update and other
 * components read them through the getters, along with reset, nitro and bike parameter fields.
 */
using UnityEngine;

public class cRacer {

	public bool m_isActive = false;
	public bool m_isHumanControl = false;
	public int m_spriteIndex;
	public string m_name;
	protected float m_horAxis;
	protected float m_vertAxis;
	public bool m_isNeedReset = false;
	public cBikeParams m_bikeParams;

	// nitro	
	public float m_nitro;
	public bool m_isNitroOn;
	public float m_nitroForce = 35000.0f;

	public float m_playerPosX;

	public virtual void update(CarController2D controller)
	{}

	public float getHorAxis()
	{return m_horAxis;}

	public float getVertAxis()
	{return m_vertAxis;}
}
