/*
 * A UI element that carries a single Texture2D reference.
 */
using UnityEngine;

public class UITexture : UIElement
{
	public Texture2D texture;
}
