using UnityEngine;

public class cMobileUp : MonoBehaviour {

    public float input = 0.0f;
    bool pressing = false;

    public float sensitivity = 3.0f;

    // Use this for initialization
    void Start()
    {

    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            pressing = true;
        }
        else
        {
            pressing = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

        cBikeGlobal.m_mobileUp = pressing;
    }
}
