using UnityEngine;

/// <summary>
/// Passes the inspector's mode choice to the level select screen when the scene starts.
/// </summary>
public class SetPlayMode : MonoBehaviour 
{
	public LevelSelectManager levelSelectManager;
	public bool singleplayMode;
	
	// Use this for initialization
	void Start () 
	{
		levelSelectManager.singleplay = singleplayMode;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
