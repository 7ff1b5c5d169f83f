using UnityEngine;

/// <summary>
/// Puts this object at its local depth: the z of its local position becomes depth, x and y stay.
/// Run once by InitializeHandler.
/// </summary>
public class SetLocalDepth : MonoBehaviour
{
	public float depth = 0f;

	public void Initialize ()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(pos.x, pos.y, depth);
	}
}
