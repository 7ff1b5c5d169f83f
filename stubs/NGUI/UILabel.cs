// Stand-in for NGUI's UILabel: a text widget. It keeps its text (with NGUI's colour tags) and the
// layout settings the scripts set; relativeSize is measured with its UIFont.
using UnityEngine;

public class UILabel : UIWidget {

	public UIFont font;
	public string text = "";
	/// <summary>Width in pixels at which NGUI wraps the text; 0 = no limit.</summary>
	public int lineWidth = 0;
	/// <summary>Most lines shown; 0 = no limit.</summary>
	public int maxLineCount = 0;
	/// <summary>Whether "[rrggbb]" / "[-]" colour tags are read as colours instead of printed.</summary>
	public bool supportEncoding = true;

	/// <summary>
	/// The printed size of the text relative to the font's line height (multiply by localScale for
	/// pixels): width of the longest line by the number of lines.
	/// </summary>
	public Vector2 relativeSize {
		get {
			if (font != null) return font.CalculatePrintedSize(text, supportEncoding, UIFont.SymbolStyle.Uncolored);
			return UIFont.Measure(text, supportEncoding, UIFont.defaultCharWidth);
		}
	}
}
