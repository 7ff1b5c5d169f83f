/*
 * Drives one lobby slot. Initialize picks a team colour: yellow for -1, blue for 0, red for 1, and
 * black for any other value. It then resets the slot to the waiting state. Set writes the number,
 * name and tank type labels. Activate tints the three areas green for the local player, or in the
 * team colour otherwise; turning it off clears the slot instead.
 */
using UnityEngine;

public class PlayerLobbySlot : MonoBehaviour {

	// Team
	public int team;
	public Color teamColor;

	// labels
	public UILabel number;
	public UILabel name;
	public UILabel type;

	// areas
	public UISlicedSprite areaNumber;
	public UISlicedSprite areaName;
	public UISlicedSprite areaType;

	// for the highlighting function
	public UISlicedSprite highLight;

	// Active state bool
	public bool active;

	/// <summary>
	/// Lets Clear rewrite the labels only once in a row. Initialize and Set reset it to false, so
	/// the next Clear takes effect again.
	/// </summary>
	private bool cleared;

	private Color redColor = new Color (178f / 255f, 34f / 255f, 34f / 255f, 255f / 255f);
	private Color blueColor = new Color (70f / 255f, 130f / 255f, 180f / 255f, 255f / 255f);

	// Use this for initialization
	public void Initialize () {

		// Forced to false so the Clear at the end of Initialize always runs and paints the waiting
		// state.
		cleared = false;

		teamColor = Color.black;

		if (team == -1) {
			teamColor = Color.yellow;
		}
		else if (team == 0) {
			teamColor = blueColor;
		}
		else if (team == 1) {
			teamColor = redColor;
		}

		Clear ();

	}

	public void Set (int _id, string _name, string _tankType) {
		// The displayed number is one-based, so id 0 shows "1".
		number.text = (_id + 1).ToString ();
		name.text = _name;
		type.text = _tankType;
		cleared = false;
		active = true;
	}

	public void Activate (bool _turnOn, bool _player) {

		// Turning on never resets cleared, so only a later Set lets Clear repaint after this.
		if (_turnOn == true) {
			IsActive ();
			if (_player) {
				areaNumber.color = Color.green;
				areaName.color = Color.green;
				areaType.color = Color.green;
			}else{
				areaNumber.color = teamColor;
				areaName.color = teamColor;
				areaType.color = teamColor;
			}
		}
		else {
			Clear ();
		}
	}

	public void IsActive () {
		active = true;
	}

	private void SetPlayerSlot () {
	}

	private void SetNormalSlot () {
	}

	public void Clear () {
	
		if (!cleared) {
		
			name.text = "Waiting...";
			number.text = "-";
		
			type.text = "...";

			areaNumber.color = Color.grey;
			areaName.color = Color.grey;
			areaType.color = Color.grey;

			active = false;

			cleared = true;
		}

	}

}
