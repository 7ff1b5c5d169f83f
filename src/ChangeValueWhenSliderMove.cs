using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Slider")]

[ExecuteInEditMode]
public class ChangeValueWhenSliderMove : MonoBehaviour {

    private UISlider slider;
    public UILabel uil;


	// Use this for initialization
	void Start () {
        slider = GetComponent<UISlider>();
	}
	
	// Update is called once per frame
	void Update () {
        // Slider value 0..1 is shown as an integer percentage; 0.456 shows 45.
        uil.text = ((int)(slider.sliderValue * 100)).ToString();
	}
}
