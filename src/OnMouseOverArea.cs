/*
 * Holds a camera, a target collider and a list of colliders; Initialize only records its first
 * call.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnMouseOverArea : MonoBehaviour 
{
	public Camera camera;
	public List<BoxCollider> boxs;
	public BoxCollider target;
	
	public bool initializeOnce, turnOn;
	
	void Awake ()
	{
		// Replaces any list assigned in the inspector with an empty one.
		boxs = new List<BoxCollider>();
	}
	
	public void Initialize ()
	{
		if (initializeOnce)
			return;
		
		initializeOnce = true;
	}
}
