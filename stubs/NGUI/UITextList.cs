// Stand-in for NGUI's UITextList: a list of text lines shown on textLabel. The scripts use only its
// label.
using UnityEngine;

public class UITextList : MonoBehaviour {

	public UILabel textLabel;
}
