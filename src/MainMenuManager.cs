/*
 * Declares an empty ScreenManager subclass that adds no members of its own.
 */
using UnityEngine;

public class MainMenuManager : ScreenManager {
}
