using UnityEngine;

/// <summary>
/// A clicked button fires every EventListener on its object, but only in the Normal state.
/// </summary>
public class UIButton : UIElement
{
	public ButtonState state;

	public void SetState(ButtonState _state)
	{
		state = _state;
	}

	public void SetText(string _text)
	{
		GetComponentInChildren<UITextField>().SetText(_text);
	}

	public static void SetButtonListener(GameObject _root, string _childName, GameObject _target, string _callback)
	{
		EventListener listener = Utils.FindTransformInChildren(_root.transform, _childName).GetComponent<EventListener>();
		listener.target = _target;
		listener.callback = _callback;
	}

	protected void OnMouseUpAsButton()
	{
		if (state != ButtonState.Normal)
			return;

		EventListener[] listeners = GetComponents<EventListener>();
		for (int i = 0; i < listeners.Length; i++)
			listeners[i].Fire();
	}
}
