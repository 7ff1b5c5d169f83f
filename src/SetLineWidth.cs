using UnityEngine;

public class SetLineWidth : MonoBehaviour {
	
	public Transform targetBg;
	public UILabel inputLabel;
	public bool initializedOnce = false;

	public void Initialize() {
	}

	// Use this for initialization
	void Start () {
		if (!initializedOnce) { if (inputLabel == null) { inputLabel = GetComponent<UILabel>(); }
			if (inputLabel != null) {
				// Label wrap width follows the background's x scale in pixels, set only once it
				// succeeds.
				inputLabel.lineWidth = (int)targetBg.localScale.x; 
				initializedOnce = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
