using UnityEngine;

/// <summary>
/// Gives this object the same local scale as the target. Run once by InitializeHandler.
/// </summary>
public class SameScaleAs : MonoBehaviour
{
	public Transform target;

	public void Initialize ()
	{
		if (target != null)
			transform.localScale = target.localScale;
	}
}
