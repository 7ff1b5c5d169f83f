using UnityEngine;

/// <summary>
/// A map button of the level select: hands its map to LevelSelectManager.SetMapName. NGUI's button
/// message passes no string, so the map is the button's inspector value.
/// </summary>
public class MapButton : MonoBehaviour
{
	public LevelSelectManager levelSelect;
	public string mapName;

	void OnClick ()
	{
		levelSelect.SetMapName(mapName);
	}
}
