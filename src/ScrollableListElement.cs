/*
 * Base of ScrollableList rows; ScrollableList passes each element's position to SetOffset, which
 * does nothing here.
 */
using UnityEngine;

public class ScrollableListElement : MonoBehaviour
{
	public virtual void Populate()
	{
	}

	public virtual void SetOffset(Vector2 _offset)
	{
	}
}
