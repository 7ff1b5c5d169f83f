using UnityEngine;

/// <summary>
/// Quits the game when its button is clicked (MenuManager's desktop exit button).
/// </summary>
public class QuitOnClick : MonoBehaviour {

	void OnClick() {
		Application.Quit();
	}
}
