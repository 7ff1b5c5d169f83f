/*
 * Sets the attached slider from the GFXQuality preference and labels it with a level from 1 to 5.
 */
using UnityEngine;

public class InitGraphicsQualitySlider : MonoBehaviour 
{
	public string 	playerPrefName;
	public GameObject eventReceiver;
	public UILabel label;
	public string functionName = string.Empty;

	public void InitializeSlider() 
	{
		UISlider parentSlider = GetComponent<UISlider>();
		// A level of 0 to 5 maps to 0 to 1; the default of 3 gives 0.6.
		parentSlider.sliderValue = PlayerPrefs.GetInt("GFXQuality", 3) / 5f;
		Debug.Log(parentSlider.sliderValue);
		
		if (label != null)
		{
			// 0.6 times 5 rounds up to 3; a slider at 0 is still labelled 1.
			int level = Mathf.CeilToInt(parentSlider.sliderValue * 5);
			
			if (level == 0) 
			{
				label.text = "1";
			}
			else
			{
				label.text = level.ToString();
			}
		}

		if (eventReceiver != null && functionName != string.Empty)
		{
			parentSlider.eventReceiver = eventReceiver;
			parentSlider.functionName = functionName;
		}
	}
}
