/*
 * Reports whether a team's first count equals its second, with true selecting red and false blue.
 */
using UnityEngine;

public class TypeCount : MonoBehaviour {

	int[] red;
	int[] blue;

	public TypeCount(int[] _red, int[] _blue) {
		red = _red;
		blue = _blue;
	}

	public bool IsMax(bool team) {
		if(team==true) {
			return red[0]==red[1];
		}
		else {
			return blue[0]==blue[1];
		}
	}
}
