using UnityEngine;

/// <summary>
/// A level inside a house; the back button leads to the farm.
/// </summary>
public class HouseInside : Level
{
	public virtual void OnBack()
	{
		Game.ShowFarmOverview();
	}
}
