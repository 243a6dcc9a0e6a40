using UnityEngine;

/// <summary>
/// The UI is laid out for a 1024x768 reference screen.
/// </summary>
public static class UIScaleManager
{
	public static Rect ReverseApplyScaleInfo(Rect _rect)
	{
		float sx = 1024f / Screen.width;
		float sy = 768f / Screen.height;
		return new Rect(_rect.x * sx, _rect.y * sy, _rect.width * sx, _rect.height * sy);
	}
}
