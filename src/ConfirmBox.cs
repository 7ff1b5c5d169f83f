/*
 * Yes does its work only when swt is assigned: it leaves the Photon room, plays the back sound,
 * switches the screen and then advances the menu state. No plays a click and hides the box.
 */
using UnityEngine;

public class ConfirmBox : MonoBehaviour {

	public ScreenSwitchTrigger	swt;

    public void ConfirmYes()
    {
        if (swt != null)
        {
            PhotonNetwork.LeaveRoom();

            SoundManager.GetSoundManager().Play2DSound("Menu_Back02", 1.0f, 1.0f, false, false);
            swt.SetScreen();
			swt.menu_manager.SwitchState();
        }
    }

    public void ConfirmNo()
    {
        SoundManager.GetSoundManager().Play2DSound("Menu_ButtonClick01", 1.0f, 1.0f, false, false);
        gameObject.SetActive(false);
    }

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
