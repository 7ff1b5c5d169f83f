/*
 * Fills a stat panel for one Tank. Each label shows the value over its maximum, and each slider is
 * the value divided by the maximum, written as 1/(max/value). Mobility is derived as power divided
 * by weight, times 2, times rotation speed.
 */
using UnityEngine;

public class TankStats : MonoBehaviour 
{
	public UILabel tankName;
	
	public UILabel c_armor;
	public UILabel c_fireDamage;
	public UILabel c_fireRate;
	public UILabel c_maxSpeed;
	public UILabel c_mobility;
	
	public UISlider armor;
	public UISlider fireDamage;
	public UISlider fireRate;
	public UISlider maxSpeed;
	public UISlider mobility;
	
	public float maxArmor = 120f;
	public float maxFireDamage = 40f;
	public float maxFireRate = 2.05f;
	public float maxFireSpeed = 1500f;
	public float maxMaxSpeed = 64.2f;
	public float maxPower = 1000f;
	public float maxWeight = 150f;
	public float maxMobility = 20.68f;
		
	// Use this for initialization
	public void InitializeLabels ()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void FillLabels(Tank _vTank)
	{
		// General information
		if(_vTank.TankName == "Marmon-Herrington CTLS")
			tankName.text = "M-H CTLS";
		else
			tankName.text = _vTank.TankName.Replace("_", " ");

		// Tank General Information
		c_armor.text = "  " + _vTank.Armor + " / " + maxArmor;
		armor.sliderValue = 1f / (maxArmor/_vTank.Armor);
		
		c_fireDamage.text = "  " + _vTank.FireDamage + " / " + maxFireDamage;
		fireDamage.sliderValue = 1f / (maxFireDamage/_vTank.FireDamage);
		
		c_fireRate.text = "  " + _vTank.FireRate;
		// Fire rate is inverted, so a lower value fills the bar more; for example, a rate of 4.1
		// against 2.05 gives 0.5.
		fireRate.sliderValue = 1f / (_vTank.FireRate/maxFireRate);
		
		c_maxSpeed.text = "  " + _vTank.MaxSpeed + " / " + maxMaxSpeed;
		maxSpeed.sliderValue = 1f / (maxMaxSpeed/_vTank.MaxSpeed);
		
		float mob = (_vTank.Power/_vTank.Weight) * 2f * _vTank.TankRotationSpeed;
		
		c_mobility.text = "  " + mob.ToString("F2") + " / " + maxMobility.ToString("F2");
		mobility.sliderValue = 1f / (maxMobility/mob);
	}
}
