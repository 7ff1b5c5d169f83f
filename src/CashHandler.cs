using UnityEngine;

public class CashHandler : MonoBehaviour {

	public bool				updateMoney = false;
	public int				money = 0;
	public int				diamonds = 0;
	public GameObject		playerDiamonds;
	public GameObject		playerCoins;
	public UILabel			cashLabel;
	public UILabel			diamondLabel;
	private Account			account;
	
	/// <summary>
	/// Labels are looked up by name (one absent or inactive is skipped) and filled in on the next
	/// Update, which skips single player and hides the panels there.
	/// </summary>
	public void UpdateCash() {
		Account currentAccount = (Account) FindObjectOfType(typeof(Account));
		if (currentAccount != null) {
			playerDiamonds = GameObject.Find("PlayerDiamonds");
			playerCoins = GameObject.Find("PlayerCoins");
			GameObject cash = GameObject.Find("CashLabel"), diamond = GameObject.Find("DiamondLabel");
			cashLabel = cash != null ? cash.GetComponent<UILabel>() : null;
			diamondLabel = diamond != null ? diamond.GetComponent<UILabel>() : null;
			updateMoney = true;

			if (!currentAccount.GetSinglePlayer()) {
				if (playerCoins != null) { playerCoins.GetComponent<UIPanel>().enabled = true; }
				if (playerDiamonds != null) { playerDiamonds.GetComponent<UIPanel>().enabled = true; }
			} else {
				if (playerDiamonds != null) {
					playerDiamonds.GetComponent<UIPanel>().enabled = false;
					playerDiamonds = null;
				}
				if (playerCoins != null) {
					playerCoins.GetComponent<UIPanel>().enabled = false;
					playerCoins = null;
				}
			}
		}
	}

	public int Money {
		get {return money;}
		// Assignments to Money are ignored; only the money field changes the value.
		set {}
	}

	// Use this for initialization
	void Start () {
		account = (Account) FindObjectOfType(typeof(Account));
	}
	
	// Update is called once per frame
	void Update () {
		if (updateMoney) {
			if (account == null) {
				account = (Account) FindObjectOfType(typeof(Account));
			}
			if (account != null && !account.GetSinglePlayer()) {
				if (playerDiamonds != null && diamondLabel != null) { diamonds = account.GetPlayerDiamonds(); diamondLabel.text = diamonds.ToString();}
				if (playerCoins != null && cashLabel != null) { money = account.GetPlayerMoney(); cashLabel.text = money.ToString(); }
				// The flag stays set until a multiplayer Account is found, so the refresh retries
				// each frame.
				updateMoney = false;
			}
		}
	}
}
