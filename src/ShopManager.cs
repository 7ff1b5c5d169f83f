/*
 * Runs the shop screen. While it is enabled, the shop button is disabled and its label tints
 * yellow, and both are restored on disable. BuyDiamonds and BuyCoins start an IAPManager purchase
 * for the product whose id equals the clicked button's name. Each frame, Update enables the video
 * button only while the SponsorPayIntegration on the monetization object reports an offer.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour 
{
	Account account;

	public GameObject MonetizationManager;


	public GameObject shopButton;
	public GameObject videoButton;

	Color defaulColor;

	void OnEnable()
	{
		if(account == null)
			account = (Account)FindObjectOfType(typeof(Account));

		if(shopButton == null)
			shopButton = GameObject.Find("ShopButton");

		if(shopButton != null)
		{
			shopButton.GetComponent<BoxCollider>().enabled = false;
			// The label colour is saved before the tween so OnDisable can tween back to it.
			defaulColor = shopButton.GetComponentInChildren<UILabel>().color;
			TweenColor.Begin(shopButton.GetComponentInChildren<UILabel>().gameObject, 0.3f, Color.yellow);
		}

	}

	void OnDisable()
	{
		if(shopButton != null)
		{
			shopButton.GetComponent<BoxCollider>().enabled = true;
			TweenColor.Begin(shopButton.GetComponentInChildren<UILabel>().gameObject, 0.3f, defaulColor);
		}
	}



	public void BuyDiamonds(GameObject button)
	{	
		bool fail = false;

		// Despite its name, fail becomes true on a match. IAPManager.Initialize therefore runs
		// only when no product id matches, for example when itemList is empty.
		for(int i = 0; i < IAPManager.itemList.Count; i++)
		{
			if(IAPManager.itemList[i].productId == button.name)
			{
				IAPManager.PurchaseProduct(button.name, "");
				fail = true;
				break;
			}
		}

		if(!fail)
		{
			IAPManager.Initialize();
		}
	}

	public void BuyCoins (GameObject button)
	{
		bool fail = false;

		for(int i = 0; i < IAPManager.itemList.Count; i++)
		{
			if(IAPManager.itemList[i].productId == button.name)
			{
				IAPManager.PurchaseProduct(button.name, "");
				fail = true;
				break;
			}
		}

		if(!fail)
		{
			IAPManager.Initialize();
		}
	}

	void AddDiamond()
	{
		if(account == null)
			account = (Account)FindObjectOfType(typeof(Account));			

		account.SetDiamonds("1");

		// Update the visuals
		UpdateCash();
	}

	public void UpdateCash()
	{
		Account acc = (Account)FindObjectOfType(typeof(Account));
		CashHandler ch = (CashHandler)FindObjectOfType(typeof(CashHandler));

		// Refreshes only when both an Account and a CashHandler exist in the scene.
		if(acc != null && ch != null)
		{
			acc.GetMoney();
			ch.UpdateCash();
		}
	}
	
	// Use this for initialization
	void Start () 
	{	
		if(account == null)
			account = (Account)FindObjectOfType(typeof(Account));
	}
	
	void Awake()
	{
		IAPManager.Initialize();
	}

	// Update is called once per frame
	void Update () 
	{	
		// Caches the IAPManager's GameObject on the first frame that has none assigned.
		if(MonetizationManager == null)
		{
			IAPManager mm = (IAPManager)FindObjectOfType(typeof(IAPManager));
			MonetizationManager = mm.gameObject;
		}

		bool status = false;

		status = MonetizationManager.GetComponent<SponsorPayIntegration>().offerStatus;
		
		if(status)
		{
			videoButton.GetComponent<BoxCollider>().enabled = true;
			videoButton.GetComponentInChildren<UISlicedSprite>().color = Color.white;
		}

		else
		{
			videoButton.GetComponent<BoxCollider>().enabled = false;
			videoButton.GetComponentInChildren<UISlicedSprite>().color = Color.gray;
		}
	}
}
