using UnityEngine;

/// <summary>
/// Animation direction.
/// </summary>

namespace AnimationOrTween
{
	/// <summary>
	/// Reverse and Forward are -1 and 1 on either side of Toggle 0.
	/// </summary>
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
