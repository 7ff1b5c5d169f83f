/*
 * On click, activates nextPanelObject first, then deactivates currentPanelObject.
 */
using UnityEngine;


[AddComponentMenu("NGUI/Interaction/Switch Menu AB")]
public class NGUISwitchMenu : MonoBehaviour
{
	public GameObject currentPanelObject;
    public GameObject nextPanelObject;
    
    void OnClick()
    {

        NGUITools.SetActive(nextPanelObject, true);
        NGUITools.SetActive(currentPanelObject, false);

    }
}
