using UnityEngine;

public class LightTank : Tank {

	public LightTank() {}

	// Use this for initialization
	public virtual void Awake () {

		//Set values that are not affected by armor and weight
		FireSpeed = 500.0f;
		FireRange = 28.0f;

		ClassType = "Light Tank";

		TankName = name;
	}
	
	void Start () {

	}

	void Update () {
		
	}


}
