/*
 * Collects finger-drag deltas and, each Update, pans the level's start camera over the ground by
 * them, kept inside the cameraArea box. Deltas are added only between a drag begin and an EndDrag
 * call. They are cleared every frame, so drags made while a popup is open or the camera is away
 * from the overview are dropped, not applied later.
 */
using UnityEngine;

/// <summary>
/// Dragging while the camera rests at the overview pans the level's startCamera inside cameraArea.
/// </summary>
public class CameraMove : MonoBehaviour
{
	public BoxCollider cameraArea;
	public float panSpeed = 0.02f;

	Vector2 delta;
	bool dragging;

	void OnEnable()
	{
		FingerGestures.OnFingerDragBegin += OnDragBegin;
		FingerGestures.OnFingerDragMove += OnDragMove;
	}

	void OnDisable()
	{
		FingerGestures.OnFingerDragBegin -= OnDragBegin;
		FingerGestures.OnFingerDragMove -= OnDragMove;
	}

	void OnDragBegin(int _fingerIndex, Vector2 _fingerPos, Vector2 _startPos)
	{
		dragging = true;
	}

	void OnDragMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta)
	{
		if (dragging)
		{
			delta += _delta;
		}
	}

	public void ResetDelta()
	{
		delta = Vector2.zero;
	}

	public void EndDrag()
	{
		dragging = false;
	}

	void Update()
	{
		CameraControl cc = CameraControl.GetInstance();
		if (Game.level != null && Game.GetMenuController().GetPopup() == null && cameraArea != null
			&& cc.IsAtTarget(Game.level.startCamera) && cc.GetOverviewFactor() == 1f)
		{
			Transform cam = Game.level.startCamera.transform;
			Transform area = cameraArea.transform;
			Vector3 center = area.TransformPoint(cameraArea.center);
			Vector3 half = Vector3.Scale(cameraArea.size, area.localScale) * 0.5f;
			Vector3 pos = cam.position;
			// The camera moves against the finger. With panSpeed 0.02, a 50-pixel drag to the
			// right moves it 1 unit toward negative x, and x is then held inside the box.
			pos.x = Mathf.Clamp(pos.x - delta.x * panSpeed, center.x - half.x, center.x + half.x);
			pos.z = Mathf.Clamp(pos.z - delta.y * panSpeed, center.z - half.z, center.z + half.z);
			cam.position = pos;
		}
		ResetDelta();
	}
}
