using UnityEngine;

public class HeavyTank : Tank {

	public HeavyTank() {}

	// Use this for initialization
	public virtual void Awake () {

		//Set values that are not affected by armor and weight
		FireSpeed = 500.0f;
		FireRange = 56.0f;

		ClassType = "Heavy Tank";

		TankName = name;
	}
	
	void Start () {

	}

	void Update () {
		
	}


}
