using UnityEngine;

/// <summary>
/// Base of the menu's screen managers (MainMenuManager, OptionsManager, ScoresManager, CreditsManager ...).
/// MenuManager keeps the active one and initialises a screen through Initialize.
/// </summary>
public class ScreenManager : MonoBehaviour
{
	/// <summary>
	/// Prepares the screen's content; a screen with nothing to prepare keeps this empty body.
	/// </summary>
	public virtual void Initialize ()
	{
	}
}
