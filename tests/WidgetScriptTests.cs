using UnityEngine;
using Xunit;

/// Game scripts that rest on NGUI behaviours: the options' volume slider that starts from its saved
/// value, and a sub-panel switch on a click. Built as the menu scene builds them.
public class WidgetScriptTests
{
	[Fact]
	public void MusicSliderHandsTheSavedVolumeAndLaterDragsToTheOptions ()
	{
		Example.Start (null);
		PlayerPrefs.SetFloat ("MusicVolume", 0.75f);
		OptionsManager options = new GameObject ("TestOptions").AddComponent<OptionsManager> ();
		options.musicLabel = new GameObject ("TestMusicLabel").AddComponent<UILabel> ();
		options.musicSlider = new GameObject ("TestMusicSlider").AddComponent<UISlider> ();
		InitSliderValFromPrefs init = options.musicSlider.gameObject.AddComponent<InitSliderValFromPrefs> ();
		init.playerPrefName = "MusicVolume";
		init.varType = InitSliderValFromPrefs.VariableType.Float;
		init.eventReceiver = options.gameObject;
		init.functionName = "OnMusicSliderChange";

		options.musicSlider.gameObject.AddComponent<SetUISliderValues> ().Initialize ();
		Assert.Equal (0.75f, SoundManager.GetSoundManager ().musicVolume);
		Assert.Equal ("75", options.musicLabel.text);

		Example.Command ("slider TestMusicSlider 0.25");
		Assert.Equal (0.25f, SoundManager.GetSoundManager ().musicVolume);
		Assert.Equal (0.25f, PlayerPrefs.GetFloat ("MusicVolume"));
		Assert.Equal ("25", options.musicLabel.text);
	}

	[Fact]
	public void SwitchHandlerSwapsItsPanelsOnAClick ()
	{
		Example.Start (null);
		GameObject current = new GameObject ("TestCurrentPanel");
		GameObject next = new GameObject ("TestNextPanel");
		next.SetActive (false);
		GameObject button = new GameObject ("TestSwitchButton");
		button.transform.parent = current.transform;
		NGUISwitchHandler handler = button.AddComponent<NGUISwitchHandler> ();
		handler.currentPanelObject = current;
		handler.nextPanelObject = next;

		Example.Command ("click TestSwitchButton");

		Assert.True (next.activeInHierarchy);
		Assert.False (current.activeInHierarchy);
	}
}
