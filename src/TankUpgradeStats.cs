/*
 * Shows a tank's base stats on the first slider of each pair and a preview with selected upgrades
 * on the second. SetValues fills both; ShowUpgradeChange then rewrites only the second sliders and
 * the labels. _infos is read as five blocks of five: armor, speed, damage, fire rate and mobility.
 * Each selected entry adds one increment, and entries past index 24 are ignored. For example,
 * armor 60 with an increment of 5 and three selected gives 75, and a slider of 75/120 = 0.625.
 */
using UnityEngine;
using System.Collections.Generic;

public class TankUpgradeStats : MonoBehaviour 
{
	public UILabel m_name;

	public UILabel c_armor;
	public UILabel c_fireDamage;
	public UILabel c_fireRate;
	public UILabel c_maxSpeed;
	public UILabel c_mobility;
	
	public UISlider armor;
	public UISlider armor2;

	public UISlider maxSpeed;
	public UISlider maxSpeed2;

	public UISlider fireDamage;
	public UISlider fireDamage2;

	public UISlider fireRate;
	public UISlider fireRate2;

	public UISlider mobility;
	public UISlider mobility2;

	public float maxArmor = 120f;
	public float maxFireDamage = 40f;
	public float maxFireRate = 2.05f;
	public float maxFireSpeed = 1500f;
	public float maxMaxSpeed = 64.2f;
	public float maxPower = 1000f;
	public float maxWeight = 150f;
	public float maxMobility = 20.68f;
		
	// Use this for initialization
	public void Initialize ()
	{
	}

	public void SetValues(Tank _tank)
	{
		m_name.text = _tank.TankName;

		// setting base values
		c_armor.text = _tank.Armor + " / " + maxArmor;
		armor.sliderValue = 1f / (maxArmor/_tank.Armor);
		// The preview slider starts equal to the base, so no change shows until ShowUpgradeChange
		// runs.
		armor2.sliderValue = armor.sliderValue;
		
		c_fireDamage.text = _tank.FireDamage + " / " + maxFireDamage;
		fireDamage.sliderValue = 1f / (maxFireDamage/_tank.FireDamage);
		fireDamage2.sliderValue = fireDamage.sliderValue;

		c_fireRate.text = _tank.FireRate.ToString();
		// Inverted like TankStats: a lower fire-rate value gives a fuller bar.
		fireRate.sliderValue = 1f / (_tank.FireRate/maxFireRate);
		fireRate2.sliderValue = fireRate.sliderValue;

		c_maxSpeed.text = _tank.MaxSpeed + " / " + maxMaxSpeed;
		maxSpeed.sliderValue = 1f / (maxMaxSpeed/_tank.MaxSpeed);
		maxSpeed2.sliderValue = maxSpeed.sliderValue;
		
		float mob = (_tank.Power/_tank.Weight) * 2f * _tank.TankRotationSpeed;
		
		c_mobility.text = mob.ToString("F2") + " / " + maxMobility;
		mobility.sliderValue = 1f / (maxMobility/mob);	
		mobility2.sliderValue = mobility.sliderValue;
	}
	
	public void ShowUpgradeChange(List<UpgradeInfo> _infos, Tank _tank)
	{	
		// get current increment values
		Account account = (Account)FindObjectOfType(typeof(Account));
		// Picks the increments whose class name (UpgradeIncrements' own GetType) equals the tank's
		// ClassType. If none matches, incrementValues stays null and the math below throws.
		List<UpgradeIncrements> upInc = account.GetTankUpgradeIncrements();
		
		UpgradeIncrements incrementValues = null;
		for (int i = 0; i < upInc.Count; i++)
		{
			if (_tank.ClassType == upInc[i].GetType())
			{
				incrementValues = upInc[i];
				break;
			}
		}
		
		// calculate values
		Tank item = _tank;
		int armInc = 0, spdInc = 0, damInc = 0 , rptInc = 0, mobInc = 0;
		float[] final = new float[5];
		
		for (int j = 0; j < _infos.Count; j++)
		{
			if (j < 5) // armor
			{
				if (_infos[j].Selected)
					armInc++;
			}
			else if (j < 10) // speed
			{
				if (_infos[j].Selected)
					spdInc++;
			}
			else if (j < 15) // damage
			{
				if (_infos[j].Selected)
					damInc++;
			}
			else if (j < 20) // firerate
			{
				if (_infos[j].Selected)
					rptInc++;
			}
			else if (j < 25) // mobility
			{
				if (_infos[j].Selected)
					mobInc++;
			}
		}
					
		final[0] = item.Armor + (incrementValues.GetArmor() * armInc);
		final[1] = item.MaxSpeed + (incrementValues.GetSpeed() * spdInc);
		final[2] = item.FireDamage + (incrementValues.GetDamage() * damInc);
		// Subtracted because a lower rate fills the bar more; a rate of 3 with an increment of 0.2
		// and two selected gives 2.6, and a slider of about 0.79.
		final[3] = item.FireRate - (incrementValues.GetFireRate() * rptInc);
		// Mobility is rebuilt from the base power, weight and rotation speed, and then the
		// increments are added.
		final[4] = (_tank.Power/_tank.Weight) * 2f * _tank.TankRotationSpeed + (incrementValues.GetMobility() * mobInc);
		
		c_armor.text = final[0] + " / " + maxArmor;
		armor2.sliderValue = 1f / (maxArmor/final[0]);
		
		c_maxSpeed.text = final[1] + " / " + maxMaxSpeed;
		maxSpeed2.sliderValue = 1f / (maxMaxSpeed/final[1]);
		
		c_fireDamage.text = final[2] + " / " + maxFireDamage;
		fireDamage2.sliderValue = 1f / (maxFireDamage/final[2]);
		
		c_fireRate.text = final[3].ToString();
		fireRate2.sliderValue = 1f / (final[3]/maxFireRate);
		
		c_mobility.text = final[4].ToString("F2") + " / " + maxMobility;
		mobility2.sliderValue = 1f / (maxMobility/final[4]);
	}
	
	public void ConfirmUpgradeChange()
	{
	}
}
