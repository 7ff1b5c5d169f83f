using UnityEngine;

/// <summary>
/// Placeholder screen with empty lifecycle methods.
/// </summary>
public class ScoresManager : ScreenManager
{
    // functions ---------------------------------------------------------------------------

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
