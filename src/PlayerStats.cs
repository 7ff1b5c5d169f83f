/*
 * Holds a player's name, team flag and kill and death counts; the constructor sets id, kills and
 * deaths to zero.
 */
using UnityEngine;

public class PlayerStats {

	public int red;
	public int id;
	public int kills;
	public int deaths;
	
	public string username = System.String.Empty;
	
	//////////////
	// Constructor
	//////////////
	public PlayerStats (string _name, int _red) {
		id = 0;
		kills = 0;
		deaths = 0;
		username = _name;
		red = _red;
	}

}
