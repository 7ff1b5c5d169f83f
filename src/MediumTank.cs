using UnityEngine;

public class MediumTank : Tank {

	public MediumTank() {}

	// Use this for initialization
	public virtual void Awake () {

		//Set values that are not affected by armor and weight
		FireSpeed = 500.0f;
		FireRange = 42.0f;
		
		ClassType = "Medium Tank";

		TankName = name;
	}
	
	void Start () {

	}

	void Update () {
		
	}


}
