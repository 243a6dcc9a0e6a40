// Stands in for the FingerGestures input plug-in: drag events, raised by the host's drag.
using UnityEngine;

public static class FingerGestures
{
	public delegate void FingerDragBeginHandler(int _fingerIndex, Vector2 _fingerPos, Vector2 _startPos);
	public delegate void FingerDragMoveHandler(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta);
	public delegate void FingerDragEndHandler(int _fingerIndex, Vector2 _fingerPos);

	public static event FingerDragBeginHandler OnFingerDragBegin;
	public static event FingerDragMoveHandler OnFingerDragMove;
	public static event FingerDragEndHandler OnFingerDragEnd;

	/// <summary>
	/// Only these Raise calls fire events; the plug-in reads touch input.
	/// </summary>
	public static void RaiseDragBegin(int _fingerIndex, Vector2 _fingerPos, Vector2 _startPos)
	{
		if (OnFingerDragBegin != null)
		{
			OnFingerDragBegin(_fingerIndex, _fingerPos, _startPos);
		}
	}

	public static void RaiseDragMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta)
	{
		if (OnFingerDragMove != null)
		{
			OnFingerDragMove(_fingerIndex, _fingerPos, _delta);
		}
	}

	public static void RaiseDragEnd(int _fingerIndex, Vector2 _fingerPos)
	{
		if (OnFingerDragEnd != null)
		{
			OnFingerDragEnd(_fingerIndex, _fingerPos);
		}
	}
}
