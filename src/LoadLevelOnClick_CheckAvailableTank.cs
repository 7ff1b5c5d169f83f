/*
 * Fades a message label and its background in and then out each frame while fadeIN or fadeOUT is
 * set. Alpha runs from 0 to maxAlpha and is divided by maxAlpha to get the color alpha. OnClick
 * does nothing.
 */
using UnityEngine;

[AddComponentMenu("LoadLevelOnClick_CheckAvailableTank")]
public class LoadLevelOnClick_CheckAvailableTank : MonoBehaviour {
	
	public string				levelName;
	public SelectedTankInformation	stInfo;
	
	// show message (fading)
	public bool			showMessage;
	public bool			fadeIN;
	public bool			fadeOUT;
	public GameObject		message;
	public UILabel		messageLabel;
	public UISlicedSprite	messageBG;
	public float		Timer1;
	public float		Timer2;
	public float		alpha;

	public GameObject		target;
	public float			maxAlpha = 255f;
	public string		callBeforeLevelChange = "StopAction";

	void OnClick() {
	}

	public void Update() {
		if (fadeIN) {
			// Each frame closes a 3*deltaTime share of the gap. Example: alpha 0, maxAlpha 255,
			// deltaTime 0.02 gives 15.3, so alpha 0.06.
			alpha = Mathf.Lerp (alpha, maxAlpha, 3 * Time.deltaTime);
			messageLabel.color = new Color(messageLabel.color.r, messageLabel.color.g, messageLabel.color.b, alpha/maxAlpha);
			messageBG.color = new Color(messageBG.color.r, messageBG.color.g, messageBG.color.b, alpha/maxAlpha);
			
			// Lerp only approaches its target, so within 1.2 of maxAlpha it snaps to full opacity
			// and fading out begins.
			if (alpha >= maxAlpha-1.2f) {
				alpha = maxAlpha;
				messageLabel.color = new Color(messageLabel.color.r, messageLabel.color.g, messageLabel.color.b, 1);
				messageBG.color = new Color(messageBG.color.r, messageBG.color.g, messageBG.color.b, 1);
				fadeIN = false;
				fadeOUT = true;
			}
		} else if (fadeOUT) {
			alpha = Mathf.Lerp (alpha, 0, 3 * Time.deltaTime);
			messageLabel.color = new Color(messageLabel.color.r, messageLabel.color.g, messageLabel.color.b, alpha/maxAlpha);
			messageBG.color = new Color(messageBG.color.r, messageBG.color.g, messageBG.color.b, alpha/maxAlpha);
			
			// At 1.2 or less it snaps to transparent, clears both flags and hides the message.
			if (alpha <= 1.2f) {
				messageLabel.color = new Color(messageLabel.color.r, messageLabel.color.g, messageLabel.color.b, 0);
				messageBG.color = new Color(messageBG.color.r, messageBG.color.g, messageBG.color.b, 0);
				fadeOUT = false;
				showMessage = false;
				message.SetActive(false);
			}
		}
	}
}
