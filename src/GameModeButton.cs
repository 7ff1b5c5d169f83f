using UnityEngine;

/// <summary>
/// A game-mode button of the level select: hands its mode to LevelSelectManager.SetGameMode and
/// lights its sprite through ActivateButton. NGUI's button message passes no string, so the mode is
/// the button's inspector value.
/// </summary>
public class GameModeButton : MonoBehaviour
{
	public LevelSelectManager levelSelect;
	public string gameMode;

	void OnClick ()
	{
		levelSelect.SetGameMode(gameMode);
		levelSelect.ActivateButton(GetComponent<UISlicedSprite>());
	}
}
