// Stands in for the Google IAB (Play billing) plugin's GoogleSkuInfo: a product of the shop as the store
// lists it. The game reads description as the amount of coins or diamonds that the pack brings.
public class GoogleSkuInfo
{
	public string productId { get; private set; }
	public string title { get; private set; }
	public string description { get; private set; }
	public string price { get; private set; }

	public GoogleSkuInfo (string productId, string title, string description, string price)
	{
		this.productId = productId;
		this.title = title;
		this.description = description;
		this.price = price;
	}

	public override string ToString ()
	{
		return string.Format ("<GoogleSkuInfo> productId: {0}, title: {1}, description: {2}, price: {3}", productId, title, description, price);
	}
}
