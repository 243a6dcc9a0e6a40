using UnityEngine;

[System.Serializable]
public class EventUserData
{
	public int intData;
}

/// <summary>
/// Sends its callback with an EventInfo to the target, or upwards from its own object when no target is set.
/// </summary>
public class EventListener : MonoBehaviour
{
	public GameObject target;
	public string callback;
	public EventUserData userData = new EventUserData();

	public void Fire()
	{
		EventInfo info = new EventInfo(this);
		if (target != null)
			target.SendMessage(callback, info);
		else
			gameObject.SendMessageUpwards(callback, info);
	}
}
