using UnityEngine;

/// <summary>
/// Placeholder component; v is never read or written here.
/// </summary>
[RequireComponent(typeof(UIScrollBar))]
[ExecuteInEditMode]
public class ScrollBarValueChange : MonoBehaviour {

	public float v;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnScrollBarChange() {
	}
}
