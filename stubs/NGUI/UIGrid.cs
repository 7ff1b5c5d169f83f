// Stand-in for NGUI's UIGrid: lays its children out in a row (or a column), one cell apart, in
// child order. It does so at Start and whenever Reposition is called.
using UnityEngine;

public class UIGrid : MonoBehaviour {

	public enum Arrangement {
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Start () {
		Reposition();
	}

	/// <summary>Puts child i at i cells along the arrangement, keeping its z.</summary>
	public void Reposition () {
		int i = 0;
		foreach (Transform child in transform) {
			float z = child.localPosition.z;
			if (arrangement == Arrangement.Horizontal) child.localPosition = new Vector3(i * cellWidth, 0f, z);
			else child.localPosition = new Vector3(0f, -i * cellHeight, z);
			i++;
		}
	}
}
