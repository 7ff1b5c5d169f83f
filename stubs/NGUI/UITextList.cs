// Stand-in for NGUI's UITextList: a list of text lines shown on textLabel, newest last, keeping at
// most maxEntries lines.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour {

	public UILabel textLabel;
	public int maxEntries = 50;

	List<string> mLines = new List<string>();

	public void Add (string text) {
		if (text == null) return;
		mLines.Add(text);
		while (maxEntries > 0 && mLines.Count > maxEntries) mLines.RemoveAt(0);
		UpdateLabel();
	}

	public void Clear () {
		mLines.Clear();
		UpdateLabel();
	}

	void UpdateLabel () {
		if (textLabel != null) textLabel.text = string.Join("\n", mLines.ToArray());
	}
}
