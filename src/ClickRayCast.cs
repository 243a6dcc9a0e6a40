using UnityEngine;

/// <summary>
/// Ray casts from the main camera through a screen point; the last hit is kept.
/// </summary>
public static class ClickRayCast
{
	static RaycastHit hit;

	public static GameObject GetObjectUnderPoint(float _x, float _y)
	{
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(_x, _y, 0f));
		if (Physics.Raycast(ray, out hit))
			return hit.transform.gameObject;

		return null;
	}

	public static RaycastHit GetHitInfo()
	{
		return hit;
	}
}
