// Stand-in for NGUI's UISlider: a value from 0 to 1 that the user drags. With numberOfSteps > 1
// the value snaps to that many evenly spaced steps. A changed value is sent to eventReceiver as
// functionName(float), whoever set it (the user, through the host, or a script).
using UnityEngine;

public class UISlider : MonoBehaviour {

	public GameObject eventReceiver;
	public string functionName = "";
	public int numberOfSteps = 0;
	/// <summary>The size of the slider's bar at value 1 (NGUI's foreground size).</summary>
	public Vector2 fullSize = new Vector2(1f, 1f);
	/// <summary>The current value; set it through sliderValue so the change is sent.</summary>
	public float rawValue = 1f;

	bool mSending = false;

	public float sliderValue {
		get { return rawValue; }
		set {
			float v = value;
			if (v < 0f) v = 0f;
			else if (v > 1f) v = 1f;
			if (numberOfSteps > 1) {
				float steps = numberOfSteps - 1;
				v = (float)System.Math.Round(v * steps) / steps;
			}
			if (v == rawValue) return;
			rawValue = v;
			// A receiver that sets the value again while being told of it is not told a second time.
			if (mSending) return;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) {
				mSending = true;
				try {
					eventReceiver.SendMessage(functionName, rawValue, SendMessageOptions.DontRequireReceiver);
				} finally {
					mSending = false;
				}
			}
		}
	}
}
