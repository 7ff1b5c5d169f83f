// Stand-in for NGUI's UIButtonMessage: joins a button to a script. When the button gets its
// trigger event (OnClick, as the host's click sends it), it sends functionName to target (its own
// object when no target is set), passing the button's GameObject, and with includeChildren to
// every object under target as well.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour {

	public enum Trigger {
		OnClick,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	void OnClick () {
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void Send () {
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = (target != null) ? target : gameObject;
		if (includeChildren) {
			Transform[] all = receiver.GetComponentsInChildren<Transform>();
			for (int i = 0; i < all.Length; i++) {
				all[i].gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
			}
		} else {
			receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
