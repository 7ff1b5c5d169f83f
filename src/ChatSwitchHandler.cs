/*
 * Three-position chat switch (off, global, team) driven by a sliding SpringPanel of icons. On its
 * first Update the panel is sprung back to zero. After that, each time the spring settles, the
 * icons' x position is mapped to a state once and applied to the chat and ChatSender. The R, Y and
 * T keys give direct shortcuts.
 */
using UnityEngine;

public class ChatSwitchHandler : MonoBehaviour{

	public Transform				iconsTrans;
	public UIGrid					grid;
	public float					width;
	public Transform				mTrans;
	public SpringPanel				spanel;
	private bool					readState = false;

	public ChatSender				chatSender;
	public GameObject				chat;
	public UIInput					UIinput;
	public ChatInput				chatInput;
	public UISlicedSprite			teamSprite;
	public GameObject				switchChat;
	public int						lastState = -1;
	public GameObject				chatIcons;
	public bool						initPosition = true;

	/// <summary>
	/// Update clears spanel after each read, so this call is needed to pick up the panel again and
	/// arm the next read.
	/// </summary>
	public void CheckState() { if (spanel == null) { spanel = iconsTrans.GetComponent<SpringPanel>(); readState = true; } }
	public void SetDeathMatch() {}



	public void ToggleChat() { 
		if (chat != null) { if (!chat.activeSelf) { chat.SetActive(true); } 
			else { chat.SetActive(false); } } }

	public void SetTeam(bool _red) {
		if (_red) {teamSprite.spriteName = "button_chat_team_red";}
		else {teamSprite.spriteName = "button_chat_team_blue";}
	}

	void Awake() {
		spanel.enabled = false;

		Account account = (Account) FindObjectOfType(typeof(Account));
		// An Account must be present; in single player the switch disables itself.
		if (account.GetSinglePlayer()) {
			gameObject.SetActive(false);
		}
	}
	
	// Use this for initialization
	void Start () { spanel.enabled = false;
		width = grid.cellWidth/2;
		SpringPanel.Begin(chatIcons, Vector3.zero, 16);
	}
	void Update() { if (initPosition) {spanel.enabled = false; spanel.target = Vector3.zero; spanel.enabled = true; initPosition = false; readState = true;} else {
		// Nothing is read while the spring is still moving.
		if (readState) { if (spanel.enabled == true) {return;} 
			if (Input.GetKeyDown(KeyCode.R)) {chat.SetActive(false);} 
			else if (Input.GetKeyDown (KeyCode.Y)) {chat.SetActive(true); chatSender.ChangeToGlobalChat(); UIinput.Selected(true); chatInput.selectChatArea = true;}
			else if (Input.GetKeyDown(KeyCode.T)) {chat.SetActive(true); chatSender.ChangeToTeamChat(); UIinput.Selected(true); chatInput.selectChatArea = true;}
			if (readState && spanel != null) { if (spanel.enabled == false) {
					int state = -1;
					bool sameState = false;
					for (int i = 0; i < 3; i++) {
						// width is half a grid cell, so state i covers x in (-width - 2i*width,
						// width - 2i*width). For cellWidth 100: state 0 is (-50, 50), state 1 is
						// (-150, -50), state 2 is (-250, -150). Any other x leaves state at -1,
						// which no case handles.
						if (iconsTrans.localPosition.x < width - i * (width*2f)) {
							if (iconsTrans.localPosition.x > -width + i * -(width * 2f)) {
								state = i;
								// Landing on the same state twice in a row focuses the chat input.
								if (lastState == state) {
									sameState = true;
								}
								lastState = state;
								break;
							}
						}
					} // loop

					switch(state) {
						case 0: /* OFF */
							if (chat.activeSelf) {ToggleChat();}
							break;
						case 1: /* G */
							if (!chat.activeSelf) {ToggleChat();}
							chatSender.ChangeToGlobalChat();
							if (sameState) { UIinput.Selected(true); chatInput.selectChatArea = true; }
							break;
						case 2: /* T */
							if (!chat.activeSelf) {ToggleChat();}
							chatSender.ChangeToTeamChat();
							if (sameState) { UIinput.Selected(true); chatInput.selectChatArea = true; }
							break;
					} // switch

					// Clearing both fields limits this to one read per settle, until CheckState is
					// called again.
					readState = false; spanel = null;
			} } } } }
}
