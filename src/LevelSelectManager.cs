/*
 * Holds the map and game mode picked on the level select screen and starts a match on click. In
 * singleplayer it stores the mode on the account and loads the map scene directly. Online, it
 * hands map and mode to the lobby and switches to the multiplayer screen. ActivateButton moves the
 * light highlight sprite to the pressed mode button and darkens the previous one.
 */
using UnityEngine;

public class LevelSelectManager : MonoBehaviour {

    public ScreenSwitchTrigger swt;

    public MultiplayerLobby lobby;

    public UISlicedSprite activeSprite;

    public ScreenSwitchTrigger swt_singleplayer;
    public ScreenSwitchTrigger swt_multiplayer;

    public bool singleplay = true;

    public string mapName = "TB_HillSide02";
    public string gameMode = "TeamBattle";

    public void ActivateButton(UISlicedSprite gameModeButton)
    {
        activeSprite.spriteName = "buttons_gamemode_dark";
        activeSprite = gameModeButton;
        activeSprite.spriteName = "buttons_gamemode_light";
    }

    /// <summary>
    /// singleplay mirrors the account's mode each time the screen is enabled.
    /// </summary>
    private void OnEnable()
    {
        Account acc = (Account)FindObjectOfType(typeof(Account));
        if (acc.GetSinglePlayer())
        {
            singleplay = true;
        }
        else
        {
            singleplay = false;
        }
    }

    private void OnClick()
    {
        Account acc = (Account)FindObjectOfType(typeof(Account));
        if (acc.GetSinglePlayer())
        {
            // In singleplayer, an empty map name makes the click do nothing.
            if (!string.IsNullOrEmpty(mapName))
            { 
                SoundManager.GetSoundManager().Play2DSound("Menu_Confirm", 1, 1, false, false);     
                swt_singleplayer.SetScreen();
                acc.gameMode = gameMode;
                Application.LoadLevel(mapName);
            }
        }
        else
        {
            lobby.SetMapName(mapName);
            lobby.SetGameMode(gameMode);
            // The lobby is re-run only after its map and mode have been set.
            lobby.Awake();
            SoundManager.GetSoundManager().Play2DSound("Menu_Confirm", 1, 1, false, false);
            swt_multiplayer.SetScreen();
            swt_multiplayer.menu_manager.SwitchState();
        }
    }

    public void SetMapName(string _name)
    {
        mapName = _name;
    }

    public void SetGameMode(string _mode)
    {
        gameMode = _mode;
    }
}
