/*
 * Gives one heavy tank its fixed stats when it wakes. The base Awake runs first, then the five
 * saved upgrade levels are read from player preferences.
 */
using UnityEngine;

public class HeavyTank5 : HeavyTank {

	public HeavyTank5() {}

	// Use this for initialization
	public override void Awake () {
		base.Awake ();
		// Each key is the object's name plus a stat word, so an object named HeavyTank5 reads
		// HeavyTank5Armor. A level that was never saved reads as 0.
		ArmorUpgrade = PlayerPrefs.GetInt (gameObject.name + "Armor", 0);
		DamageUpgrade = PlayerPrefs.GetInt (gameObject.name + "Damage", 0);
		SpeedUpgrade = PlayerPrefs.GetInt (gameObject.name + "Speed", 0);
		FireRateUpgrade = PlayerPrefs.GetInt (gameObject.name + "FireRate", 0);
		MobilityUpgrade = PlayerPrefs.GetInt (gameObject.name + "Mobility", 0);
		TurretRotationSpeed = 1.6f;
		TankRotationSpeed = 0.46f;
		m_Weight = 60.0f;
		m_Armor = 96.0f;
		m_Power = 570f;
		m_MaxSpeed = 30.0f;
		m_FireDamage = 35.8f;
		m_FireRate = 3.3f;
	}
	
	void Start () {

	}

	void Update () {

	}


}
