/*
 * Gives the first medium tank its stats when it wakes. The base Awake sets fire speed, range,
 * class and name first, then saved upgrade levels load and fixed values follow.
 */
using UnityEngine;

public class MediumTank1 : MediumTank {

	public MediumTank1() {}

	// Use this for initialization
	public override void Awake () {
		base.Awake ();
		// Keys join the object name with a stat word, and a level never saved reads as 0.
		ArmorUpgrade = PlayerPrefs.GetInt (gameObject.name + "Armor", 0);
		DamageUpgrade = PlayerPrefs.GetInt (gameObject.name + "Damage", 0);
		SpeedUpgrade = PlayerPrefs.GetInt (gameObject.name + "Speed", 0);
		FireRateUpgrade = PlayerPrefs.GetInt (gameObject.name + "FireRate", 0);
		MobilityUpgrade = PlayerPrefs.GetInt (gameObject.name + "Mobility", 0);
		TurretRotationSpeed = 1.5f;
		TankRotationSpeed = 0.4f;
		m_Weight = 25.0f;
		m_Armor = 45.0f;
		m_Power = 200.0f;
		m_MaxSpeed = 29.0f;
		m_FireDamage = 18.0f;
		m_FireRate = 4.2f;
	}
	
	void Start () {

	}

	void Update () {
		
	}


}
