using UnityEngine;

/// <summary>
/// Sits on the chat's UIInput (ChatSwitchHandler's UIinput) and receives its OnSubmit: a typed line
/// goes to every client through the chat box's SendChatMessage RPC, with this player's name, team
/// and the global/team choice of ChatSender; ChatSender renders and strips it on arrival.
/// </summary>
public class ChatInput : MonoBehaviour {

	/// <summary>
	/// The chat box's list, handed over by ChatSender when the box joins the switch handler; no line
	/// is sent before, as there is no chat box to show it.
	/// </summary>
	public UITextList textList;
	/// <summary>
	/// Set by ChatSwitchHandler when it focuses the field (R/Y/T or landing twice on a chat
	/// mode): the next Update starts a fresh line, so the key that opened the chat is not part of
	/// it, and keeps the field selected.
	/// </summary>
	public bool selectChatArea = false;

	private UIInput mInput;
	private ChatSender chatSender;

	void Start () {
		mInput = GetComponent<UIInput>();
	}

	void Update () {
		if (selectChatArea) {
			selectChatArea = false;
			if (mInput == null) {
				mInput = GetComponent<UIInput>();
			}
			if (mInput != null) {
				mInput.text = string.Empty;
				mInput.Selected(true);
			}
		}
	}

	/// <summary>
	/// UIInput's submit message (its functionName, "OnSubmit") with the typed text.
	/// </summary>
	void OnSubmit (string text) {
		if (mInput == null) {
			mInput = GetComponent<UIInput>();
		}
		if (chatSender == null) {
			chatSender = (ChatSender) FindObjectOfType(typeof(ChatSender));
		}

		if (textList != null && chatSender != null && text != null && text.Trim().Length > 0) {
			string playerName = chatSender.playerName;
			if (string.IsNullOrEmpty(playerName)) {
				playerName = PhotonNetwork.playerName;
			}
			// Team lines need a team: in a death match (team -1) every line is global.
			bool global = chatSender.SendGlobalMessage || !chatSender.canSendTeamMessage;
			chatSender.photonView.RPC("SendChatMessage", PhotonTargets.All, playerName, chatSender.team, text, global);
		}

		if (mInput != null) {
			mInput.text = string.Empty;
			mInput.Selected(false);
		}
	}
}
