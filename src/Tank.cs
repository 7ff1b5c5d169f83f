/*
 * Holds a tank's stats, upgrade levels, shop data and purchasable skins behind plain get/set
 * properties. Subclasses fill in the stats during their Awake. ResetValues zeroes only the five
 * upgrade counters and leaves the base stats untouched. The skin list is created lazily, either in
 * Start or on the first AddSkin call, so TankSkins returns null until one of them has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tank : MonoBehaviour {
	/// <summary>
	/// One purchasable skin with its price in each of two currencies. Because it is a struct, a
	/// copy read from the list can be changed without altering the stored entry.
	/// </summary>
	public struct SkinInfo {
		public string skinName;
		public int softCurrencyCost;
		public int hardCurrencyCost;
	}
	protected float m_Armor;
	protected float m_Power;
	protected float m_MaxSpeed;
	protected float m_FireDamage;
	protected float m_FireRate;
	protected float m_Weight;
	protected float m_TurretRotationSpeed;
	protected float m_TankRotationSpeed;
	protected int m_ArmorUpgrade;
	protected int m_DamageUpgrade;
	protected int m_SpeedUpgrade;
	protected int m_FireRateUpgrade;
	protected int m_MobilityUpgrade;
	/// <summary>
	/// Cost, upgrade and required tank are private, so subclasses reach them only through the
	/// properties.
	/// </summary>
	private 	int m_Cost;
	private 	int m_Upgrade;
	private 	int m_RequiredTank;
	/// <summary>
	/// Stays null until Start or AddSkin creates it.
	/// </summary>
	private List<SkinInfo> tankSkins;
	protected float m_FireSpeed;
	protected float m_FireRange;
	protected string m_ClassType;
	protected string m_TankName;
	protected int m_ID;
	protected int m_Tier;
	
	public Tank() {}
	
	public float Weight{
		get{ return m_Weight; }
		set{ m_Weight = value; }
	}

	public float Armor{
		get{ return m_Armor; }
		set{ m_Armor = value; }
	}
	
	public float Power{
		get{ return m_Power; }
		set{ m_Power = value; }
	}
	
	public float MaxSpeed{
		get{ return m_MaxSpeed; }
		set{ m_MaxSpeed = value; }
	}
	
	public float FireDamage{
		get{ return m_FireDamage; }
		set{ m_FireDamage = value; }
	}
	
	public float FireRate{
		get{ return m_FireRate; }
		set{ m_FireRate = value; }
	}

	public float TurretRotationSpeed{
		get{ return m_TurretRotationSpeed; }
		set{ m_TurretRotationSpeed = value; }
	}
	
	public float TankRotationSpeed{
		get{ return m_TankRotationSpeed; }
		set{ m_TankRotationSpeed = value; }
	}

	public int Cost{
		get{ return m_Cost; }
		set{ m_Cost = value; }
	}

	public int Upgrade{
		get{ return m_Upgrade; }
		set{ m_Upgrade = value; }
	}

	public int RequiredTank{
		get{ return m_RequiredTank; }
		set{ m_RequiredTank = value; }
	}
	
	/// <summary>
	/// The setter replaces the list reference outright. After null is assigned, the next AddSkin
	/// call creates a fresh list.
	/// </summary>
	public List<SkinInfo> TankSkins{
		get{ return tankSkins; }
		set{ tankSkins = value; }
	}
	
	public int ArmorUpgrade{
		get{ return m_ArmorUpgrade; }
		set{ m_ArmorUpgrade = value; }
	}
	
	public int DamageUpgrade{
		get{ return m_DamageUpgrade; }
		set{ m_DamageUpgrade = value; }
	}
	
	public int SpeedUpgrade{
		get{ return m_SpeedUpgrade; }
		set{ m_SpeedUpgrade = value; }
	}
	
	public int FireRateUpgrade{
		get{ return m_FireRateUpgrade; }
		set{ m_FireRateUpgrade = value; }
	}
	
	public int MobilityUpgrade{
		get{ return m_MobilityUpgrade; }
		set{ m_MobilityUpgrade = value; }
	}

	public float FireRange{
		get { return m_FireRange; }
		set { m_FireRange = value; }
	}
	
	public float FireSpeed{
		get { return m_FireSpeed; }
		set { m_FireSpeed = value; }
	}
	
	public string ClassType{
		get { return m_ClassType; }
		set { m_ClassType = value; }
	}

	public string TankName{
		get { return m_TankName; }
		set { m_TankName = value; }
	}
	
	public int ID{
		get { return m_ID; }
		set { m_ID = value; }
	}

	public int Tier{
		get{ return m_Tier; }
		set{ m_Tier = value; }
	}

	// Use this for initialization
	void Start () {
			// Checking for null keeps any skins that AddSkin added before Start, rather than
			// discarding them.
			if (tankSkins == null) {
				tankSkins = new List<Tank.SkinInfo>();
			}
	}

	void Update () {
		
	}

	/// <summary>
	/// Clears the upgrade levels only, so armor, damage and the other stats keep the values Awake
	/// assigned.
	/// </summary>
	public void ResetValues() {
		ArmorUpgrade = 0;
		DamageUpgrade = 0;
		SpeedUpgrade = 0;
		FireRateUpgrade = 0;
		MobilityUpgrade = 0;
	}

	public void AddSkin(string skinName, int softCurrencyCost, int hardCurrencyCost) {
		// Each field is assigned before the struct is used, which makes it definitely assigned
		// without a constructor call.
		SkinInfo skin;
		skin.skinName = skinName;
		skin.softCurrencyCost = softCurrencyCost;
		skin.hardCurrencyCost = hardCurrencyCost;
		// Creating the list here covers calls made before Start has run.
		if (tankSkins == null) {
			tankSkins = new List<SkinInfo>();
		}
		// Nothing checks for duplicates, so a skin name added twice appears twice.
		tankSkins.Add(skin);
	}
}
