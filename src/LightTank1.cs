/*
 * Gives the first light tank its stats when it wakes. The base Awake sets fire speed, range, class
 * and name first, then saved upgrade levels load and fixed values follow.
 */
using UnityEngine;

public class LightTank1 : LightTank {

	public LightTank1() {}

// Use this for initialization
	public override void Awake () {
		base.Awake ();
		// Keys join the object name with a stat word, and a level never saved reads as 0.
		ArmorUpgrade = PlayerPrefs.GetInt (gameObject.name + "Armor", 0);
		DamageUpgrade = PlayerPrefs.GetInt (gameObject.name + "Damage", 0);
		SpeedUpgrade = PlayerPrefs.GetInt (gameObject.name + "Speed", 0);
		FireRateUpgrade = PlayerPrefs.GetInt (gameObject.name + "FireRate", 0);
		MobilityUpgrade = PlayerPrefs.GetInt (gameObject.name + "Mobility", 0);
		TurretRotationSpeed = 4.5f;
		TankRotationSpeed = 0.6f;
		m_Weight = 10.0f;
		m_Armor = 28.0f;
		m_Power = 78.0f;
		m_MaxSpeed = 48.0f;
		m_FireDamage = 12.0f;
		m_FireRate = 3.5f;
	}
	
	void Start () {

	}

	void Update () {
		
	}


}
