using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A vertical list of elements under this object, scrolled by dragging. The scroll position of each
/// list (by object name) is kept for its next opening.
/// </summary>
public class ScrollableList : MonoBehaviour
{
	public float spacing = 120f;

	static Dictionary<string, float> lastScroll = new Dictionary<string, float>();
	List<ScrollableListElement> elements = new List<ScrollableListElement>();
	float scroll;

	protected virtual void Awake()
	{
		lastScroll.TryGetValue(name, out scroll);
	}

	public void ResetScrolling()
	{
		scroll = 0f;
		lastScroll[name] = 0f;
	}

	public ScrollableListElement AddElement(ScrollableListElement _prefab)
	{
		ScrollableListElement element = (ScrollableListElement) Instantiate(_prefab);
		element.transform.parent = transform;
		elements.Add(element);
		element.SetOffset(new Vector2(0f, -(elements.Count - 1) * spacing + scroll));
		return element;
	}

	protected void OnEnable()
	{
		FingerGestures.OnFingerDragMove += OnDragMove;
	}

	protected void OnDisable()
	{
		FingerGestures.OnFingerDragMove -= OnDragMove;
	}

	void OnDragMove(int _fingerIndex, Vector2 _fingerPos, Vector2 _delta)
	{
		scroll = Mathf.Clamp(scroll + _delta.y, 0f, Mathf.Max(0f, (elements.Count - 1) * spacing));
		lastScroll[name] = scroll;
		for (int i = 0; i < elements.Count; i++)
			elements[i].SetOffset(new Vector2(0f, -i * spacing + scroll));
	}
}
