/*
 * Gives the fourth medium tank its stats when it wakes. The base Awake sets fire speed, range,
 * class and name first, then saved upgrade levels load and the fixed values follow.
 */
using UnityEngine;

public class MediumTank4 : MediumTank {

	public MediumTank4() {}

		// Use this for initialization
	public override void Awake () {
		base.Awake ();
		// Keys join the object name with a stat word, and a level never saved reads as 0.
		ArmorUpgrade = PlayerPrefs.GetInt (gameObject.name + "Armor", 0);
		DamageUpgrade = PlayerPrefs.GetInt (gameObject.name + "Damage", 0);
		SpeedUpgrade = PlayerPrefs.GetInt (gameObject.name + "Speed", 0);
		FireRateUpgrade = PlayerPrefs.GetInt (gameObject.name + "FireRate", 0);
		MobilityUpgrade = PlayerPrefs.GetInt (gameObject.name + "Mobility", 0);
		TurretRotationSpeed = 1.98f;
		TankRotationSpeed = 0.58f;
		m_Weight = 25.0f;
		m_Armor = 54.9f;
		m_Power = 222.5f;
		m_MaxSpeed = 36.2f;
		m_FireDamage = 24.2f;
		m_FireRate = 3.15f;
	}
	
	void Start () {

	}

	void Update () {
		
	}


}
