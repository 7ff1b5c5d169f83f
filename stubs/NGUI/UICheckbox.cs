// Stand-in for NGUI's UICheckbox: a tick box. A click toggles it; a changed state is sent to
// eventReceiver as functionName(bool), whoever set it (the user, through the host, or a script).
using UnityEngine;

public class UICheckbox : MonoBehaviour {

	public GameObject eventReceiver;
	public string functionName = "";
	/// <summary>The state before anything sets isChecked.</summary>
	public bool startsChecked = true;

	bool mChecked;
	bool mSet = false;
	bool mSending = false;

	public bool isChecked {
		get { return mSet ? mChecked : startsChecked; }
		set {
			bool old = isChecked;
			mChecked = value;
			mSet = true;
			if (value == old || mSending) return;
			// A receiver that sets the state again while being told of it is not told a second time.
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) {
				mSending = true;
				try {
					eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
				} finally {
					mSending = false;
				}
			}
		}
	}

	void OnClick () {
		if (enabled) isChecked = !isChecked;
	}
}
