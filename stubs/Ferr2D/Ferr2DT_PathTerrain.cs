// Stand-in for the Ferr2D asset package's path terrain: it keeps the path's points and builds the
// terrain's EdgeCollider2D through them, in straight segments. No mesh is made.
using System.Collections.Generic;
using UnityEngine;

public class Ferr2DT_PathTerrain : MonoBehaviour, Ferr2D_IPath
{
	public bool smoothPath;
	public Color vertexColor = Color.white;
	List<Vector2> m_points = new List<Vector2>();

	public void ClearPoints()
	{
		m_points.Clear();
	}

	/// <summary>An index of -1 adds the point at the end of the path.</summary>
	public void AddPoint(Vector2 aPt, int aAtIndex)
	{
		if (aAtIndex < 0)
			m_points.Add(aPt);
		else
			m_points.Insert(aAtIndex, aPt);
	}

	public void RecreatePath(bool aFullRebuild)
	{
	}

	public void RecreateCollider()
	{
		EdgeCollider2D edge = GetComponent<EdgeCollider2D>();
		if (edge == null)
			edge = gameObject.AddComponent<EdgeCollider2D>();
		edge.points = m_points.ToArray();
	}
}
