/// <summary>
/// Receives the ids of store products that were purchased or restored.
/// </summary>
public interface IStoreUpdateHandler
{
	void OnProductRestored(string _productId);
	void OnProductPurchased(string _productId);
}
