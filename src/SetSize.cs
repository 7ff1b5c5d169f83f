using UnityEngine;

/// <summary>
/// Sets this widget's size (its local scale) to relativeSize times the target's size, or times the
/// screen's without a target. Run once by InitializeHandler.
/// </summary>
public class SetSize : MonoBehaviour
{
	public Transform target;
	public Vector2 relativeSize = Vector2.one;

	public void Initialize ()
	{
		Vector2 size = new Vector2(Screen.width, Screen.height);
		if (target != null)
			size = new Vector2(target.localScale.x, target.localScale.y);

		transform.localScale = new Vector3(size.x * relativeSize.x, size.y * relativeSize.y, transform.localScale.z);
	}
}
