using UnityEngine;

/// <summary>
/// A screen-covering rect of color (alpha 0 invisible, 1 covers the screen), used for fades.
/// </summary>
public class FullscreenRect : MonoBehaviour
{
	public Color color;
	public bool useOnGUI;
}
