using UnityEngine;

/// <summary>
/// Root of a horse prefab: the stable model, the riding model and the stroke game's hitboxes and cameras.
/// </summary>
public class HorsePrefab : MonoBehaviour
{
	public GameObject horseStable;
	public GameObject horseRide;
	public GameObject strokeGameStuff;
}
