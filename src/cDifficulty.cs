/*
 * Serializable generation settings: level length, racer spacing, an angle, obstacle spacing and
 * segment counts, and physics object spacing.
 */
using UnityEngine;


[System.Serializable]
public class cDifficulty
{
    public bool overridePhysicsObjects = false;

    public float levelLength = 1000;
    
    public float minDist = 10f;
    public float maxDist = 30f;

    public float ang = 30f;

    public float obstMinDist = 50f;
    public float obstMaxDist = 100f;

    public int minObstSegments = 1;
    public int maxObstSegments = 5;

    public float physicsMinDist = 50f;
    public float physicsMaxDist = 100f;
}
