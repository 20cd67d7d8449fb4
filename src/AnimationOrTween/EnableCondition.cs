using UnityEngine;

/// <summary>
/// Animation enable condition.
/// </summary>

namespace AnimationOrTween
{
	public enum EnableCondition
	{
		/// <summary>
		/// Explicit values keep the stored numbers fixed if members are reordered.
		/// </summary>
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
