using UnityEngine;

public class InitCheckBoxValFromPrefs : MonoBehaviour {
	private GameObject parentObject;
	private bool isChecked;
	
	public bool 	invertedValue;
	public bool     enabledByDefault;
	public string 	playerPrefName;
	public GameObject eventReceiver;
	public string functionName = string.Empty;

	// Use this for initialization
	void Start () 
	{
		bool isMobile = false;
		#if UNITY_ANDROID || UNITY_IPHONE
		isMobile = true;
		#endif
		
		parentObject = gameObject;
		
		if(parentObject.name == "MovementStyle")
		{
			parentObject.GetComponent<UICheckbox>().isChecked = (PlayerPrefs.GetInt(playerPrefName, isMobile ? 1 : 0) == 0) ? false : true;
		}
		else
		{
			if(invertedValue)
			{
				parentObject.GetComponent<UICheckbox>().isChecked = (PlayerPrefs.GetInt(playerPrefName, enabledByDefault ? 1 : 0) == 0) ? true : false;
			}
			else
			{
				parentObject.GetComponent<UICheckbox>().isChecked = (PlayerPrefs.GetInt(playerPrefName, enabledByDefault ? 1 : 0) == 0) ? false : true;
			}
		}
			
		
		if (eventReceiver != null && functionName != string.Empty)
		{
			UICheckbox checkBox = GetComponent<UICheckbox>();
			checkBox.eventReceiver = eventReceiver;
			checkBox.functionName = functionName;
		}
	}
}
