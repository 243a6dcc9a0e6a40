using UnityEngine;

/// <summary>
/// A click on this object glides the camera to its CameraTarget.
/// </summary>
public class ClickBehaviorZoomTo : MonoBehaviour
{
	public static bool isEnabled = true;

	void OnMouseUpAsButton()
	{
		if (isEnabled)
		{
			CameraControl.GetInstance().SetTarget(gameObject);
		}
	}
}
