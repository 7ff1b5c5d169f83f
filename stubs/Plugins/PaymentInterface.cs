// Stands in for the PaymentService plugin's PaymentInterface: requests a payment (a watched video ad) and
// tells when one is confirmed. No payment provider is reached: a request confirms nothing by itself;
// only a test's own call to ConfirmPayment does.
namespace PaymentService
{
	public delegate void PaymentConfirmedHandler (string eventId);

	public class PaymentInterface
	{
		public event PaymentConfirmedHandler PaymentConfirmed;

		/// Asks the provider for a payment; nothing answers, so nothing is confirmed.
		public void FirePaymentRequestEvent (int amount, string currency, string itemId, string userId)
		{
		}

		/// For tests only (not the plugin's API): a test's own call confirms a payment, raising
		/// PaymentConfirmed with eventId.
		public void ConfirmPayment (string eventId)
		{
			PaymentConfirmedHandler handler = PaymentConfirmed;
			if (handler != null)
				UnityEngine.Host.SafeCall (() => handler (eventId));
		}
	}
}
