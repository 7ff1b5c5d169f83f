// The user's drag of the chat switch's icon strip in a match (the host has no dragging): a click on
// a chat icon stands for dragging the strip until that icon sits in the switch's centre and letting
// go. The strip then springs there, as NGUI's panel does after a drag, and the icon's
// UIButtonMessage has ChatSwitchHandler (CheckState) read where it comes to rest.
using UnityEngine;

public class ChatIconDrag : MonoBehaviour
{
	/// The strip that moves (ChatSwitchHandler's iconsTrans, with its SpringPanel).
	public GameObject strip;
	public float strength = 16f;

	void OnClick ()
	{
		Vector3 at = strip.transform.localPosition;
		SpringPanel.Begin (strip, new Vector3 (-transform.localPosition.x, at.y, at.z), strength);
	}
}
