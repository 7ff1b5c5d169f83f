using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour 
{
	void Awake ()
	{
	    // This keeps the whole game object, not just this component, across scene loads.
	    DontDestroyOnLoad(this); //when new level is loaded this object will not be destroyed
	}

}
