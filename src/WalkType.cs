/*
 * Walk kinds; trailing COUNT equals 7, the number before it.
 */
using UnityEngine;

public enum WalkType
{
	None,
	All,
	Idle,
	Strode,
	Trod,
	Gallop,
	Reverse,
	
	COUNT
}
