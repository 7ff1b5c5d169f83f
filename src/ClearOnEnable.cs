using UnityEngine;

public class ClearOnEnable : MonoBehaviour {

	/// <summary>
	/// Clears the label each time the object is shown.
	/// </summary>
	void OnEnable() {
		GetComponent<UILabel>().text = string.Empty;
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
