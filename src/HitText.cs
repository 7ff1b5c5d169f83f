using UnityEngine;

/// <summary>
/// The damage number over a hit tank (made by Shared.ShowHitText, which sets the text, the colour
/// and the scale). It rises, fades and then removes the object it came with.
/// </summary>
public class HitText : MonoBehaviour {
	public UILabel hitText;
	public Vector3 textScale = Vector3.one;
	public float riseSpeed = 2f;
	public float showTime = 0.5f;
	public float fadeTime = 1f;
	private float timer = 0f;

	void Update () {
		timer += Time.deltaTime;
		Transform top = Top();
		top.localPosition += Vector3.up * riseSpeed * Time.deltaTime;
		// It swells a little while it shows, then keeps the size ShowHitText gave it.
		float grow = timer < showTime ? 1f + 0.25f * (timer / showTime) : 1.25f;
		top.localScale = textScale * grow;
		if (timer > showTime && hitText != null) {
			Color c = hitText.color;
			c.a = Mathf.Clamp01(1f - (timer - showTime) / fadeTime);
			hitText.color = c;
		}
		if (timer >= showTime + fadeTime) {
			Destroy(top.gameObject);
		}
	}

	/// <summary>
	/// The object ShowHitText made: this one or the ancestor just below the tank it hangs on
	/// (this one when it hangs on no tank).
	/// </summary>
	private Transform Top() {
		Transform top = transform;
		while (top.parent != null) {
			if (top.parent.GetComponent<Shared>() != null) {
				return top;
			}
			top = top.parent;
		}
		return transform;
	}
}
