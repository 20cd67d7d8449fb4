/*
 * Loop modes for a path: stop, loop, or go to the next.
 */
using UnityEngine;

public enum Ferr2D_LoopMode
{
	Stop,
	Loop,
	Next
}
