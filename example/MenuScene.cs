// Scene 0, the main menu, as far as it is built yet: the Account, kept across loads.
using UnityEngine;

public static class MenuScene
{
	public static string userName;
	public static string serverUrl;

	public static void Build ()
	{
		Account account = new GameObject ("Account").AddComponent<Account> ();
		account.singlePlayer = userName == null;
		account.userName = userName ?? "Player";
		account.serverUrl = serverUrl;
	}
}
