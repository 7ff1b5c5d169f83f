/*
 * Fades a message label and its background in, then out, driven by fadeIN and fadeOUT flags set
 * from outside. alpha runs from 0 to maxAlpha and is divided by maxAlpha to give the colour alpha.
 * A Lerp at 3 times deltaTime never quite reaches its target, so 1.2 thresholds end each phase.
 * With a maxAlpha of 255, fade-in snaps to full once alpha reaches 253.8, and fade-out then runs
 * until alpha is at most 1.2 and hides the message.
 */
using UnityEngine;

[AddComponentMenu("SwitchScreenOnClick_CheckAvailableTank")]
public class SwitchScreenOnClick_CheckAvailableTank : MonoBehaviour 
{
	// TANK CHECK RELATED
	public SelectedTankInformation stInfo;
	
	public bool showMessage;
	public bool fadeIN;
	public bool fadeOUT;

	public GameObject message;
	public UILabel messageLabel;
	public UISlicedSprite messageBG;
	public float Timer1;
	public float Timer2;
	public float alpha;
	public float maxAlpha = 255f;

	public ScreenSwitchTrigger screenSwitchTrigger;
	public GameObject target; // target to turn off before level change, sent via Sendmessage
	public string callBeforeLevelChange = "StopAction";

	void Awake ()
	{
		// Falls back to a ScreenSwitchTrigger on the same GameObject.
		if (screenSwitchTrigger == null)
			screenSwitchTrigger = GetComponent<ScreenSwitchTrigger>();
	}
	
	void OnClick()
	{		
	}
	
	public void Update()
	{
		if (fadeIN)
		{
			alpha = Mathf.Lerp (alpha,maxAlpha,3f*Time.deltaTime);
			messageLabel.color = new Color(messageLabel.color.r,messageLabel.color.g,messageLabel.color.b,alpha/maxAlpha);
			messageBG.color = new Color(messageBG.color.r,messageBG.color.g,messageBG.color.b,alpha/maxAlpha);

			if (alpha >= maxAlpha-1.2f)
			{
				alpha = maxAlpha;
				messageLabel.color = new Color(messageLabel.color.r,messageLabel.color.g,messageLabel.color.b,1f);
				messageBG.color = new Color(messageBG.color.r,messageBG.color.g,messageBG.color.b,1f);
				fadeIN = false;	
				// Fade-out starts right after fade-in, so one trigger gives one full blink.
				fadeOUT = true;	
			}
		}
		else if (fadeOUT)
		{
			alpha = Mathf.Lerp (alpha,0f,3f*Time.deltaTime);
			messageLabel.color = new Color(messageLabel.color.r,messageLabel.color.g,messageLabel.color.b,alpha/maxAlpha);
			messageBG.color = new Color(messageBG.color.r,messageBG.color.g,messageBG.color.b,alpha/maxAlpha);

			if (alpha <= 1.2f)
			{
				messageLabel.color = new Color(messageLabel.color.r,messageLabel.color.g,messageLabel.color.b,0f);
				messageBG.color = new Color(messageBG.color.r,messageBG.color.g,messageBG.color.b,0f);
				fadeOUT = false;	
				showMessage = false;
				message.SetActive(false);
			}
		}
	}
}
