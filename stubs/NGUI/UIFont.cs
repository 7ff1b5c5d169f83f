// Stand-in for NGUI's UIFont: a bitmap font. Glyphs are not drawn here, so every character
// has the same width, a fraction of the line height (charWidth); sizes are measured in line
// heights as NGUI measures them (the label's localScale turns them into pixels).
using UnityEngine;

public class UIFont : MonoBehaviour {

	public enum SymbolStyle {
		Uncolored,
	}

	internal const float defaultCharWidth = 0.5f;

	/// <summary>Width of one character relative to the line height.</summary>
	public float charWidth = defaultCharWidth;

	/// <summary>
	/// Size of the printed text in line heights: x = characters of the longest line * charWidth,
	/// y = number of lines. With encoding, colour tags are not counted.
	/// </summary>
	public Vector2 CalculatePrintedSize (string text, bool encoding, SymbolStyle symbolStyle) {
		return Measure(text, encoding, charWidth);
	}

	internal static Vector2 Measure (string text, bool encoding, float charWidth) {
		if (string.IsNullOrEmpty(text)) return new Vector2(0f, 0f);
		if (encoding) text = NGUITools.StripSymbols(text);
		string[] lines = text.Split('\n');
		int longest = 0;
		for (int i = 0; i < lines.Length; i++) {
			if (lines[i].Length > longest) longest = lines[i].Length;
		}
		return new Vector2(longest * charWidth, lines.Length);
	}
}
