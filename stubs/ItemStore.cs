// Stands in for the billing plug-in's store: its StoreItemComponent children are the products.
// Nothing is paid; purchase and restore answer on a later frame. Only a test's own SetProductAmount
// owns a product, which a restore then reports as restored.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemStore : MonoBehaviour
{
	public delegate void OnPurchaseComplete(string _productId, bool _valid);
	public delegate void OnRestoreComplete(bool _success, int _numRestored);

	Dictionary<string, int> amounts = new Dictionary<string, int>();

	public List<GameObject> AvailableItems
	{
		get
		{
			List<GameObject> items = new List<GameObject>();
			foreach (StoreItemComponent item in GetComponentsInChildren<StoreItemComponent>())
			{
				items.Add(item.gameObject);
			}
			return items;
		}
	}

	public List<StoreItemComponent> GetAvailableProductsWithoutValidation()
	{
		return new List<StoreItemComponent>(GetComponentsInChildren<StoreItemComponent>());
	}

	public StoreItemComponent FindProduct(string _productId)
	{
		foreach (StoreItemComponent item in GetComponentsInChildren<StoreItemComponent>())
		{
			if (item.ProductId == _productId)
			{
				return item;
			}
		}
		return null;
	}

	public int GetProductAmount(string _productId)
	{
		int amount;
		amounts.TryGetValue(_productId, out amount);
		return amount;
	}

	public void SetProductAmount(string _productId, int _amount)
	{
		amounts[_productId] = _amount;
	}

	public void PurchaseItem(string _productId, OnPurchaseComplete _callback)
	{
		Debug.Log("ItemStore: purchase " + _productId);
		StartCoroutine(AnswerPurchase(_productId, _callback));
	}

	IEnumerator AnswerPurchase(string _productId, OnPurchaseComplete _callback)
	{
		yield return null;
		_callback(_productId, GetProductAmount(_productId) > 0);
	}

	public void RestoreTransactions(OnRestoreComplete _callback)
	{
		Debug.Log("ItemStore: restore");
		StartCoroutine(AnswerRestore(_callback));
	}

	IEnumerator AnswerRestore(OnRestoreComplete _callback)
	{
		yield return null;
		int numRestored = 0;
		foreach (int amount in amounts.Values)
		{
			if (amount > 0)
			{
				numRestored++;
			}
		}
		_callback(true, numRestored);
	}
}
