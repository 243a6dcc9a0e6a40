// Stands in for the Flurry analytics plug-in: logs each event.
using UnityEngine;

public static class FlurryHandler
{
	public static void LogEvent(string _eventName)
	{
		Debug.Log("Flurry: " + _eventName);
	}

	public static void LogEvent(string _eventName, string _paramName, string _paramValue)
	{
		Debug.Log("Flurry: " + _eventName + " " + _paramName + "=" + _paramValue);
	}
}
