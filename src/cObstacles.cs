/*
 * Inspector data for an obstacle prefab; a nonzero length overrides its collider width during
 * generation.
 */
using UnityEngine;

[System.Serializable]
public class cObstacles
{
    public GameObject prefab;
    public float difficulty;
    public Vector3 scale;
    public float length;
    public string name = "#";
}

[System.Serializable]
public class cObstaclesPack
{
    public cObstacles[] m_obstacles;
}
