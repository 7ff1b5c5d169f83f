// Stands in for the iOS StoreKit plugin's StoreKitProduct. Only IAPManager's iOS overloads name it; the
// Android billing stand-in (GoogleIAB) never produces one.
public class StoreKitProduct
{
	public string productIdentifier;
	public string title;
	public string description;
	public string price;
}
