// Stands in for the Adjust attribution plug-in: logs each event.
using UnityEngine;

public static class RenvefenAdjustIo
{
	public static void LogCustomEvent(string _eventName)
	{
		Debug.Log("Adjust: " + _eventName);
	}
}
