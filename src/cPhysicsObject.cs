/*
 * Weighted random choice of physics-object prefabs; init must run before getRandomObject.
 */
using UnityEngine;

[System.Serializable]
public class cPhysicObject
{
    public GameObject m_prefab;
    public float m_weight = 1;
}

[System.Serializable]
public class cPhysicObjectPack
{
    public cPhysicObject[] m_objs;
    float[] m_probs;

    public float m_minDist = 2;
    public float m_maxDist = 5;

    //Create probability array by obejcts with sum is 1;
    //All weigths is normanized to 1.
    //Get random object with probability;

    public void init()
    {
        // Weights become probabilities summing to 1: weights 1 and 3 give 0.25 and 0.75.
        m_probs = new float[m_objs.Length];
        
        float sum = 0.0f;
        foreach(cPhysicObject obj in m_objs)
        {
            sum += obj.m_weight;
        }       

        for(int i = 0; i < m_probs.Length; i++)
        {
            m_probs[i] = (m_objs[i].m_weight / sum);
        }
    }

    /// <summary>
    /// Walks the cumulative ranges until the random value falls inside one; 0.5 lands in [0.25, 1)
    /// and picks the second object. If no range matches, as when the inclusive upper bound 1.0 is
    /// drawn, the first object is returned.
    /// </summary>
    public cPhysicObject getRandomObject()
    {
        float koef = Random.Range(0.0f, 1.0f);
        float from = 0.0f;
        float to = 0.0f;

        cPhysicObject obj = m_objs[0];

        for (int i = 0; i < m_probs.Length; i++)
        {
            to = from + m_probs[i];

            if(koef >= from && koef < to)
            {
                obj = m_objs[i];
                break;
            }

            from += m_probs[i];
        }

        return obj;
    }
}
