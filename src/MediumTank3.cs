/*
 * Gives the third medium tank its stats when it wakes. The base Awake sets fire speed, range,
 * class and name first, then saved upgrade levels load and fixed values follow.
 */
using UnityEngine;

public class MediumTank3 : MediumTank {

	public MediumTank3() {}

	// Use this for initialization
	public override void Awake () {
		base.Awake ();
		// Keys join the object name with a stat word, and a level never saved reads as 0.
		ArmorUpgrade = PlayerPrefs.GetInt (gameObject.name + "Armor", 0);
		DamageUpgrade = PlayerPrefs.GetInt (gameObject.name + "Damage", 0);
		SpeedUpgrade = PlayerPrefs.GetInt (gameObject.name + "Speed", 0);
		FireRateUpgrade = PlayerPrefs.GetInt (gameObject.name + "FireRate", 0);
		MobilityUpgrade = PlayerPrefs.GetInt (gameObject.name + "Mobility", 0);
		TurretRotationSpeed = 1.82f;
		TankRotationSpeed = 0.52f;
		m_Weight = 25.0f;
		m_Armor = 51.6f;
		m_Power = 215.0f;
		m_MaxSpeed = 33.8f;
		m_FireDamage = 21.8f;
		m_FireRate = 3.5f;
	}
	
	void Start () {

	}

	void Update () {
		
	}


}
