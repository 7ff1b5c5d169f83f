// Stand-in for NGUI's UIButtonMessage: joins a button to a script. When the button gets OnClick
// (as the host's click sends it), it sends functionName to target (its own object when no target is
// set), passing the button's GameObject.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour {

	public GameObject target;
	public string functionName;

	void OnClick () {
		if (enabled) Send();
	}

	void Send () {
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = (target != null) ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
