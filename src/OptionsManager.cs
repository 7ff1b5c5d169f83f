/*
 * Connects the options screen's NGUI sliders and checkboxes to settings saved in PlayerPrefs. Each
 * Init_ method, and InitRotationStateToggle, reads a saved value with a default. It puts that
 * value on the widget, and on the widget's label if there is one. It then registers this
 * GameObject and a handler name as the widget's event receiver, so renaming a handler breaks the
 * binding. Each handler updates its private field, applies sound changes through SoundManager or
 * quality through QualitySettings where relevant, and writes the value straight back to
 * PlayerPrefs.
 */
using UnityEngine;

[AddComponentMenu("GameUI/Managering/OptionsManager")]
public class OptionsManager : ScreenManager
{	
    /// <summary>
    /// True means sound plays; the mute checkbox always shows the opposite state.
    /// </summary>
    private bool soundsEnabled;
	
	private float soundVolume;		
    private float musicVolume;
	
    private float sensitivityX;
	private float sensitivityY;
	
	private float botDifficulty;
	
	/// <summary>
	/// Quality index handed to QualitySettings, computed from the slider as ceil(value * 5), so 0
	/// to 5.
	/// </summary>
	private int graphicsQuality;
	private bool effectsOn = false;

    private bool invertX = false;
    private bool invertY = false;
    private bool doubleTouchToFire;
    private bool dynamicPad;

    private bool coloredPlayers;
    private bool ragDolls = false;
    private bool friendlyFire = false;
    private bool autoBalance = false;
    private bool infiniteAmmo = false;
    private bool paused = false;
    private bool changed = false;

    public UISlider musicSlider;
    public UILabel musicLabel;

    public UISlider soundSlider;
    public UILabel soundLabel;
    public UICheckbox muteSounds;

    public UISlider aimXSlider;
    public UILabel aimXLabel;

    public UISlider aimYSlider;
    public UILabel aimYLabel;

    public UICheckbox invertXBox;
    public UICheckbox invertYBox;
    public UICheckbox doubleTouchBox;
    public UICheckbox dynamicPadBox;
    public UICheckbox rotationState;

    public UISlider graphicsQualitySlider;
    public UILabel graphicsQualityLabel;
    public UICheckbox effectsBox;

    /// <summary>
    /// Button whose label holds the highlight; ColorizeCurrentPage dereferences it, so it must be
    /// assigned before the first call.
    /// </summary>
    public GameObject previousButton;
    public Color defaultColor;
    public GameObject editUI;

	// functions ---------------------------------------------------------------------------
	public OptionsManager()
	{

	}

    /// <summary>
    /// Moves the yellow highlight from previousButton's label to currentButton's label with
    /// 0.1-second colour tweens; a repeat click on the same button returns early, so no tween
    /// restarts.
    /// </summary>
    public void ColorizeCurrentPage(GameObject currentButton)
    {
		if(currentButton == previousButton)
			return;

        TweenColor.Begin(previousButton.GetComponentInChildren<UILabel>().gameObject, 0.1f, defaultColor);
        TweenColor.Begin(currentButton.GetComponentInChildren<UILabel>().gameObject, 0.1f, Color.yellow);

        previousButton = currentButton;
    }

    

	// Use this for initialization
	void Awake()
	{

    }

	void Start()
	{
    }

	public void Initialize()
	{
        
	}

	public void Update()
	{
	}
	
    #region accessor's
    
    //complexity to convert int input to bool output
    
    public bool GetBool(int i)
    {
        // Only exactly 1 maps to true; 0, 2 or -1 all read as off.
        if (i == 1)
            return true;

        return false;
    }
    
    //complexity to convert bool input to int output
    public int GetInt(bool b)
    {
        // Inverse of GetBool, so the ints this class saves through it are always 0 or 1.
        if (b)
            return 1;
        else
            return 0;
    }

    #endregion
    
    private void Init_OnMusicSliderChange()
    {
        // A missing key yields 0.5, so a first launch starts at half volume.
        musicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
        musicSlider.sliderValue = musicVolume;
        // Shows the fraction as a whole percentage: 100 / (W / (v * W)) reduces to 100 * v, so 0.5
        // gives 100 / 2 = 50 and the int cast truncates 0.337 to 33; at v = 0 the float division
        // yields infinity and the label reads 0.
        musicLabel.text = ((int)((100f / (musicSlider.fullSize.x / (musicSlider.sliderValue * musicSlider.fullSize.x)))))
             .ToString();

        // The slider calls the method named in functionName on eventReceiver when its value
        // changes, so the string must match the handler below exactly.
        musicSlider.eventReceiver = base.gameObject;
        musicSlider.functionName = "OnMusicSliderChange";
    }

    /// <summary>
    /// Applies the volume at once and saves it under the key the initializer reads, so the next
    /// Init_ call restores it.
    /// </summary>
    void OnMusicSliderChange(float value)
    {
        musicVolume = value;
        SoundManager.GetSoundManager().SetMusicVolume(musicVolume);

        PlayerPrefs.SetFloat("MusicVolume", musicVolume);

        musicLabel.text = ((int)((100f / (musicSlider.fullSize.x / (musicVolume * musicSlider.fullSize.x)))))
             .ToString();
    }

    private void Init_OnVolumeSliderChange()
    {
        // Same pattern as the music slider, under its own key and default.
        soundVolume = PlayerPrefs.GetFloat("SoundVolume", 0.5f);
        soundSlider.sliderValue = soundVolume;
        soundLabel.text = ((int)((100f / (soundSlider.fullSize.x / (soundSlider.sliderValue * soundSlider.fullSize.x)))))
             .ToString();

        soundSlider.eventReceiver = base.gameObject;
        soundSlider.functionName = "OnVolumeSliderChange";
    }

    void OnVolumeSliderChange(float value)
	{
        Debug.Log(value.ToString());
		soundVolume = value;
		SoundManager.GetSoundManager().SetSoundVolume(soundVolume);

        PlayerPrefs.SetFloat("SoundVolume", soundVolume);

        soundLabel.text = ((int)((100f / (soundSlider.fullSize.x / (soundVolume * soundSlider.fullSize.x)))))
             .ToString();
	} 

    private void Init_ToggleSounds()
    {
        // Defaults to 1, so sound is on unless something other than 1 was saved.
        soundsEnabled = (PlayerPrefs.GetInt("SoundsEnabled", 1) == 1 ? true : false);
        muteSounds.eventReceiver = base.gameObject;
        // The checkbox means muted, so both SetMute and isChecked take the inverse of
        // soundsEnabled.
        SoundManager.GetSoundManager().SetMute(!soundsEnabled);
        muteSounds.isChecked = !soundsEnabled;
        muteSounds.functionName = "ToggleSounds";
    }

    /// <summary>
    /// Flips the field instead of reading the checkbox, so it relies on Init_ToggleSounds having
    /// set both to match; it saves 1 for sound on and 0 for muted.
    /// </summary>
    void ToggleSounds()
	{
		soundsEnabled = !soundsEnabled;
		SoundManager.GetSoundManager().SetMute(!soundsEnabled);

        PlayerPrefs.SetInt("SoundsEnabled", GetInt(soundsEnabled));
	} 

    private void Init_QualitySlider()
    {
        // The label shows 4 * v + 1, truncated: the default 0.6 gives 4 / (W / 0.6W) = 2.4, cast
        // to 2, plus 1 = 3; the range runs from 1 at v = 0 to 5 at v = 1.
        int shownLevel = (int)((4f / (graphicsQualitySlider.fullSize.x / ((PlayerPrefs.GetFloat("GFXQualityValue", 0.6f) *
             graphicsQualitySlider.fullSize.x)))));
        shownLevel += 1;
        // Five steps make the slider snap to 0, 0.25, 0.5, 0.75 and 1, which the label shows as 1
        // to 5.
        graphicsQualitySlider.numberOfSteps = 5;
        graphicsQualitySlider.sliderValue = PlayerPrefs.GetFloat("GFXQualityValue", 0.6f);
        graphicsQualityLabel.text = (shownLevel).ToString();

        graphicsQualitySlider.eventReceiver = base.gameObject;
        graphicsQualitySlider.functionName = "OnGraphicsQualitySliderChange";
    }

    /// <summary>
    /// ceil(v * 5) maps the slider positions 0, 0.25, 0.5, 0.75 and 1 to levels 0, 2, 3, 4 and 5,
    /// while the label for those positions reads 1 to 5.
    /// </summary>
    void OnGraphicsQualitySliderChange(float value)
	{
        //quality = value * 5
        graphicsQuality = Mathf.CeilToInt(value * 5f);
        // The false argument skips applying expensive changes such as anti-aliasing.
        QualitySettings.SetQualityLevel(graphicsQuality, false);

        int shownLevel = (int)((4f / (graphicsQualitySlider.fullSize.x / ((value * graphicsQualitySlider.fullSize.x)))));
        shownLevel += 1;
        graphicsQualityLabel.text = (shownLevel).ToString();
        
        // The int is the level InitRotationStateToggle applies; the float restores the slider
        // position.
        PlayerPrefs.SetInt("GFXQuality", graphicsQuality);
        PlayerPrefs.SetFloat("GFXQualityValue", value);
    }

    private void Init_ToggleEffects()
    {
        // Effects, like both inversion toggles, default to off (0).
        effectsOn = GetBool(PlayerPrefs.GetInt("EffectsOn", 0));
        effectsBox.isChecked = effectsOn;
        effectsBox.eventReceiver = base.gameObject;
        effectsBox.functionName = "ToggleEffects";
    }

	void ToggleEffects()
	{
		
		effectsOn = !effectsOn;

        PlayerPrefs.SetInt("EffectsOn", GetInt(effectsOn));
	}

    private void InitRotationStateToggle()
    {
        bool rotationOn = false;

        // Applies the saved quality level, the one the quality slider shows.
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("GFXQuality", 3), false);

        // Defaults to 1 and is written back at once, so the key exists afterwards even on first
        // launch.
        rotationOn = PlayerPrefs.GetInt("RotationState", 1) == 1 ? true : false;
        rotationState.isChecked = rotationOn;
        PlayerPrefs.SetInt("RotationState",rotationOn ? 1 : 0);
        rotationState.eventReceiver = base.gameObject;
        rotationState.functionName = "OnRotationStateToggle";
    }

    /// <summary>
    /// Unlike the other toggles, this handler receives the checkbox state as a bool and saves that
    /// value instead of flipping a field.
    /// </summary>
    void OnRotationStateToggle(bool value)
    {
        PlayerPrefs.SetInt("RotationState", (value) ? 1 : 0);
    }


    private void Init_ToggleInvertX()
    {
        invertX = GetBool(PlayerPrefs.GetInt("InvertX", 0));
        invertXBox.isChecked = invertX;
        invertXBox.eventReceiver = base.gameObject;
        invertXBox.functionName = "ToggleInvertX";
    }

    void ToggleInvertX()
	{
		
		invertX = !invertX;

        PlayerPrefs.SetInt("InvertX", GetInt(invertX));
	}

    private void Init_ToggleInvertY()
    {
        invertY = GetBool(PlayerPrefs.GetInt("InvertY", 0));
        invertYBox.isChecked = invertY;
        invertYBox.eventReceiver = base.gameObject;
        invertYBox.functionName = "ToggleInvertY";
    }

	void ToggleInvertY()
	{
		
		invertY = !invertY;

        PlayerPrefs.SetInt("InvertY", GetInt(invertY));
	}

    private void Init_ToggleDoubleTouchToFire()
    {
        // Double-touch firing and the dynamic pad default to on (1).
        doubleTouchToFire = GetBool(PlayerPrefs.GetInt("DoubleTouchToFire", 1));
        doubleTouchBox.isChecked = doubleTouchToFire;
        doubleTouchBox.eventReceiver = base.gameObject;
        doubleTouchBox.functionName = "ToggleDoubleTouchToFire";
    }

	void ToggleDoubleTouchToFire()
	{
		
		doubleTouchToFire = !doubleTouchToFire;

        PlayerPrefs.SetInt("DoubleTouchToFire", GetInt(doubleTouchToFire));
	}
	
    private void Init_ToggleDynamicPad()
    {
        dynamicPad = GetBool(PlayerPrefs.GetInt("DynamicPad", 1));
        dynamicPadBox.isChecked = dynamicPad;
        dynamicPadBox.eventReceiver = base.gameObject;
        dynamicPadBox.functionName = "ToggleDynamicPad";
    }

	void ToggleDynamicPad()
	{
		
		dynamicPad = !dynamicPad;

        PlayerPrefs.SetInt("DynamicPad", GetInt(dynamicPad));
	}
	
    private void Init_SensitivityChangeX()
    {
        // Sensitivity is stored as the raw slider fraction, with a default of 0.5.
        aimXSlider.sliderValue = PlayerPrefs.GetFloat("SensitivityX", 0.5f);
        // The label shows 2 * v to two decimals: 0.5 gives 2 / (W / 0.5W) = 1.00, and the range is
        // 0.00 to 2.00.
        aimXLabel.text = (2f / (aimXSlider.fullSize.x / (aimXSlider.sliderValue * aimXSlider.fullSize.x)))
             .ToString("F2");

        aimXSlider.eventReceiver = base.gameObject;
        aimXSlider.functionName = "SensitivityChangeX";
    }

    void SensitivityChangeX(float value)
	{
		sensitivityX = value;

        aimXLabel.text = (2f / (aimXSlider.fullSize.x / (sensitivityX * aimXSlider.fullSize.x)))
             .ToString("F2");

        // 1 / (W / (v * W)) reduces to v, so the slider gets back the value it reported; that
        // fraction, not the doubled label, is what gets saved.
        aimXSlider.sliderValue = 1f / (aimXSlider.fullSize.x / (sensitivityX * aimXSlider.fullSize.x));

        PlayerPrefs.SetFloat("SensitivityX", aimXSlider.sliderValue);
	}

    private void Init_SensitivityChangeY()
    {
        aimYSlider.sliderValue = PlayerPrefs.GetFloat("SensitivityY", 0.5f);
        aimYLabel.text = (2f / (aimYSlider.fullSize.x / (aimYSlider.sliderValue * aimYSlider.fullSize.x)))
             .ToString("F2");

        aimYSlider.eventReceiver = base.gameObject;
        aimYSlider.functionName = "SensitivityChangeY";
    }

    void SensitivityChangeY(float value)
	{
		sensitivityY = value;

        aimYLabel.text = (2f / (aimYSlider.fullSize.x / (sensitivityY * aimYSlider.fullSize.x)))
             .ToString("F2");

        aimYSlider.sliderValue = 1f / (aimYSlider.fullSize.x / (sensitivityY * aimYSlider.fullSize.x));

        PlayerPrefs.SetFloat("SensitivityY", aimYSlider.sliderValue);
	}
}
