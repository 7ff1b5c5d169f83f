// The start: it does Unity's part and no more. It registers the scenes and prefabs that the scripts
// expect (built in code), loads scene 0 and runs frames while it reads the commands of the README,
// until a script calls Application.Quit.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Example
{
	static bool registered;
	public static GameServer.Server server;

	/// Registers the scenes and prefabs once, resets the engine, points the Account at the game server
	/// for an online NAME (null: single player) and loads scene 0.
	public static void Start (string onlineName)
	{
		if (!registered) {
			Prefabs.Register ();
			Host.RegisterScene ("MainMenu", MenuScene.Build);
			MapScene.RegisterMaps ();
			registered = true;
		}
		Host.Reset ();
		PhotonNetwork.ResetForHost ();
		GoogleIAB.ResetForHost ();
		MenuScene.userName = onlineName;
		MenuScene.serverUrl = null;
		if (onlineName != null) {
			if (server == null)
				server = GameServer.Server.Start ();
			MenuScene.serverUrl = server.Url;
		}
		Application.LoadLevel (0);
		Host.Frame ();
	}

	/// Runs one command line; returns false for an unknown command.
	public static bool Command (string line)
	{
		int hash = line.IndexOf ('#');
		if (hash >= 0)
			line = line.Substring (0, hash);
		line = line.Trim ();
		if (line.Length == 0)
			return true;
		string[] parts = line.Split (new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string cmd = parts[0];
		string arg = parts.Length > 1 ? parts[1] : "";
		string rest = parts.Length > 2 ? parts[2] : "";
		switch (cmd) {
		case "load":
			Application.LoadLevel (arg);
			Host.Frame ();
			return true;
		case "click":
			GameObject clicked = Active ((arg + " " + rest).Trim ());
			// NGUI finds what is clicked through its collider: a disabled one takes no click
			Collider hit = clicked != null ? clicked.GetComponent<Collider> () : null;
			if (hit != null && !hit.enabled) {
				Console.WriteLine ("host: " + clicked.name + " takes no click (its collider is disabled)");
				clicked = null;
			}
			if (clicked != null) {
				clicked.SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
				Host.Frame ();
			}
			return true;
		case "press":
			Host.PressKey (Key (arg));
			Host.Frame ();
			return true;
		case "hold":
			Host.HoldKey (Key (arg));
			return true;
		case "release":
			Host.ReleaseKey (Key (arg));
			return true;
		case "mouse":
			Host.SetMouseAxes (Number (arg), Number (rest));
			Host.Frame ();
			return true;
		case "slider":
			GameObject slider = Active (arg);
			if (slider != null) {
				slider.GetComponent<UISlider> ().sliderValue = Number (rest);
				Host.Frame ();
			}
			return true;
		case "check":
			GameObject check = Active (arg);
			if (check != null) {
				check.GetComponent<UICheckbox> ().isChecked = rest.Trim () == "on";
				Host.Frame ();
			}
			return true;
		case "type":
			GameObject input = Active (arg);
			if (input != null) {
				input.GetComponent<UIInput> ().Submit (rest);
				Host.Frame ();
			}
			return true;
		case "wait":
			Host.Wait (Number (arg));
			return true;
		case "show":
			foreach (string shown in Labels ())
				Console.WriteLine (shown);
			return true;
		}
		Console.WriteLine ("host: unknown command " + cmd);
		return false;
	}

	/// The text of every label on an active object, "path: text" (a disabled label is not drawn).
	public static string[] Labels ()
	{
		UILabel[] labels = (UILabel[])UnityEngine.Object.FindObjectsOfType (typeof(UILabel));
		System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string> ();
		for (int i = 0; i < labels.Length; i++)
			if (labels[i].enabled)
				lines.Add (Path (labels[i].transform) + ": " + labels[i].text);
		return lines.ToArray ();
	}

	public static string Path (Transform t)
	{
		return t.parent == null ? t.name : Path (t.parent) + "/" + t.name;
	}

	static GameObject Active (string name)
	{
		GameObject go = GameObject.Find (name);
		if (go == null)
			Console.WriteLine ("host: no active object named " + name);
		return go;
	}

	static KeyCode Key (string name)
	{
		return (KeyCode)Enum.Parse (typeof(KeyCode), name, true);
	}

	static float Number (string text)
	{
		return float.Parse (text, CultureInfo.InvariantCulture);
	}
}

public static class Program
{
	public static int Main (string[] args)
	{
		string online = null, script = null;
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--online" && i + 1 < args.Length)
				online = args[++i];
			else
				script = args[i];
		}
		TextReader reader = script != null ? new StreamReader (script) : Console.In;
		Example.Start (online);
		string line;
		while (!Host.quitRequested && (line = reader.ReadLine ()) != null) {
			try {
				Example.Command (line);
			} catch (Exception e) when (e is ArgumentException || e is FormatException) {
				Console.WriteLine ("host: cannot read \"" + line.Trim () + "\": " + e.Message);
			}
		}
		if (Example.server != null)
			Example.server.Stop ();
		return 0;
	}
}
