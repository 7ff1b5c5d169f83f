// Stand-in for NGUI's UIAtlas: a texture atlas, a material and the named rectangles (sprites)
// cut from it. Sprites are looked up by name.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour {

	/// <summary>One named sprite of the atlas: outer is its whole rectangle, inner the part inside its border.</summary>
	[System.Serializable]
	public class Sprite {
		public string name = "";
		public Rect outer;
		public Rect inner;
	}

	public Material spriteMaterial;
	public List<Sprite> spriteList = new List<Sprite>();

	/// <summary>The sprite of that name, or null when the atlas has none.</summary>
	public Sprite GetSprite (string name) {
		if (string.IsNullOrEmpty(name)) return null;
		for (int i = 0; i < spriteList.Count; i++) {
			if (spriteList[i] != null && spriteList[i].name == name) return spriteList[i];
		}
		return null;
	}
}
