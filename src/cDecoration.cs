/*
 * Describes decoration items with a selection weight and random rotation and scale ranges.
 * cDecorationsPack turns the item weights into probabilities in init, then samples one item on
 * each getRandomDecoration call.
 */
using UnityEngine;


[System.Serializable]
public class cDecoration
{
    public GameObject m_prefab;
    public float m_angMin;
    public float m_angMax;

    public float m_weight = 1f;

    public float m_scaleMin = 1f;
    public float m_scaleMax = 1f;
    
    /// <summary>
    /// When the range is empty this returns m_angMin unchanged; otherwise it returns a random value
    /// between the bounds. getRandomScale follows the same pattern.
    /// </summary>
    public float getRandomAngle()
    {
        float v = m_angMin;
        if (m_angMin != m_angMax)
        { 
            v = Random.Range(m_angMin, m_angMax);
        }

        return v;
    }

    public float getRandomScale()
    {
        float f = m_scaleMin;
        if (m_scaleMin != m_scaleMax)
        {
            f = Random.Range(m_scaleMin, m_scaleMax);
        }

        return f;
    }

}




[System.Serializable]
public class cDecorationsPack
{
    public cDecoration[] m_decor;
    private float[] m_decorProbs;

    public float m_decorMin = 0.7f;
    public float m_decorMax = 1.0f;

    public int m_zOrder = 5;
    
    public Vector3 m_PosDelta = Vector3.zero;

    /// <summary>
    /// Must run before getRandomDecoration, because it fills m_decorProbs. Weights are normalized
    /// to sum to 1, so weights 1, 1 and 2 give 0.25, 0.25 and 0.5.
    /// </summary>
    public void init()
    {
        m_decorProbs = new float[m_decor.Length];

        float totalWeight = 0;
        foreach (var dec in m_decor)
            totalWeight += dec.m_weight;

        for (int i = 0; i < m_decorProbs.Length; i++)
        {
            m_decorProbs[i] = m_decor[i].m_weight / totalWeight;
        }

    }

    public cDecoration getRandomDecoration()
    {
        //get random value, based on probs
        float val = Random.Range(0f, 1f);

        float sumProb = 0f;
        float nextSum = 0f;
        cDecoration dec = m_decor[0];
        // Walks cumulative intervals: with probabilities 0.25, 0.25 and 0.5, a roll of 0.6 falls
        // in [0.5, 1) and picks the third item. A roll that matches no interval keeps the first
        // item.
        for (int i = 0; i < m_decorProbs.Length; i++)
        {
            nextSum = sumProb + m_decorProbs[i];
            if (val >= sumProb && val < nextSum)
            {
                dec = m_decor[i];
                break;
            }

            sumProb += m_decorProbs[i];
        }

        return dec;
    }
}
