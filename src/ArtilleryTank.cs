using UnityEngine;

public class ArtilleryTank : Tank {

	public ArtilleryTank() {}

	// Use this for initialization
	public virtual void Awake () {

		//Set values that are not affected by armor and weight
		FireSpeed = 500.0f;
		FireRange = 84.0f;

		ClassType = "Artillery Tank";

		TankName = name;
	}
	
	void Start () {

	}

	void Update () {
		
	}


}
