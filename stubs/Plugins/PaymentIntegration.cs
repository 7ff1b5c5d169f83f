// Stands in for the PaymentService plugin's PaymentIntegration: holds the one PaymentInterface through
// which payments are requested and confirmed (see PaymentInterface: nothing is confirmed by itself).
namespace PaymentService
{
	public static class PaymentIntegration
	{
		public static PaymentInterface eventInterface = new PaymentInterface ();
	}
}
