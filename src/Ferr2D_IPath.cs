/*
 * Contract for a path that can rebuild itself, fully or not, on request.
 */
using UnityEngine;

public interface Ferr2D_IPath 
{

	
	void RecreatePath ( bool aFullRebuild );
}
