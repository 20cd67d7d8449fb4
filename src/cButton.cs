/*
 * On click, sends m_value to the named method on m_target, with no error if nothing receives it.
 */
using UnityEngine;

public class cButton : MonoBehaviour {
	public GameObject m_target;
	public string m_functionName = "onButtonClick";
	public string m_value = string.Empty;
	
	void OnClick()
	{
		m_target.SendMessage( m_functionName, m_value, SendMessageOptions.DontRequireReceiver );
	}
}
