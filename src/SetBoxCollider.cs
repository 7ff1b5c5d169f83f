using UnityEngine;

/// <summary>
/// Fits this object's BoxCollider to the area of target, a widget under it (an NGUI widget's local
/// scale is its size): the collider takes the target's size and is centred on its local position.
/// Without a target, the collider covers this object's own widget. Run once by InitializeHandler.
/// </summary>
public class SetBoxCollider : MonoBehaviour
{
	public Transform target;
	public BoxCollider boxCollider;

	public void Activate_SetBoxCollider ()
	{
		if (boxCollider == null)
			boxCollider = GetComponent<BoxCollider>();
		if (boxCollider == null)
			return;

		if (target == null || target == transform)
		{
			boxCollider.size = new Vector3(1f, 1f, boxCollider.size.z);
			boxCollider.center = Vector3.zero;
		}
		else
		{
			boxCollider.size = new Vector3(target.localScale.x, target.localScale.y, boxCollider.size.z);
			boxCollider.center = new Vector3(target.localPosition.x, target.localPosition.y, boxCollider.center.z);
		}
	}
}
