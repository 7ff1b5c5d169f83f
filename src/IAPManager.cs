/*
 * Runs Google Play in-app purchases for coin and diamond packs and credits the buyer's Account.
 * Initialize passes the static key to GoogleIAB.init, and on success StoreInitSucceeded queries
 * the eight product identifiers. InventorySucceeded caches the returned SKUs in itemList, and
 * PurchaseSucceeded consumes the bought product. ConsumeItemSucceeded then finds that product in
 * itemList, credits money or diamonds, and refreshes any ShopManager. Awake must run before
 * Initialize so that key holds androidKey.
 */
using UnityEngine;
using System.Collections.Generic;

//used for In-App Purchases
public class IAPManager : MonoBehaviour{
	
	public string androidKey;
	public static string key;
	public bool instantiated = false;

	private static string[] identifiers;
	private string[] productIdentifiers = new string[]{"coins1", "coins2", "coins3", "coins4", "diamonds1", "diamonds2", "diamonds3", "diamonds4"};
	private Account account = null;
	public static List<GooglePurchase> purchaseList = new List<GooglePurchase>();
	public static List<GoogleSkuInfo> itemList = new List<GoogleSkuInfo>();
    
    private void Awake(){
		
		// When more than one IAPManager exists, each one not yet marked instantiated is destroyed,
		// including the one now running Awake, so only the earlier persistent instance remains.
		IAPManager[] handlers = (IAPManager[])FindObjectsOfType(typeof(IAPManager));
		
		for (int i = 0; i < handlers.Length; i++){
			if (handlers.Length > 1 && !handlers[i].instantiated){
				Destroy(handlers[i].gameObject);
			}
		}
		
		// Takes the last Account found whose userName isn't empty. If none qualifies, account
		// stays null and InventorySucceeded searches again.
		if (account == null){
			Account[] accounts = (Account[])FindObjectsOfType(typeof(Account));
            
            for (int i = 0; i < accounts.Length; i++){
                if (accounts[i].userName != string.Empty)
                    account = accounts[i];
    		}
		}
		key = androidKey;
		instantiated = true;
		DontDestroyOnLoad(this.gameObject);
	}
	//init. google play - must be called before
	//requests for any product details or purchases
	public static void Initialize(){
		GoogleIAB.init(key);
	}
		
	//event fired when billing is successfully initialized
	public void StoreInitSucceeded (){
		GoogleIAB.queryInventory(productIdentifiers);
	}

	//event fired upon store error
	public void ErrorMsg (string error){

	}
	//list of available coins and diamonds packs
	public void InventorySucceeded (List<GooglePurchase> purchases, List<GoogleSkuInfo> skus){
		if (account == null){
			Account[] accounts = (Account[])FindObjectsOfType(typeof(Account));
            
            for (int i = 0; i < accounts.Length; i++){
                if (accounts[i].userName != string.Empty)
                    account = accounts[i];
    		}
		}
		// Replaces the cache with this query's SKUs. ConsumeItemSucceeded later reads their
		// descriptions to credit the account.
		itemList = skus; 
	}
	
	public void InventorySucceeded (List<StoreKitProduct> items){
		if (account == null){
			Account[] accounts = (Account[])FindObjectsOfType(typeof(Account));
            
            for (int i = 0; i < accounts.Length; i++){
                if (accounts[i].userName != string.Empty)
                    account = accounts[i];
    		}
		}
		
	}
	
	public void PurchaseSucceeded(GooglePurchase purchase){
		// Consuming right after the purchase lets the same pack be bought again. Crediting waits
		// for ConsumeItemSucceeded.
		GoogleIAB.consumeProduct(purchase.productId);
	}
	
	public void PurchaseSucceeded(StoreKitTransaction purchase){
		
	}
	
	public void ConsumeItemSucceeded(GooglePurchase purchase){
		for (int i = 0; i < itemList.Count; i++){
			if (purchase.productId == itemList[i].productId){
				// Identifiers starting with "coins" credit money, and any other match, such as the
				// diamonds packs, credits diamonds. Either way the SKU's description string goes
				// to the Account setter.
				if (purchase.productId.StartsWith("coins")){
					account.SetMoney(itemList[i].description);
					break;
				}
				else{
					account.SetDiamonds(itemList[i].description);
					break;
				}
			}
		}
		
		// Refreshes the shop's cash display only if a ShopManager exists in the current scene.
		ShopManager sm = (ShopManager)FindObjectOfType(typeof(ShopManager));
		
		if (sm != null){
			sm.UpdateCash();
		}
	}
	
	//used to purchase pack with developer payload
	public static void PurchaseProduct(string productIdentifier, string developerPayload){

		GoogleIAB.purchaseProduct(productIdentifier, developerPayload);
		
	}
}
