/*
 * On click, sends the message named by functionName to target first and then switches screens,
 * taking a ScreenSwitchTrigger from this object if none was assigned.
 */
using UnityEngine;

public class CancelAndCallScreenSwitchTrigger : MonoBehaviour {

	public ScreenSwitchTrigger	screenSwitchTrigger;
	public GameObject			target;
	public string				functionName = string.Empty;

	// Use this for initialization
	void Start () {}
	void Update () {}

	void OnClick() {
		if (screenSwitchTrigger == null) { screenSwitchTrigger = GetComponent<ScreenSwitchTrigger>(); }
		target.SendMessage(functionName);
		screenSwitchTrigger.SetScreen();
	}
}
