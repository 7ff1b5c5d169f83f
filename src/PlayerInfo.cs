using UnityEngine;

/// <summary>
/// Plain data holder for one player's name, team, id and tank type.
/// </summary>
public class PlayerInfo {

	// Username
	public string name;
	// Player's team
	public int team;
	// Player's ID
	public int id;
	// Tank Type
	public string tankType;

	//////////////
	// Constructor
	//////////////
	public PlayerInfo (string _name, int _team, int _id, string _tankType) {
		name = _name;
		team = _team;
		id = _id;
		tankType = _tankType;
	}
	
}
