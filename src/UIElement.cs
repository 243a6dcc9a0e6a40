using UnityEngine;

/// <summary>
/// A 2D UI element in the 1024x768 reference space; offset is added to position (used for sliding).
/// </summary>
public class UIElement : MonoBehaviour
{
	public Vector2 position;
	public Vector2 offset;
}
