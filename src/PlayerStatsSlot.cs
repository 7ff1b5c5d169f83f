/*
 * Drives one scoreboard row. Initialize derives a dimmed team colour and blanks every label. Set,
 * AddKill, AddDeath and AddID overwrite label text with the given values rather than adding to
 * them. Activate paints the four areas according to whether the slot is live and whether it
 * belongs to the local player. Clear is simply Activate(false, false).
 */
using UnityEngine;

public class PlayerStatsSlot : MonoBehaviour {

	// the single slot that belongs to this player and contains the players information

	public int team;
	private Color teamColor;

	public UILabel name;
	public UILabel number;
	public UILabel kills;
	public UILabel deaths;

	public UISlicedSprite areaName;
	public UISlicedSprite areaNumber;
	public UISlicedSprite areaKills;
	public UISlicedSprite areaDeaths;
	public UISlicedSprite highLight;

	// the bool that tells if the slot is being used (has a player in it)
	public bool active;

	private Color redColor = new Color (178f / 255f, 34f / 255f, 34f / 255f, 255f / 255f);
	private Color blueColor = new Color (70f / 255f, 130f / 255f, 180f / 255f, 255f / 255f);
	/// <summary>
	/// This starting value is replaced in Initialize with grey scaled by 0.8.
	/// </summary>
	private Color deathColor = new Color (70f / 255f, 130f / 255f, 180f / 255f, 255f / 255f);

	// Use this for initialization
	public void Initialize () {
	
		teamColor = Color.black;

		if (team == -1) {
			// Multiplying a Color by a float scales all four channels, alpha included. So 0.8
			// gives a darker, slightly see-through tint.
			teamColor = Color.yellow * 0.8f;
		}
		else if (team == 0) {
			teamColor = blueColor * 0.8f;
		}
		else if (team == 1) {
			teamColor = redColor * 0.8f;
		}

		deathColor = Color.grey * 0.8f;

		highLight.color = Color.white;

		active = false;

		name.text = System.String.Empty;
		number.text = System.String.Empty;
		kills.text = System.String.Empty;
		deaths.text = System.String.Empty;
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void AddKill (int _kills) {
		string killString = _kills.ToString ();

		if (kills == null){
			return;
		}

		kills.text = killString;
	}

	public void AddDeath (int _deaths) {
		string deathString = _deaths.ToString ();
		
		if (deaths == null){
			return;
		}

		deaths.text = deathString;
	}

	public void AddID (int _id) {
		// Shown one-based, so id 4 displays "5".
		string idString = (_id + 1).ToString ();
		
		if (number == null){
			return;
		}

		number.text = idString;
	}

	public void Set (int _id, string _name, int _kills, int _deaths) {
		// Only the name label is null-checked before all four labels are written.
		if (name == null){
			return;
		}

		number.text = (_id + 1).ToString ();
		name.text = _name;
		kills.text = _kills.ToString ();
		deaths.text = _deaths.ToString ();
	}

	public void Activate (bool _value, bool _player) {

		if (name == null){
			return;
		}

		if (_value == true) {
		
			if (_player == true) {
				// The local player's highlight uses a 0.95 tint: green when team is -1, otherwise
				// the team colour. The four areas then copy it. For any other team value the
				// highlight keeps its previous colour, which is white after Initialize.
				if (team == -1){
					highLight.color = Color.green * 0.95f;
				}else if (team == 0){
					highLight.color = blueColor * 0.95f;
				}else if (team == 1){
					highLight.color = redColor * 0.95f;
				}

				areaName.color = highLight.color;
				areaNumber.color = highLight.color;
				areaKills.color = highLight.color;
				areaDeaths.color = highLight.color;
			}else{
				areaName.color = teamColor;
				areaNumber.color = teamColor;
				areaKills.color = teamColor;
				areaDeaths.color = teamColor;
			}

		}
		else {
			
			// An inactive local-player slot gets plain grey. Any other inactive slot gets
			// deathColor, which is grey times 0.8 and so darker and slightly transparent.
			if (_player == true) {
				
				areaName.color = Color.grey;
				areaNumber.color = Color.grey;
				areaKills.color = Color.grey;
				areaDeaths.color = Color.grey;

			}else{
				
				areaName.color = deathColor;
				areaNumber.color = deathColor;
				areaKills.color = deathColor;
				areaDeaths.color = deathColor;

			}
		}

		// active mirrors the last Activate argument, so Clear leaves it false.
		active = _value;
	}

	// Clears the slot and tells it is empty
	public void Clear () {
		Activate(false, false);
	}

}
