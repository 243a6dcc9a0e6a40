/*
 * Supplies a two-dimensional input change as a Vector2 through GetDelta.
 */
using UnityEngine;

public interface IInputAxis  {

	Vector2 GetDelta();
	
}
