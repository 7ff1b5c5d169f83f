// Stand-in for NGUI's UIGrid: lays its children out in a row, one cell apart, in
// child order. It does so at Start and whenever Reposition is called.
using UnityEngine;

public class UIGrid : MonoBehaviour {

	public float cellWidth = 200f;

	void Start () {
		Reposition();
	}

	/// <summary>Puts child i at i cells along the row, keeping its z.</summary>
	public void Reposition () {
		int i = 0;
		foreach (Transform child in transform) {
			float z = child.localPosition.z;
			child.localPosition = new Vector3(i * cellWidth, 0f, z);
			i++;
		}
	}
}
