// Stand-in for NGUI's UIInput: a one-line text field shown on its label. Selected(true) gives it
// the keyboard; Enter (Return or KeypadEnter) while selected submits the text, as does the host's
// Submit: functionName is sent with the text to eventReceiver (its own object when none is set).
using UnityEngine;

public class UIInput : MonoBehaviour {

	public UILabel label;
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";
	public bool selected = false;

	string mText = "";

	/// <summary>The typed text; it shows on label.</summary>
	public string text {
		get { return mText; }
		set {
			mText = value ?? "";
			if (label != null) label.text = mText;
		}
	}

	/// <summary>Gives the field the keyboard (true) or takes it away (false).</summary>
	public void Selected (bool isSelected) {
		selected = isSelected;
	}

	void Update () {
		if (selected && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))) Submit();
	}

	/// <summary>For the host: the user types newText into the field and presses Enter.</summary>
	public void Submit (string newText) {
		text = newText;
		Submit();
	}

	void Submit () {
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = (eventReceiver != null) ? eventReceiver : gameObject;
		receiver.SendMessage(functionName, mText, SendMessageOptions.DontRequireReceiver);
	}
}
