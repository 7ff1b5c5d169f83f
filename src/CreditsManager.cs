using UnityEngine;

/// <summary>
/// The credits screen: Initialize writes the credit lines into the credits label, one a line.
/// MenuManager calls it once when the menu wakes.
/// </summary>
[AddComponentMenu("GameUI/Managering/CreditsManager")]
public class CreditsManager : ScreenManager
{
	public UILabel creditsLabel;
	public string[] credits = new string[0];

	public override void Initialize ()
	{
		if (creditsLabel != null)
		{
			creditsLabel.text = string.Join("\n", credits);
		}
	}
}
