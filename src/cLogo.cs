/*
 * After 3 seconds, sets the current bike to the count of bikes unlocked by the saved progress,
 * clamped to 1–9, then loads Menu.
 */
using UnityEngine;

public class cLogo : MonoBehaviour
{
    float m_time = 0f;

    void Start()
    {

    }


    void Update()
    {
        m_time += Time.deltaTime;

        if (m_time > 3f)
        {
            cBikeGlobal.m_curBikeIndex = cBikeGlobal.numBikesUnlocked(cBikeGlobal.loadProgress());
            if (cBikeGlobal.m_curBikeIndex < 1) cBikeGlobal.m_curBikeIndex = 1;
            else if (cBikeGlobal.m_curBikeIndex > 9) cBikeGlobal.m_curBikeIndex = 9;

            Application.LoadLevel("Menu");
        }

    }
}
