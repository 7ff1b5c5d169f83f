/*
 * Gives the second light tank its stats when it wakes. The base Awake sets fire speed, range,
 * class and name first, then saved upgrade levels load and fixed values follow.
 */
using UnityEngine;

public class LightTank2 : LightTank {

	public LightTank2() {}

	// Use this for initialization
	public override void Awake () {
		base.Awake ();
		// Keys join the object name with a stat word, and a level never saved reads as 0.
		ArmorUpgrade = PlayerPrefs.GetInt (gameObject.name + "Armor", 0);
		DamageUpgrade = PlayerPrefs.GetInt (gameObject.name + "Damage", 0);
		SpeedUpgrade = PlayerPrefs.GetInt (gameObject.name + "Speed", 0);
		FireRateUpgrade = PlayerPrefs.GetInt (gameObject.name + "FireRate", 0);
		MobilityUpgrade = PlayerPrefs.GetInt (gameObject.name + "Mobility", 0);
		TurretRotationSpeed = 5.2f;
		TankRotationSpeed = 0.68f;
		m_Weight = 10.0f;	
		m_Armor = 31.4f;
		m_Power = 83.5f;
		m_MaxSpeed = 51.3f;
		m_FireDamage = 13.3f;
		m_FireRate = 3.2f;
	}
	
	void Start () {

	}

	void Update () {
		
	}


}
