/*
 * Survives scene loads and opens a stats web page when the application quits.
 */
using UnityEngine;

public class cQuitListener : MonoBehaviour
{
	public cQuitListener ()
	{
	}
	
	void Awake ()
	{
		DontDestroyOnLoad (transform.gameObject);
	}

	void OnApplicationQuit ()
	{
		string url = "http://www.portal.example/stats/crazy-monster-trucks.html";
		Application.OpenURL (url);
	}
}
