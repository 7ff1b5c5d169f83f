/*
 * Gives the fifth medium tank its stats when it wakes. The base Awake sets fire speed, range,
 * class and name first, then saved upgrade levels load and fixed values follow.
 */
using UnityEngine;

public class MediumTank5 : MediumTank {

	public MediumTank5() {}

	// Use this for initialization
	public override void Awake () {
		base.Awake ();
		// Keys join the object name with a stat word, and a level never saved reads as 0.
		ArmorUpgrade = PlayerPrefs.GetInt (gameObject.name + "Armor", 0);
		DamageUpgrade = PlayerPrefs.GetInt (gameObject.name + "Damage", 0);
		SpeedUpgrade = PlayerPrefs.GetInt (gameObject.name + "Speed", 0);
		FireRateUpgrade = PlayerPrefs.GetInt (gameObject.name + "FireRate", 0);
		MobilityUpgrade = PlayerPrefs.GetInt (gameObject.name + "Mobility", 0);
		TurretRotationSpeed = 2.14f;
		TankRotationSpeed = 0.64f;
		m_Weight = 25.0f;
		m_Armor = 58.2f;
		m_Power = 230.0f;
		m_MaxSpeed = 38.6f;
		m_FireDamage = 26.6f;
		m_FireRate = 2.8f;
	}
	
	void Start () {

	}

	void Update () {
		
	}


}
