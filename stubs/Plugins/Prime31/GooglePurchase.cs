// Stands in for GooglePurchase of the Prime31 Google in-app billing plugin for Unity (a purchase
// the store holds or has just made).
public class GooglePurchase
{
	public string productId;
	public string originalJson;
	public string signature;

	public GooglePurchase(string productId, string originalJson, string signature)
	{
		this.productId = productId;
		this.originalJson = originalJson;
		this.signature = signature;
	}

	public override string ToString()
	{
		return string.Format("<GooglePurchase> productId: {0}, originalJson: {1}, signature: {2}", productId, originalJson, signature);
	}
}
