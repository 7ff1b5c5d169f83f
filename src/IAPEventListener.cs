/*
 * Connects Google Play billing events to the IAPManager assigned in the inspector. Awake adds the
 * manager's handlers to the static GoogleIABManager events, and OnDisable removes the same eight.
 * Every failure event, including billing not being supported, goes to the single ErrorMsg handler.
 * iapManager must be set before Awake runs, because each subscription reads a method from it.
 */
using UnityEngine;

public class IAPEventListener : MonoBehaviour{

	public IAPManager iapManager;
	
	public void Awake(){
		
		// Init success starts the inventory query inside the manager, and the query's success then
		// caches the store items.
		GoogleIABManager.billingSupportedEvent += iapManager.StoreInitSucceeded;
		GoogleIABManager.billingNotSupportedEvent += iapManager.ErrorMsg;
		GoogleIABManager.queryInventorySucceededEvent += iapManager.InventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent += iapManager.ErrorMsg;
		GoogleIABManager.purchaseSucceededEvent += iapManager.PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += iapManager.ErrorMsg;
		GoogleIABManager.consumePurchaseSucceededEvent += iapManager.ConsumeItemSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += iapManager.ErrorMsg;
		
	}

	private void OnDisable(){
		
		GoogleIABManager.billingSupportedEvent -= iapManager.StoreInitSucceeded;
		GoogleIABManager.billingNotSupportedEvent -= iapManager.ErrorMsg;
		GoogleIABManager.queryInventorySucceededEvent -= iapManager.InventorySucceeded;
		GoogleIABManager.queryInventoryFailedEvent -= iapManager.ErrorMsg;
		GoogleIABManager.purchaseSucceededEvent -= iapManager.PurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= iapManager.ErrorMsg;
		GoogleIABManager.consumePurchaseSucceededEvent -= iapManager.ConsumeItemSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent -= iapManager.ErrorMsg;
		
   }
}
