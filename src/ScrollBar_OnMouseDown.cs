/*
 * Tracks whether the mouse button is held down over this object's collider.
 */
using UnityEngine;

public class ScrollBar_OnMouseDown : MonoBehaviour 
{
	public bool m_OnMouseDown;

	void OnMouseDown()
	{
		m_OnMouseDown = true;
	}
	
	void OnMouseUp()
	{
		m_OnMouseDown = false;
	}

	void Start () {}	
	
	void Update () {}	
}
