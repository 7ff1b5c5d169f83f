using UnityEngine;

/// <summary>
/// Holds an amount label and an amount value. Start and Update do nothing.
/// </summary>
public class PurchaseAmountScript : MonoBehaviour {
	
	public UILabel amountLabel;
	public int iphoneAmount;
	
	// Use this for initialization
	void Start () {}
	// Update is called once per frame
	void Update () {}
}
