using UnityEngine;

public class ErrorScript : MonoBehaviour {

	private float aliveTimer;
	// Use this for initialization
	void Start () {
	
		// Lifetime in seconds, so the pop-up removes itself four seconds after Start.
		aliveTimer=4;
	}
	
	// Update is called once per frame
	void Update () {
	
		aliveTimer-=Time.deltaTime;

		if(aliveTimer<=0)
			Destroy(gameObject);
	}
}
