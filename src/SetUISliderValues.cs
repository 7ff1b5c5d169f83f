using UnityEngine;

/// <summary>
/// Starts the slider initialisers beside it (InitSliderValFromPrefs, InitGraphicsQualitySlider), so
/// the slider on this object shows its saved value. Run once by InitializeHandler.
/// </summary>
public class SetUISliderValues : MonoBehaviour
{
	public void Initialize ()
	{
		InitSliderValFromPrefs fromPrefs = GetComponent<InitSliderValFromPrefs>();
		if (fromPrefs != null)
			fromPrefs.InitializeSlider();

		InitGraphicsQualitySlider quality = GetComponent<InitGraphicsQualitySlider>();
		if (quality != null)
			quality.InitializeSlider();
	}
}
