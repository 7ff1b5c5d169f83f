// Stand-in for NGUI's UIWidget: the base of the drawn elements (labels, sprites, textures).
// Nothing is drawn here; a widget keeps its colour and depth for the scripts, and `enabled`
// (Behaviour's) says whether it would be drawn.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour {

	public Color color = Color.white;
	public int depth = 0;
}
