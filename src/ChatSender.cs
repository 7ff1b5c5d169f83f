/*
 * Networked chat box. Awake moves it under ChatSystem, points its anchors at HudCamera and hooks
 * it into ChatSwitchHandler and NGUIChat. Start, and then every Update, poll Game until the local
 * player exists. They read the player's name first and the team second (red 1, blue 0, deathmatch
 * -1), then configure ChatSwitchHandler. The SendChatMessage RPC appends color-coded lines to
 * chatLabel and filters team messages by the local team.
 */
using UnityEngine;
using RestNet;
using LitJson;

public class ChatSender : Photon.MonoBehaviour {

		public UILabel					chatLabel;
		public int							team = 0;

		private Player					player;
		private Game					game;
		public GameObject				chatTeam;
		public UILabel					inputLabel;
		public UITextList				textList;
		public NGUIChat					nguiChatScreenHandler;
		public ChatSwitchHandler		csh;
		public GameObject				child;
		public bool						canSendTeamMessage = true;
		public string					playerName = string.Empty;
		/// <summary>
		/// getName and getTeam clear once resolved; the team is read only after the name has been
		/// found.
		/// </summary>
		private bool					getName = true;
		private bool					getTeam = true;
		public bool						SendGlobalMessage = true;

		public void ChangeToGlobalChat() {
			SendGlobalMessage = true;
		}

		public void ChangeToTeamChat() {
			SendGlobalMessage = false;
		}

		void Awake(){
			GameObject chatSystem = GameObject.Find("ChatSystem");
			if (chatSystem != null) {
				transform.parent = chatSystem.transform;
				transform.position = Vector3.zero;
			}
			// Local scale is reset to 1 after reparenting, so the box keeps unit scale under
			// ChatSystem.
			transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	
			UIAnchor[] UIAnchorArray = GetComponentsInChildren<UIAnchor>();
			// An object named HudCamera with a Camera must exist, or this line throws.
			Camera hudCamera = GameObject.Find("HudCamera").GetComponent<Camera>();
			for (int i = 0; i < UIAnchorArray.Length; i++){ UIAnchorArray[i].uiCamera = hudCamera; }

			GetComponent<InitializeHandler>().SetCamera(hudCamera);
			GetComponent<InitializeHandler>().Initialize();

			csh = (ChatSwitchHandler) FindObjectOfType(typeof(ChatSwitchHandler));
			if (csh != null) 
			{
				csh.chatSender = gameObject.GetComponent<ChatSender>();
				csh.initPosition = true;
				if (child != null) csh.chat = child;
				csh.UIinput.label = inputLabel;
				textList.textLabel.text = string.Empty;//csh is using it, else you get double text
				csh.chatInput.textList = textList;
				// CheckState picks up the SpringPanel and arms state reading, and ToggleChat flips
				// the chat's visibility.
				csh.CheckState(); csh.ToggleChat(); 
			}

			if (nguiChatScreenHandler == null) 
			{ nguiChatScreenHandler = (NGUIChat) FindObjectOfType(typeof(NGUIChat)); }

			if (nguiChatScreenHandler != null) 
			{ nguiChatScreenHandler.Initialize();}
		}

		void Start () {
			// Same resolution as Update, so the name and team can already be set on the first
			// frame.
			if (getName) {
				if (game == null) {
					game = (Game) FindObjectOfType(typeof(Game));
				}
				if (game != null && game.player != null) {
					playerName = game.player.name;
					getName = false;
				}
			}
			if (!getName && getTeam) {
				if (game == null) {
					game = (Game) FindObjectOfType(typeof(Game));
				}
				if (game != null && game.player != null) {
					bool done = false;
					// Deathmatch gives team -1, which disables team messages and forces global
					// chat; otherwise red maps to 1 and anything else to 0.
					if (!game.deathMatch) {
						if (game.player.red) {team = 1;}
						else {team = 0;}
						done = true;
					} else {
						team = -1;
						done = true;
					}

					if (done) {
						if (team == -1) {
							canSendTeamMessage = false;
							// csh must have been found in Awake, or this throws.
							csh.SetDeathMatch();
							ChangeToGlobalChat();
						} else {
							canSendTeamMessage = true;
							if (team == 1) {
								csh.SetTeam(true);
							} else {
								csh.SetTeam(false);
							}
						}
						getTeam = false;
					}
				}
			}
		}

		void Update(){
			if (getName) {
				if (game == null) {
					game = (Game) FindObjectOfType(typeof(Game));
				}
				if (game != null && game.player != null) {
					playerName = game.player.name;
					getName = false;
				}
			}
			if (!getName && getTeam) {
				if (game == null) {
					game = (Game) FindObjectOfType(typeof(Game));
				}
				if (game != null && game.player != null) {
					bool done = false;

					if (!game.deathMatch) {
						if (game.player.red) {team = 1;}
						else {team = 0;}
						done = true;
					} else {
						team = -1;
						done = true;
					}

					if (done) {
						if (team == -1) {
							canSendTeamMessage = false;
							csh.SetDeathMatch();
							ChangeToGlobalChat();
						} else {
							canSendTeamMessage = true;
							if (team == 1) {
								csh.SetTeam(true);
							} else {
								csh.SetTeam(false);
							}
						}
						getTeam = false;
					}
				}
			}
		}

		private string FormatChatMessage(string _playerName, string _message, string _RGBColorName, string _RGBColorMessage){
				// Produces NGUI color markup, for example ("P1", "hi", "FF0000", "FFFFFF") gives
				// "[FF0000]P1 : [-][FFFFFF]hi[-]\n". StripSymbols removes markup from the name and
				// message so it cannot change the formatting.
				return string.Format("[{0}]{1} : [-][{2}]{3}[-]\n", _RGBColorName, NGUITools.StripSymbols(_playerName), _RGBColorMessage , NGUITools.StripSymbols(_message));
		}

		[RPC]
	public void SendChatMessage(string _playerName, int _team, string _message, bool _sendGlobalMessage){
			// A team message appears only when the sender's team equals the local team and the
			// local team is not -1. Global messages are colored by the sender's team: red for 1,
			// blue for 0, green for -1. Any other team value appends nothing, but CheckWriteLines
			// still runs.
			if (!_sendGlobalMessage) {
				// Team messages received will not show up in global chat
				if ((team == _team) && team != -1) {
					if (_team == 1) {
						chatLabel.text += FormatChatMessage(_playerName, _message, "FF0000", "FFFFFF");
					}else if (_team == 0) {
						chatLabel.text += FormatChatMessage(_playerName, _message, "0000FF", "FFFFFF");
					}
					
					nguiChatScreenHandler.CheckWriteLines();
				}
			} else {
				if (_team == 1) {
					chatLabel.text += FormatChatMessage(_playerName, _message, "FF0000", "FFFFFF");
				}else if (_team == 0) {
					chatLabel.text += FormatChatMessage(_playerName, _message, "0000FF", "FFFFFF");
				}else if (_team == -1) {
					chatLabel.text += FormatChatMessage(_playerName, _message, "00FF00", "FFFFFF");
				}
				
				nguiChatScreenHandler.CheckWriteLines();
				// In global, all messages are shown.
			}  
	}
}
