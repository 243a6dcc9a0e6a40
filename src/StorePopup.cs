using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shop: a row per store item with its name, price and buy button, and a restore button.
/// </summary>
public class StorePopup : MonoBehaviour
{
	public static IStoreUpdateHandler storeHandler;

	public Transform listRoot;
	public GameObject rowPrefab;	// children: "Name", "Price" (UITextField), "BuyButton" (UIButton, EventListener, child UITextField)

	List<StoreItemComponent> items = new List<StoreItemComponent>();
	List<UIButton> buttons = new List<UIButton>();

	protected void Start()
	{
		List<GameObject> available = GetStore().AvailableItems;
		for (int i = 0; i < available.Count; i++)
		{
			StoreItemComponent item = available[i].GetComponent<StoreItemComponent>();
			InAppType type = item.GetComponent<InAppConnection>().inAppType;

			GameObject row = (GameObject) Instantiate(rowPrefab);
			row.transform.parent = listRoot;
			Utils.FindTransformInChildren(row.transform, "Name").GetComponent<UITextField>().SetLocalizedText("STOREITEM_" + type.ToString().ToUpper());
			Utils.FindTransformInChildren(row.transform, "Price").GetComponent<UITextField>().SetLocalizedText(item.priceLocaId);

			Transform buy = Utils.FindTransformInChildren(row.transform, "BuyButton");
			EventListener listener = buy.GetComponent<EventListener>();
			listener.target = gameObject;
			listener.callback = "OnBuyClicked";
			listener.userData.intData = i;

			items.Add(item);
			buttons.Add(buy.GetComponent<UIButton>());
		}
	}

	static ItemStore GetStore()
	{
		return (ItemStore) FindObjectOfType(typeof(ItemStore));
	}

	public void OnBuyClicked(EventInfo _info)
	{
		int index = _info.caller.userData.intData;
		// Inactive until the store answers, so only one purchase of it runs at a time.
		buttons[index].SetState(ButtonState.Inactive);
		buttons[index].SetText("...");
		GetStore().PurchaseItem(items[index].ProductId, OnPurchaseComplete);
	}

	void OnPurchaseComplete(string _productId, bool _valid)
	{
		Debug.Log("purchase completed: productId=" + _productId + " valid=" + _valid);
		MenuController mc = Game.GetMenuController();
		if (_valid)
		{
			storeHandler.OnProductPurchased(_productId);
			mc.Notify(LocaManager.GetString("PURCHASE_SUCCESS"));
		}
		else
		{
			// the notice replaces the shop, so its button is not restored
			mc.Notify(LocaManager.GetString("PURCHASE_FAILED"));
		}
	}

	public void OnRestoreClicked(EventInfo _info)
	{
		GetStore().RestoreTransactions(ShowResoreResult);
	}

	public static void ShowResoreResult(bool _success, int _numRestored)
	{
		string locaId = !_success ? "RESTORE_FAILED" : _numRestored > 0 ? "RESTORE_SUCCESS" : "RESTORE_NOTHING";
		Game.GetMenuController().Notify(LocaManager.GetString(locaId));
	}
}
