// Stand-in for NGUI's UISlicedSprite: a widget showing one named sprite of a UIAtlas (NGUI
// stretches it by its border; nothing is drawn here). Its material is the atlas's.
using UnityEngine;

public class UISlicedSprite : UIWidget {

	public UIAtlas atlas;
	public string spriteName = "";

	/// <summary>The atlas's sprite named spriteName, or null (no atlas, or no such sprite).</summary>
	public UIAtlas.Sprite sprite {
		get { return (atlas != null) ? atlas.GetSprite(spriteName) : null; }
	}

	/// <summary>The material the sprite is drawn with: the atlas's.</summary>
	public Material material {
		get { return (atlas != null) ? atlas.spriteMaterial : null; }
	}
}
