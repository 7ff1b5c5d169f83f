using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A menu button that switches screens. SetScreen hands its screens to MenuManager.SetScreen; Activate
/// starts the switch: it plays the OUT tweens (tween group 2) of the screen and page being left, whose
/// finish messages let that screen's PanelManager count them out and call SwitchState, or calls
/// SwitchState at once when nothing tweens. A click does both; ExitSignal does it for Escape (ExitScript).
/// </summary>
[AddComponentMenu("GameUI/Managering/ScreenSwitchTrigger")]
public class ScreenSwitchTrigger : MonoBehaviour
{
	public enum BackgroundSetting
	{
		Auto = 0,		// as MenuManager.SetScreen decides it
		Normal = 1,
		Lobby = 2,
		Dark = 3
	}

	public MenuManager menu_manager;

	//screens
	public GameObject enableScreen;		// the screen to open
	public GameObject disableScreen;	// the screen to close; null: MenuManager keeps the one shown
	public GameObject enableScreenPage;
	public GameObject disableScreenPage;
	public bool screenSwitch = true;
	public bool pageSwitch = false;
	public List<GameObject> specificEnables = new List<GameObject>();
	public List<GameObject> specificDisables = new List<GameObject>();
	public BackgroundSetting backgroundSetting = BackgroundSetting.Auto;

	/// <summary>
	/// The screen shown when SetScreen ran: MenuManager gives its PanelManager the switch to count.
	/// </summary>
	private GameObject leavingScreen;
	private bool screensHanded = false;
	private bool activateOnSetScreen = false;

	public void SetScreen ()
	{
		if (menu_manager == null)
			menu_manager = (MenuManager)FindObjectOfType(typeof(MenuManager));

		leavingScreen = menu_manager.enableScreen;
		menu_manager.SetScreen(enableScreen, disableScreen, enableScreenPage, disableScreenPage, screenSwitch, pageSwitch, specificEnables, specificDisables);

		switch (backgroundSetting)
		{
			case BackgroundSetting.Normal:
				menu_manager.NormalBackgroundSetting();
				break;
			case BackgroundSetting.Lobby:
				menu_manager.LobbyBackgroundSetting();
				break;
			case BackgroundSetting.Dark:
				menu_manager.DarkBackgroundSettings();
				break;
		}

		screensHanded = true;
		if (activateOnSetScreen)
			Activate();
	}

	/// <summary>
	/// Call after SetScreen.
	/// </summary>
	public void Activate ()
	{
		screensHanded = false;
		activateOnSetScreen = false;
		int playing = 0;
		PanelManager panel = null;

		if (leavingScreen != null)
			panel = leavingScreen.GetComponent<PanelManager>();

		if (panel != null)
		{
			if (panel.screenSwitch && panel.elementcount > 0)
				playing += PlayOut(leavingScreen, "screen");

			if (panel.pageSwitch && panel.pageManager != null && panel.pageManager.elementcount > 0 && menu_manager.disableScreenPage != null)
				playing += PlayOut(menu_manager.disableScreenPage, "page");
		}

		// nothing tweens out: switch now
		if (playing == 0)
			menu_manager.SwitchState();
	}

	public void ExitSignal ()
	{
		if (Underway())
			return;
		SetScreen();
		Activate();
	}

	/// <summary>
	/// Beside a CancelAndCallScreenSwitchTrigger that uses this trigger, that one sends its message and
	/// hands the screens, and this click only starts the switch: at once when the screens are handed
	/// already, or as soon as they are.
	/// </summary>
	void OnClick ()
	{
		CancelAndCallScreenSwitchTrigger cancelAndCall = GetComponent<CancelAndCallScreenSwitchTrigger>();
		if (cancelAndCall == null || (cancelAndCall.screenSwitchTrigger != null && cancelAndCall.screenSwitchTrigger != this))
		{
			if (Underway())
				return;
			SetScreen();
			Activate();
		}
		else if (screensHanded)
			Activate();
		else
			activateOnSetScreen = true;
	}

	/// <summary>
	/// True while MenuManager already heads for this trigger's screen, so a second click or Escape
	/// during the tweens does not hand the screens again.
	/// </summary>
	private bool Underway ()
	{
		return screenSwitch && enableScreen != null && menu_manager != null && menu_manager.enableScreen == enableScreen;
	}

	private int PlayOut (GameObject leaving, string tag)
	{
		int count = 0;
		UITweener[] tweenList = leaving.GetComponentsInChildren<UITweener>();
		for (int i = 0; i < tweenList.Length; i++)
		{
			if (tweenList[i].gameObject.CompareTag(tag) && tweenList[i].tweenGroup == (int)MenuManager.Transition.OUT)
			{
				tweenList[i].Reset();
				tweenList[i].Play(true);
				count++;
			}
		}
		return count;
	}
}
