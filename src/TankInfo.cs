using UnityEngine;

/// <summary>
/// One tank icon of the garage: the Tank it shows, its labels, and its look for an owned tank, a tank
/// for sale (buy) and a locked one (locked and not for sale). GarageManager clones the icon template
/// and sets Tank, Locked, Buy and UpgradeCount, then calls UpdateLabels and UpdateState.
/// </summary>
public class TankInfo : MonoBehaviour
{
	/// <summary>
	/// Highlight, lit while the icon is selected.
	/// </summary>
	public UISlicedSprite light;
	/// <summary>
	/// The icon's area: its local scale is the icon's size, which the icon's BoxCollider takes.
	/// </summary>
	public UISlicedSprite background;
	public UISlicedSprite lockIcon;
	public UILabel nameLabel;
	public UILabel tierLabel;
	public UILabel upgradeLabel;
	public UILabel priceLabel;

	public Color ownedColor = Color.white;
	public Color buyColor = Color.grey;
	public Color lockedColor = new Color(0.25f, 0.25f, 0.25f, 1f);

	public bool locked = false;
	public bool buy = false;

	private Tank tank;
	private int upgradeCount = 0;

	public Tank Tank
	{
		get { return tank; }
		set { tank = value; }
	}

	public bool Locked
	{
		get { return locked; }
		set { locked = value; }
	}

	public bool Buy
	{
		get { return buy; }
		set { buy = value; }
	}

	/// <summary>
	/// Upgrades bought for this tank, out of 25; 15 make the tanks that require it buyable.
	/// </summary>
	public int UpgradeCount
	{
		get { return upgradeCount; }
		set { upgradeCount = value; }
	}

	public void UpdateLabels ()
	{
		if (nameLabel != null)
			nameLabel.text = tank.TankName;
		if (tierLabel != null)
			tierLabel.text = "Tier " + tank.Tier + " " + tank.ClassType;
		if (upgradeLabel != null)
			upgradeLabel.text = upgradeCount + " / 25";
		if (priceLabel != null)
			priceLabel.text = tank.Cost.ToString();
	}

	/// <summary>
	/// Owned: full colour, no lock, no price. For sale: grey with its price. Locked: dark with the lock.
	/// </summary>
	public void UpdateState ()
	{
		bool forSale = buy;
		bool lockedOnly = locked && !buy;

		if (forSale)
			background.color = buyColor;
		else if (lockedOnly)
			background.color = lockedColor;
		else
			background.color = ownedColor;

		if (lockIcon != null)
			lockIcon.enabled = lockedOnly;

		if (priceLabel != null)
		{
			priceLabel.enabled = forSale;
			priceLabel.text = tank.Cost.ToString();
		}
	}
}
