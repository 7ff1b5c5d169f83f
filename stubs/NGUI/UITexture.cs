// Stand-in for NGUI's UITexture: a widget showing one whole texture with a material of its own.
using UnityEngine;

public class UITexture : UIWidget {

	public Material material;
	public Texture mainTexture;
}
