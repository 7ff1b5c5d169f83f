/*
 * Loads the preference named playerPrefName into the attached slider according to varType, then
 * wires the slider to the receiver and notifies it.
 */
using UnityEngine;

public class InitSliderValFromPrefs : MonoBehaviour {
	private GameObject parentObject;
	
	public enum VariableType {Int, Float, String};
	
	public string 	playerPrefName;
	public GameObject eventReceiver;
	public VariableType varType;
	public UILabel label;
	public bool music;
	public string functionName = string.Empty;

	public void InitializeSlider() {

		
		parentObject = gameObject;
		UISlider parentSlider = parentObject.GetComponent<UISlider>();

		switch(varType)
		{
		case VariableType.Int:
		{
			// Int defaults to 1, a full slider. The String type matches no case, so the slider
			// keeps its current value.
			parentSlider.sliderValue = PlayerPrefs.GetInt(playerPrefName, 1);
		}
		break;
		
		case VariableType.Float:
		{
			parentSlider.sliderValue = PlayerPrefs.GetFloat(playerPrefName, 0.5f);
		}
		break;
		}
		
		if (eventReceiver != null && functionName != string.Empty)
		{
			parentSlider.eventReceiver = eventReceiver;
			parentSlider.functionName = functionName;
			// Sends the loaded value at once, so the receiver applies the saved setting without
			// waiting for user input.
			parentSlider.eventReceiver.SendMessage(parentSlider.functionName, parentSlider.sliderValue);
		}
	}
}
