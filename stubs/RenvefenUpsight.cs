// Stands in for the Upsight ads plug-in: logs each placement instead of showing it.
using UnityEngine;

public static class RenvefenUpsight
{
	public static void ShowPlacement(string _placement)
	{
		Debug.Log("Upsight: placement " + _placement);
	}
}
