using UnityEngine;

/// <summary>
/// Keeps the chat label of the match to its last lines: ChatSender appends one line a message
/// ("...\n") and calls CheckWriteLines, which drops the oldest lines beyond maxLines, so the newest
/// stay in view.
/// </summary>
public class NGUIChat : MonoBehaviour {

	public UILabel chatLabel;
	/// <summary>
	/// Lines kept on the label; 0 takes the label's maxLineCount, or defaultLines when that is 0.
	/// </summary>
	public int maxLines = 0;
	public int defaultLines = 6;

	/// <summary>
	/// Called by ChatSender once its chat box is in place. Without a label of its own, the chat
	/// box's label is used.
	/// </summary>
	public void Initialize () {
		if (chatLabel == null) {
			ChatSender chatSender = (ChatSender) FindObjectOfType(typeof(ChatSender));
			if (chatSender != null) {
				chatLabel = chatSender.chatLabel;
			}
		}
		if (maxLines <= 0 && chatLabel != null) {
			maxLines = chatLabel.maxLineCount > 0 ? chatLabel.maxLineCount : defaultLines;
		}
		CheckWriteLines();
	}

	public void CheckWriteLines () {
		if (chatLabel == null || string.IsNullOrEmpty(chatLabel.text)) {
			return;
		}
		int lines = maxLines > 0 ? maxLines : defaultLines;
		string text = chatLabel.text;
		// A trailing newline ends the last line and does not start a new one.
		int end = text.EndsWith("\n") ? text.Length - 1 : text.Length;
		int count = 0;
		for (int i = end - 1; i >= 0; i--) {
			if (text[i] == '\n') {
				count++;
				if (count == lines) {
					chatLabel.text = text.Substring(i + 1);
					return;
				}
			}
		}
	}
}
