using UnityEngine;

public class cGameMusic : MonoBehaviour
{
	public AudioClip[] m_clips;
	public AudioSource m_source;

	void Start ()
	{
		// Needs at least three clips, which repeat every three levels. For example, level 4 plays
		// clip 1.
		m_source.clip = m_clips [cBikeGlobal.m_currentLevel%3];
		m_source.Play();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
