using UnityEngine;

/// <summary>
/// While the camera rests at this object's CameraTarget, a sideways swipe glides to the linked
/// neighbour (left: next, right: prev) and a swipe up to overviewTarget.
/// </summary>
public class SwipeBehaviorZoomTo : MonoBehaviour
{
	public static bool isEnabled = true;
	public CameraTarget overviewTarget;

	Vector2 startPos;

	void OnEnable()
	{
		FingerGestures.OnFingerDragBegin += OnDragBegin;
		FingerGestures.OnFingerDragEnd += OnDragEnd;
	}

	void OnDisable()
	{
		FingerGestures.OnFingerDragBegin -= OnDragBegin;
		FingerGestures.OnFingerDragEnd -= OnDragEnd;
	}

	void OnDragBegin(int _fingerIndex, Vector2 _fingerPos, Vector2 _startPos)
	{
		startPos = _startPos;
	}

	void OnDragEnd(int _fingerIndex, Vector2 _fingerPos)
	{
		CameraControl cc = CameraControl.GetInstance();
		if (!isEnabled || !cc.IsAtTarget(GetComponent<CameraTarget>()))
		{
			return;
		}
		Vector2 d = _fingerPos - startPos;
		if (Mathf.Abs(d.x) > Mathf.Abs(d.y) && Mathf.Abs(d.x) > 0.1f * Screen.width)
		{
			GameObjectLinkedList link = GetComponent<GameObjectLinkedList>();
			GameObject neighbour = d.x < 0 ? link.next : link.prev;
			if (neighbour != null)
			{
				cc.SetTarget(neighbour);
			}
		}
		else if (d.y > Mathf.Abs(d.x) && d.y > 0.1f * Screen.height)
		{
			cc.SetTarget(overviewTarget.gameObject);
		}
	}
}
