/*
 * Blends engine volume and pitch toward gas or idle targets on each call and plays one random gas
 * clip per throttle press; the caller decides when to call playEngineSound and when to pass stop.
 */
using UnityEngine;

public class cBikeEngineSoundCtrl : MonoBehaviour {

	public AudioClip[] m_gasSounds;
	public AudioSource m_gasSource;
	public AudioSource m_engineSource;
	public float m_egineVolume= 1.0f;
	public float m_idleVolume = 0.5f;
	public float m_enginePitch = 1.5f;
	public float m_pitchUp = 10.0f;
	public float m_pitchDown = 10.0f;
	public bool m_isGas = true;

	public void playEngineSound(bool stop)
	{
		// Stop ignores input and eases toward idle volume and pitch 1.
		if(stop){
			m_engineSource.volume = Mathf.Lerp(m_engineSource.volume, m_idleVolume, Time.deltaTime * m_pitchDown);  
			m_engineSource.pitch = Mathf.Lerp(m_engineSource.pitch, 1.0f, Time.deltaTime * m_pitchDown);

			return;
		}

		if(Input.GetAxis("Vertical") > 0.0f)
		{
			// m_isGas is set again only once the vertical axis drops to zero or below, so holding
			// the throttle plays a single clip.
			if(m_isGas)
			{
				m_isGas = false;
				int _rnd = Random.Range(0, m_gasSounds.Length);
				m_gasSource.clip = m_gasSounds[_rnd];
				m_gasSource.Play();
			}

			// Each frame closes a fraction of the gap; at 60 fps with rate 10 that is about one
			// sixth.
			m_engineSource.volume = Mathf.Lerp(m_engineSource.volume, m_egineVolume, Time.deltaTime * m_pitchUp);				
			m_engineSource.pitch = Mathf.Lerp(m_engineSource.pitch, m_enginePitch, Time.deltaTime * m_pitchUp);
					
		}

		if(Input.GetAxis("Vertical") <= 0.0f)
		{
			m_isGas = true;
			m_engineSource.volume = Mathf.Lerp(m_engineSource.volume, m_idleVolume, Time.deltaTime * m_pitchDown);
			m_engineSource.pitch = Mathf.Lerp(m_engineSource.pitch, 1.0f, Time.deltaTime * m_pitchDown);
		}
	}
}
