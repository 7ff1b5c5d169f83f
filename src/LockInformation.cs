/*
 * Keeps one garage tank tab's lock and for-sale state and shows it through the tab's tint, price
 * tag and icon sprite. The state is saved in PlayerPrefs under the GameObject name plus "Locked"
 * or "Buy". FindBuyInfo loads that state and redraws the tab. DisablePrice puts the tank up for
 * sale, and BuyTank unlocks it when the money is enough. ChangeState is the one place that sets
 * locked together with the grey or white tint.
 */
using UnityEngine;
using System;

public class LockInformation : MonoBehaviour 
{
	public bool locked;
	public GameObject buyInfo;
	public bool buy;
	public int price;
	public bool skipPlayerPrefs;
	public enum Type {Light, Medium, Heavy, Artillery};
	public GameObject tankIcon;
	public UISlicedSprite tankSprite;
	public Vector3 scale;
	public Type tankType;
	public int tierNumber = -1;

	public string tankInfoName = "AddName";

	public void FindBuyInfo()
	{
		// check for account
		Account acc = (Account)FindObjectOfType(typeof(Account));
		if(acc == null)
			return;

		if(!skipPlayerPrefs)
		{
			// When a key is missing, locked defaults to 1 and buy to 0, so a tank with no saved
			// state shows as locked and not for sale.
			locked = Convert.ToBoolean(PlayerPrefs.GetInt(gameObject.name + "Locked",1));
			buy = Convert.ToBoolean(PlayerPrefs.GetInt(gameObject.name + "Buy",0));		
		}

		// The tier is the digit after the first character, so "T3_Medium_Tank" gives 3; a name
		// without a digit there makes int.Parse throw.
		tierNumber = int.Parse( gameObject.name.Substring(1,1).ToString());

		ChangeState(locked);

		if(buyInfo == null)
		{
			buyInfo = GameObject.Find(gameObject.name + "_Buy");
		}

		// In single-player the price tag stays hidden, even for a tank that is for sale.
		if(buy && !acc.GetSinglePlayer())
		{
			buyInfo.SetActive(true);
			buyInfo.GetComponentInChildren<UILabel>().text = price.ToString();
		}
		else
		{
			buyInfo.SetActive(false);
		}

		tankSprite = tankIcon.GetComponent<UISlicedSprite>();

		string spriteName;
		if(buy && locked)
		{
			if(!acc.GetSinglePlayer())
				spriteName = tankType.ToString() + "_unlocked";
			else
				spriteName = tankType.ToString() + "_locked";
		}
		else if(!buy && locked)
		{
			spriteName = tankType.ToString() + "_locked";
		}
		else
		{
			spriteName = tankType.ToString() + "_purchased";
		}
		tankSprite.spriteName = spriteName;
		Rect r = tankSprite.sprite.inner;
		Vector3 s = tankIcon.transform.localScale;
		// Stores the ratio of the sprite's inner size to the old scale; for example, an inner
		// width of 128 with a scale of 64 gives 2. The icon is then resized to the sprite's inner
		// size.
		scale.x = r.width/s.x;
		scale.y = r.height/s.y;
		scale.z = 1f;
		tankIcon.transform.localScale = new Vector3(r.width,r.height,0f);
	}

	// makes the tank available for purchase
	public void DisablePrice()
	{
		buy = true;
		buyInfo.SetActive(true);
		PlayerPrefs.SetInt(gameObject.name + "Buy", Convert.ToInt32(buy));

		string spriteName = tankType.ToString() + "_unlocked";
		tankSprite.spriteName = spriteName;
		Rect r = tankSprite.sprite.inner;
		tankIcon.transform.localScale = new Vector3(r.width,r.height,0f);
	}

	/// <summary>
	/// Returns the money left, or -1 when it is not enough; an exact payment returns 0. Lock and
	/// for-sale state are not checked here.
	/// </summary>
	public int BuyTank(int money)
	{
		// check if the player has enough money to buy that tank
		if (money - price >= 0)
		{
			// we buy the tank!!!
			buy = false;
			buyInfo.SetActive(false);
			PlayerPrefs.SetInt(gameObject.name + "Buy", Convert.ToInt32(buy));
			ChangeState(false);
			// This runs after ChangeState(false), so the saved value is 0.
			PlayerPrefs.SetInt(gameObject.name + "Locked", Convert.ToInt32(locked));

			string spriteName = tankType.ToString() + "_purchased";
			tankSprite.spriteName = spriteName;
			Rect r = tankSprite.sprite.inner;
			tankIcon.transform.localScale = new Vector3(r.width,r.height,0f);

			// deduct the amount paid
			return money - price;
		}
		else
		{
			return -1;
		}
	}

	void ChangeState(bool _state)
	{
		locked = _state;
		if(locked)		
		{
			GetComponentInChildren<UISlicedSprite>().color = Color.grey;
			GetComponent<UIButton>().defaultColor = Color.grey;
		}
		else
		{
			GetComponentInChildren<UISlicedSprite>().color = Color.white;
			GetComponent<UIButton>().defaultColor = Color.white;
		}
	}
}
