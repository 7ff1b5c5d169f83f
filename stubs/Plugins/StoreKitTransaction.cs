// Stands in for the iOS StoreKit plugin's StoreKitTransaction. Only IAPManager's iOS overloads name it;
// the Android billing stand-in (GoogleIAB) never produces one.
public class StoreKitTransaction
{
}
