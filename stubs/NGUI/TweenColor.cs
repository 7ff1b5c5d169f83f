// Stand-in for NGUI's TweenColor: tweens the colour of the widget on its object from `from` to `to`.
using UnityEngine;

public class TweenColor : UITweener {

	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate (float factor, bool isFinished) {
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null) return;
		widget.color = new Color(from.r + (to.r - from.r) * factor, from.g + (to.g - from.g) * factor,
			from.b + (to.b - from.b) * factor, from.a + (to.a - from.a) * factor);
	}

	/// <summary>
	/// Tweens go's widget from its current colour to color over duration seconds (the object's
	/// TweenColor, added when it has none); a duration of 0 or less sets the colour at once.
	/// </summary>
	public static TweenColor Begin (GameObject go, float duration, Color color) {
		TweenColor comp = go.GetComponent<TweenColor>();
		if (comp == null) comp = go.AddComponent<TweenColor>();
		UIWidget widget = go.GetComponent<UIWidget>();
		comp.from = (widget != null) ? widget.color : color;
		comp.to = color;
		comp.duration = duration;
		comp.Play(true);
		comp.Reset();
		if (duration <= 0f) {
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
