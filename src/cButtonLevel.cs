/*
 * On click, sends the parent object's name as the value to m_target's named method, with no error
 * if nothing receives it.
 */
using UnityEngine;

public class cButtonLevel : MonoBehaviour {
	public GameObject m_target;
	public string m_functionName = "onStartLevel";
	public string m_value = string.Empty;
	
	void OnClick()
	{
		m_value = transform.parent.name;
		m_target.SendMessage( m_functionName, m_value, SendMessageOptions.DontRequireReceiver );
	}
}
