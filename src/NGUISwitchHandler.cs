/*
 * On click, shows nextPanelObject and then hides currentPanelObject through NGUITools.SetActive.
 */
using UnityEngine;


[AddComponentMenu("NGUI/Interaction/Switch Menu AB")]
public class NGUISwitchHandler : MonoBehaviour
{
	public GameObject currentPanelObject;
    public GameObject nextPanelObject;
	public bool allow_switch;
    
    void OnClick()
    {

        NGUITools.SetActive(nextPanelObject, true);
        NGUITools.SetActive(currentPanelObject, false);
		

    }
}
