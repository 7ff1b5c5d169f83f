// Stands in for the Google IAB (Play billing) plugin's GooglePurchase: one owned product. The billing
// stand-in answers unpaid: only a test's own GoogleIAB.CompleteTestPurchase makes one.
public class GooglePurchase
{
	public string productId { get; private set; }
	public string orderId { get; private set; }

	public GooglePurchase (string productId, string orderId)
	{
		this.productId = productId;
		this.orderId = orderId;
	}

	public override string ToString ()
	{
		return string.Format ("<GooglePurchase> productId: {0}, orderId: {1}", productId, orderId);
	}
}
