// Stands in for the billing plug-in's store item: one product, a child of the ItemStore.
using UnityEngine;

public class StoreItemComponent : MonoBehaviour
{
	public string ProductId;
	public Texture2D Icon;
	public string priceLocaId;
}
