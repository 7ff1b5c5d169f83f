using UnityEngine;

/// <summary>
/// Sets the clip range of this object's UIPanel to the target's area (its local position and local
/// scale) times relativeSize, or to the screen's size without a target. Run once by InitializeHandler.
/// </summary>
public class SetClippingSize : MonoBehaviour
{
	public Transform target;
	public Vector2 relativeSize = Vector2.one;
	public UIPanel panel;

	public void Initialize ()
	{
		if (panel == null)
			panel = GetComponent<UIPanel>();
		if (panel == null)
			return;

		Vector4 range = new Vector4(0f, 0f, Screen.width, Screen.height);
		if (target != null)
			range = new Vector4(target.localPosition.x, target.localPosition.y, target.localScale.x, target.localScale.y);

		panel.clipRange = new Vector4(range.x, range.y, range.z * relativeSize.x, range.w * relativeSize.y);
	}
}
