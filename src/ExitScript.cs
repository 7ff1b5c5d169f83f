/*
 * Pressing Escape calls ExitSignal on this object's ScreenSwitchTrigger when enabledChild is
 * active, or when it is inactive and no object in enabledChildren is active.
 */
using UnityEngine;

public class ExitScript : MonoBehaviour {

	public GameObject[] enabledChildren;
	public GameObject enabledChild;

	// Update is called once per frame
	void Update () {
	
		if(enabledChild.activeSelf==true && Input.GetKeyDown(KeyCode.Escape))
			GetComponent<ScreenSwitchTrigger>().ExitSignal();
        else if (enabledChild.activeSelf == false && Input.GetKeyDown(KeyCode.Escape))
        {
            int activeChildren = 0;
            for (int i = 0; i < enabledChildren.Length; i++)
            {
                if (enabledChildren[i].activeSelf == true)
                    activeChildren++;
            }

            // An empty enabledChildren array also leaves the count at zero, so Escape still exits.
            if (activeChildren == 0)
            {
                GetComponent<ScreenSwitchTrigger>().ExitSignal();
            }
        }
	}
}
