/*
 * Offers one in-app product in a popup and reports once when it becomes owned. SetupPopup must run
 * first: it instantiates the prefab, routes the button event back here, fills the popup from the
 * matching ItemStore entry, and stores the product id and starting ownership. Ownership is then
 * detected by Update polling each frame or by a valid store callback, and either path disables the
 * component and calls Game.OnQuickBuyCompleted. An invalid purchase resets the button and requests
 * a restore.
 */
using UnityEngine;

public class QuickBuyPopup : MonoBehaviour {
	
	public GameObject buyPopupPrefab;
	
	private GameObject buyPopup;
	
	private string productId;
	
	private InAppType inappType;
	
	/// <summary>
	/// Ownership seen at the previous check; a difference from the current value means the product
	/// was bought or restored.
	/// </summary>
	private bool lastPurchased;
	private bool purchased;
	
	public void SetupPopup(InAppType _inAppType) {
		buyPopup = (GameObject) Instantiate(buyPopupPrefab);
				
		EventListener listener = buyPopup.GetComponentInChildren<EventListener>();
		listener.target = this.gameObject;
		// Name of the method invoked on this object when the button fires, so it must match
		// OnBuyButtonClicked.
		listener.callback = "OnBuyButtonClicked";
		
		Transform iconTr = Utils.FindTransformInChildren(buyPopup.transform, "Icon");
		UITexture iconField = iconTr.GetComponent<UITexture>();
		
		StoreItemComponent storeItem = GetStoreItem(_inAppType);
		
		iconField.texture = storeItem.Icon;
		
		Transform descriptionTr = Utils.FindTransformInChildren(buyPopup.transform, "DescriptionText");
		UITextField descriptionField = descriptionTr.GetComponent<UITextField>();
		// For Outdoor this gives STOREITEM_OUTDOOR_DESCR.
		string descriptionLocaId = "STOREITEM_" + _inAppType.ToString().ToUpper() + "_DESCR";
		descriptionField.SetLocalizedText(descriptionLocaId);
		
		UITextField priceField = listener.GetComponentInChildren<UITextField>();
		priceField.SetLocalizedText(storeItem.priceLocaId);
		
		productId = storeItem.ProductId;
		inappType = _inAppType;
		
		// Baseline for Update, so a product already owned at setup is not taken as a new purchase
		// on the first frame.
		lastPurchased = HasPurchased();
	}
	
	void Update() {
			
		if(buyPopup == null) {
			// the buy popup already was closed
			return;
		}
		
		purchased = HasPurchased();
		if(lastPurchased != purchased)
		{
			enabled = false; //don't update further
			
			lastPurchased = purchased;
			
			// play directly
			Game.OnQuickBuyCompleted();
		}
		else
		{
			lastPurchased = purchased;
		}
	}
	
	private bool HasPurchased()
	{
		return Game.IsProductAvailable(inappType);
	}
	
	private StoreItemComponent GetStoreItem(InAppType _inAppType)
	{
		ItemStore store = FindObjectOfType(typeof(ItemStore)) as ItemStore;
		
		// Linear search over the store's items; the first matching InAppConnection wins, and null
		// is returned if none matches.
		for(int i=0; i < store.AvailableItems.Count; i++) {
			GameObject item = store.AvailableItems[i];
			
			InAppConnection connection = item.GetComponent<InAppConnection>();
			
			if(connection.inAppType == _inAppType)
			{
				return connection.GetComponent<StoreItemComponent>();
			}
		}
		
		Debug.LogError("no store item found for inapptype=" + _inAppType);
		return null;
	}
	
	public void OnBuyButtonClicked(EventInfo _info)
    {
		Debug.Log("OnBuyButtonClicked -> go to store");
		ItemStore store = FindObjectOfType(typeof(ItemStore)) as ItemStore;
		
		store.PurchaseItem(productId, new ItemStore.OnPurchaseComplete(OnPurchaseComplete));
		
		//gray button so that there cannot be several purchases at a time
		UIButton button = buyPopup.GetComponentInChildren<UIButton>();
		
		button.SetState(ButtonState.Inactive);
		// The price label comes back only when the purchase is reported invalid.
		button.SetText("...");
	}
	
	private void OnPurchaseComplete(string _productId, bool _valid)
	{
		Debug.Log("quickbuy completed: productId=" + _productId + " valid=" + _valid);
		if(_valid)
		{
			// Update's ownership poll is stopped first, so the purchase completes only once.
			enabled = false;
			Game.OnQuickBuyCompleted();		
		
			StorePopup.storeHandler.OnProductPurchased(_productId);
		}
		else
		{
			UIButton button = buyPopup.GetComponentInChildren<UIButton>();
			button.SetState(ButtonState.Normal);
			
			StoreItemComponent storeItem = GetStoreItem(inappType);
			string priceText = LocaManager.GetString(storeItem.priceLocaId);
			
			button.SetText(priceText);
			
			Debug.Log("trying a restore because quickbuy reported that the item was not purchased");
			
			ItemStore store = FindObjectOfType(typeof(ItemStore)) as ItemStore;
			
			// If the restore grants the product, Update's still-running ownership poll completes
			// the quick buy.
			store.RestoreTransactions(new ItemStore.OnRestoreComplete(StorePopup.ShowResoreResult));
		}
	}
	
	public void OnBackButton(EventInfo _info) {
		
		Debug.Log("back");
		CameraControl cameraControl = Camera.main.GetComponent<CameraControl>();
		cameraControl.Overview();
		
		MenuController.ClosePopup();
	}
	
	
	void OnDestroy()
	{
		// The popup was instantiated as a separate object, so it is destroyed together with this
		// component.
		if(buyPopup != null) 
		{
			Destroy(buyPopup);
		}
	}
}
