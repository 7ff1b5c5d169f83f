// Stands in for the Google IAB (Play billing) plugin's GoogleSkuInfo: a product of the shop as the store
// lists it. The game reads description as the amount of coins or diamonds that the pack brings.
public class GoogleSkuInfo
{
	public string productId { get; private set; }
	public string description { get; private set; }

	public GoogleSkuInfo (string productId, string description)
	{
		this.productId = productId;
		this.description = description;
	}
}
