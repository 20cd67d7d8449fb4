/*
 * Serializable pairing of a level number with a prefab.
 */
using UnityEngine;

[System.Serializable]
public class cEyeCandy
{
    public int m_level;
    public GameObject m_prefab;
}
