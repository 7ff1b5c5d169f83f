using UnityEngine;

public class PageManager : MonoBehaviour 
{
	/// <summary>
	/// Number of tanks to leave out of the game.
	/// </summary>
	public int disablecount; // the amount of the tanks to disable from the game
	public int elementcount;
	public string findTag;
}
