// Scene bindings of the main menu that carry an argument. Unity's scene joined these buttons to the
// scripts' methods with a fixed value (a map name, a game mode, a cell width, a model name); NGUI's
// UIButtonMessage passes only the button itself, and the first commit holds no script for them, so
// the example's scene 0 (MenuScene.cs) makes these small bindings. They call the game's own methods
// and set nothing the game's scripts do not read.
using UnityEngine;

/// A map button of the level select: hands its map to LevelSelectManager.SetMapName and shows it.
public class MapButton : MonoBehaviour
{
	public LevelSelectManager levelSelect;
	public string mapName;
	public UILabel label;

	void OnClick ()
	{
		levelSelect.SetMapName (mapName);
		if (label != null)
			label.text = mapName;
	}
}

/// A game-mode button of the level select: hands its mode to LevelSelectManager (SetGameMode, and
/// ActivateButton lights its sprite).
public class GameModeButton : MonoBehaviour
{
	public LevelSelectManager levelSelect;
	public string gameMode;
	public UILabel label;

	void OnClick ()
	{
		levelSelect.SetGameMode (gameMode);
		levelSelect.ActivateButton (GetComponent<UISlicedSprite> ());
		if (label != null)
			label.text = gameMode;
	}
}

/// The tank locker's start, run once by the locker screen's InitializeHandler (callAfterInitialize
/// "Initialize"): LockingManager reads each tank's saved state, the starting offers whose state was
/// never saved go for sale through LockingManager.DisablePrice (which saves it: the first commit's
/// TokensHandler, which would offer the next tier, is unfinished and called by nothing), OrganizeTiers
/// lays the row out one cell apart, and ChangeModel shows the last previewed model (PlayerPrefs
/// "ModelName", as ChangeModel saves it) or the first tank.
public class LockerSetup : MonoBehaviour
{
	public LockingManager lockingManager;
	public OrganizeTiers organizeTiers;
	public ChangeModel changeModel;
	public float cellWidth = 160f;
	public string defaultModel = "MKVI";
	public string[] offers = new string[0];
	public bool done = false;

	void Initialize ()
	{
		if (done)
			return;
		done = true;
		lockingManager.Initialize ();
		foreach (string offer in offers) {
			if (PlayerPrefs.GetInt (offer + "Locked", -1) == -1 && PlayerPrefs.GetInt (offer + "Buy", -1) == -1) {
				lockingManager.DisablePrice (offer);
				lockingManager.lockInfos[offer].FindBuyInfo ();	// the price shows online only
			}
		}
		organizeTiers.RePlaceItems_AND_Initialize (cellWidth);
		changeModel.Initialize ();
		changeModel.DefaultViewModel (PlayerPrefs.GetString ("ModelName", defaultModel));
	}
}
