using UnityEngine;

/// <summary>
/// A message that fades in to full alpha and out again, then hides itself, as
/// LoadLevelOnClick_CheckAvailableTank fades its message. Set messageLabel.text, then call ShowMessage.
/// </summary>
public class MessageFade : MonoBehaviour
{
	public GameObject message;
	public UILabel messageLabel;
	public UISlicedSprite messageBG;
	public bool showMessage;
	public bool fadeIN;
	public bool fadeOUT;
	public float alpha;
	/// <summary>
	/// Alpha runs from 0 to maxAlpha and is divided by it to get 0..1 colour alpha.
	/// </summary>
	public float maxAlpha = 255f;

	public void ShowMessage ()
	{
		if (message == null)
			message = gameObject;

		message.SetActive(true);
		alpha = 0f;
		SetAlpha(0f);
		showMessage = true;
		fadeIN = true;
		fadeOUT = false;
	}

	/// <summary>
	/// Stops a fade at once and hides the message; harmless when nothing is shown.
	/// </summary>
	public void Disable ()
	{
		if (message == null)
			message = gameObject;

		alpha = 0f;
		SetAlpha(0f);
		showMessage = false;
		fadeIN = false;
		fadeOUT = false;
		message.SetActive(false);
	}

	void Update ()
	{
		if (fadeIN)
		{
			// Lerp never reaches its goal, so the 1.2 margin ends the fade in; then it fades out.
			alpha = Mathf.Lerp(alpha, maxAlpha, 3f * Time.deltaTime);
			SetAlpha(alpha / maxAlpha);

			if (alpha >= maxAlpha - 1.2f)
			{
				alpha = maxAlpha;
				SetAlpha(1f);
				fadeIN = false;
				fadeOUT = true;
			}
		}
		else if (fadeOUT)
		{
			alpha = Mathf.Lerp(alpha, 0f, 3f * Time.deltaTime);
			SetAlpha(alpha / maxAlpha);

			if (alpha <= 1.2f)
			{
				Disable();
			}
		}
	}

	void SetAlpha (float a)
	{
		if (messageLabel != null)
			messageLabel.color = new Color(messageLabel.color.r, messageLabel.color.g, messageLabel.color.b, a);
		if (messageBG != null)
			messageBG.color = new Color(messageBG.color.r, messageBG.color.g, messageBG.color.b, a);
	}
}
