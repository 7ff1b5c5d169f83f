/*
 * Stores the upgrade increments for one tank type in private fields. The SetX methods write them
 * and the matching GetX methods read them back. Nothing is computed here, so each getter returns
 * the last value stored, or zero (null for the type) if its setter was never called.
 */
using UnityEngine;

public class UpgradeIncrements : MonoBehaviour {
	
	string tankType;
	float armorIncrement;
	float damageIncrement;
	float speedIncrement;
	float fireRateIncrement;
	float mobilityIncrement;
	float turretRotationSpeedIncrement;
	float tankRotationSpeedIncrement;
	float fireSpeed;
	float fireRange;


	public void SetType(string type) {
		tankType = type;
	}
	
	public void SetArmor(float value){
		armorIncrement = value;
	}
	
	public void SetDamage(float value){
		damageIncrement = value;
	}
	
	public void SetSpeed(float value){
		speedIncrement = value;
	}
	
	public void SetFireRate(float value){
		fireRateIncrement = value;
	}
	
	public void SetMobility(float value){
		mobilityIncrement = value;
	}

	public void SetTurretRotationSpeed(float value){
		turretRotationSpeedIncrement = value;
	}

	public void SetTankRotationSpeed(float value){
		tankRotationSpeedIncrement = value;
	}

	/// <summary>
	/// This GetType hides object.GetType. Called through an UpgradeIncrements reference it returns
	/// the stored type string, but called through object it still returns the runtime Type.
	/// </summary>
	public string GetType(){
		return tankType;
	}

	public float GetArmor(){
		return armorIncrement;
	}
	
	public float GetDamage(){
		return damageIncrement;
	}
	
	public float GetSpeed(){
		return speedIncrement;
	}
	
	public float GetFireRate(){
		return fireRateIncrement;
	}
	
	public float GetMobility(){
		return mobilityIncrement;
	}

	public float GetTurretRotationSpeed(){
		return turretRotationSpeedIncrement;
	}
	
	public float GetTankRotationSpeed(){
		return tankRotationSpeedIncrement;
	}

	/// <summary>
	/// Removes only this component, not its GameObject. The inner call resolves to Unity's
	/// Destroy(Object), because it passes an argument and this method takes none.
	/// </summary>
	public void Destroy() {
		Destroy(this);
	}

	
}
