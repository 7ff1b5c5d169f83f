// Stands in for the Google IAB (Play billing) plugin's GooglePurchase: one owned product. The billing
// stand-in answers unpaid: only a test's own GoogleIAB.CompleteTestPurchase makes one.
public class GooglePurchase
{
	public string productId { get; private set; }

	public GooglePurchase (string productId)
	{
		this.productId = productId;
	}
}
