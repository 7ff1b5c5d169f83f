// Stand-in for NGUI's NGUITools: the helper functions the scripts call (activation, colour tags,
// widget colliders, finding the UI camera).
using System.Text;
using UnityEngine;

public static class NGUITools {

	/// <summary>
	/// Activates or deactivates go. Its children follow it, as the active state of a hierarchy
	/// does (Unity 4): each keeps its own state, and shows when all above it are active.
	/// </summary>
	public static void SetActive (GameObject go, bool state) {
		if (go == null) return;
		go.SetActive(state);
	}

	/// <summary>The text without NGUI's colour tags: "[rrggbb]" (six hex digits) and "[-]".</summary>
	public static string StripSymbols (string text) {
		if (text == null) return null;
		StringBuilder sb = new StringBuilder(text.Length);
		int i = 0;
		while (i < text.Length) {
			if (text[i] == '[') {
				if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') { i += 3; continue; }
				if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text, i + 1, 6)) { i += 8; continue; }
			}
			sb.Append(text[i]);
			i++;
		}
		return sb.ToString();
	}

	static bool IsHex (string s, int start, int count) {
		for (int i = start; i < start + count; i++) {
			char c = s[i];
			bool hex = (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
			if (!hex) return false;
		}
		return true;
	}

	/// <summary>
	/// Gives go a BoxCollider (its own, added when it has none) that covers the widgets on it and
	/// under it, in go's local space. A widget covers its transform's scale, centred on its position
	/// (NGUI sizes widgets by their scale). With no widget there it returns null.
	/// </summary>
	public static BoxCollider AddWidgetCollider (GameObject go) {
		if (go == null) return null;
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return null;

		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		for (int i = 0; i < widgets.Length; i++) {
			// The widget's centre and size in go's space: unit box at its origin, scaled up the chain.
			Vector3 centre = Vector3.zero;
			Vector3 size = new Vector3(1f, 1f, 1f);
			for (Transform t = widgets[i].transform; t != null && t != go.transform; t = t.parent) {
				Vector3 s = t.localScale;
				centre = t.localPosition + new Vector3(centre.x * s.x, centre.y * s.y, centre.z * s.z);
				size = new Vector3(size.x * s.x, size.y * s.y, size.z * s.z);
			}
			Vector3 half = new Vector3(System.Math.Abs(size.x) * 0.5f, System.Math.Abs(size.y) * 0.5f, System.Math.Abs(size.z) * 0.5f);
			min = new Vector3(System.Math.Min(min.x, centre.x - half.x), System.Math.Min(min.y, centre.y - half.y), System.Math.Min(min.z, centre.z - half.z));
			max = new Vector3(System.Math.Max(max.x, centre.x + half.x), System.Math.Max(max.y, centre.y + half.y), System.Math.Max(max.z, centre.z + half.z));
		}

		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		box.center = (min + max) * 0.5f;
		box.size = max - min;
		return box;
	}

	/// <summary>The first camera whose culling mask includes layer, or null.</summary>
	public static Camera FindCameraForLayer (int layer) {
		int mask = 1 << layer;
		Object[] cameras = Object.FindObjectsOfType(typeof(Camera));
		for (int i = 0; i < cameras.Length; i++) {
			Camera cam = cameras[i] as Camera;
			if (cam != null && (cam.cullingMask & mask) != 0) return cam;
		}
		return null;
	}
}
