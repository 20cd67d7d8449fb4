using UnityEngine;

/// <summary>
/// Disable condition.
/// </summary>

namespace AnimationOrTween
{
	/// <summary>
	/// Mirrors Direction's values: -1 means after reverse, 1 after forward, and 0 never.
	/// </summary>
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
