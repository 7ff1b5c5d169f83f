/*
 * Declares a ScreenManager subclass whose constructor, Awake, Initialize and Update all have empty
 * bodies.
 */
using UnityEngine;

public class Options_GraphicsManager : ScreenManager {
    // functions ---------------------------------------------------------------------------
	public Options_GraphicsManager()
	{

	}
	
	// Use this for initialization
	void Awake()
	{
    }

	public void Initialize()
	{
		
	}
	
	public void Update()
	{
	}
}
