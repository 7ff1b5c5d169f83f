using UnityEngine;

/// <summary>
/// Placeholder screen; sound options live in OptionsManager.
/// </summary>
public class Options_SoundsManager : ScreenManager {
	// functions ---------------------------------------------------------------------------
	public Options_SoundsManager()
	{

	}
	
	// Use this for initialization
	void Awake()
	{
	}

	//initialize all values and gameobjects
	//used at scene start or when first enabling the script gameobject
	public void Initialize()
	{
	}
	
	public void Update()
	{
	}
}
