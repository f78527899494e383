// Stands in for GoogleSkuInfo of the Prime31 Google in-app billing plugin for Unity (a product's
// store listing: its title and its price in millionths of the currency unit).
public class GoogleSkuInfo
{
	public string productId;
	public string title;
	public long priceAmountMicros;

	public GoogleSkuInfo(string productId, string title, long priceAmountMicros)
	{
		this.productId = productId;
		this.title = title;
		this.priceAmountMicros = priceAmountMicros;
	}

	public override string ToString()
	{
		return string.Format("<GoogleSkuInfo> productId: {0}, title: {1}, priceAmountMicros: {2}", productId, title, priceAmountMicros);
	}
}
