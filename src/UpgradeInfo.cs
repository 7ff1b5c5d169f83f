/*
 * Holds one upgrade button's state and applies it to the button's visuals. Setting Cost also
 * writes the number into costLabel. Callers change Selected and Confirmed, then call UpdateState
 * to show them: a confirmed upgrade gets the purchased sprite and hides its cost, coin icon and
 * collider. Otherwise the icon, label and collider are shown, with a selected or locked sprite.
 */
using UnityEngine;

public class UpgradeInfo : MonoBehaviour {
	
	public string type = "";
	public int number = -1;
	
	private UpgradeInfo requiredUpgrade = null;
	private UpgradeInfo nextUpgrade = null;
	
	public UISlicedSprite coinIcon;
	
	private bool selected = false;
	private bool confirmed = false;
	
	public UISlicedSprite buttonSprite;
	public UILabel costLabel;
	private int cost = -1;
	
	#region properties
	
	public int Cost
	{
		get
		{
			return cost;
		}
		set
		{
			cost = value;
			// costLabel must be assigned before Cost is set, since the setter writes to it.
			costLabel.text = cost.ToString();
		}
	}
	
	public UpgradeInfo RequiredUpgrade
	{
		set
		{
			requiredUpgrade = value;	
		}
	}
	
	public string UpgradeType
	{
		get
		{
			return type;
		}
		set
		{
			type = value;
		}
	}
	
	public int UpgradeNumber
	{
		get
		{
			return number;
		}
		set
		{
			number = value;
		}
	}
	
	
	public bool Selected
	{
		get
		{
			return selected;
		}
		set
		{
			selected = value;
		}
	}	
	
	public bool Confirmed
	{
		get
		{
			return confirmed;
		}
		set
		{
			confirmed = value;
		}
	}
	
	#endregion 
	
	#region methods
	
	public void UpdateState() {
		if ( confirmed ) {
			
			buttonSprite.spriteName = "upgrade_purchased";
			costLabel.enabled = false;
			// UpdateState expects a BoxCollider on this object; turning it off stops further
			// clicks on a purchased upgrade.
			gameObject.GetComponent<BoxCollider>().enabled = false;
			coinIcon.enabled = false;
			
		} else {
			
			coinIcon.enabled = true;
			costLabel.enabled = true;
			if ( selected ) {
				buttonSprite.spriteName = "upgrade_selected";
			} else {
				buttonSprite.spriteName = "upgrade_locked";
			}
			gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		
	}
	
	#endregion

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
