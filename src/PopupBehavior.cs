/*
 * Three ways to handle opening a popup that is already present.
 */
using UnityEngine;

public enum PopupBehavior
{
	SkipIfAlreadyPresent,
	ReopenIfAlreadyPresent,
	CloseIfAlreadyPresent
}
