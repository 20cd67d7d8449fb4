/*
 * Survives scene loads and saves a numbered screenshot whenever H is pressed.
 */
using UnityEngine;

public class cScreenshoter : MonoBehaviour
{
	public	cScreenshoter()
	{
	}

	void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
	}

	int		m_index;
	void Update()
	{
		if( Input.GetKeyDown(KeyCode.H))
		{
			string name="scr";
			// This pads indices below 10 to two digits, so 7 gives scr07.png.
			if( m_index<10)name+="0";
			name+=m_index+".png";
			++m_index;
			Application.CaptureScreenshot(Application.persistentDataPath+"/"+name);
		}
	} 
}
