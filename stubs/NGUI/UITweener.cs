// Stand-in for NGUI's UITweener: the base of the tweens. An enabled tween runs in game time, one
// step each Update, from its start (factor 0) to its end (factor 1) over duration seconds, or back
// when played in reverse. A tween that reaches its end disables itself and sends callWhenFinished
// (with the tween) to eventReceiver.
using UnityEngine;

public abstract class UITweener : MonoBehaviour {

	public float duration = 1f;
	/// <summary>A number the scripts group tweens by (MenuManager: 1 = in, 2 = out).</summary>
	public int tweenGroup = 0;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor = 0f;
	bool mForward = true;

	/// <summary>Starts the tween forward (from towards to) or in reverse, from where it stands.</summary>
	public void Play (bool forward) {
		mForward = forward;
		enabled = true;
	}

	/// <summary>Puts the tween back at the start of its current direction.</summary>
	public void Reset () {
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor, false);
	}

	void Update () {
		float step = (duration > 0f) ? Time.deltaTime / duration : 1f;
		mFactor += mForward ? step : -step;

		if (mFactor >= 1f || mFactor <= 0f) {
			mFactor = (mFactor >= 1f) ? 1f : 0f;
			Sample(mFactor, true);
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) {
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
		} else {
			Sample(mFactor, false);
		}
	}

	/// <summary>Applies the tween at that factor (0 start, 1 end).</summary>
	public void Sample (float factor, bool isFinished) {
		float f = factor;
		if (f < 0f) f = 0f;
		else if (f > 1f) f = 1f;
		OnUpdate(f, isFinished);
	}

	protected abstract void OnUpdate (float factor, bool isFinished);
}
