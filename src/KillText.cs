/*
 * Lays out one kill-feed line each frame. The killer, destroy and killed labels sit on one row,
 * placed left to right from x 55, and the killer and killed widths shrink to fit the room left on
 * screen.
 */
using UnityEngine;

public class KillText : Bs {
	
	public UILabel killerText, destroyText, killedText;
	public Vector3 goalPos, previousPos;
	private Vector3 tempPos;
	private bool noTrim = false;
	
	private void Update(){
		noTrim = false;
		killerText.maxLineCount = destroyText.maxLineCount = killedText.maxLineCount = 1;
		// Room is half the screen minus this object's x, minus 163 and the destroy label's width.
		// With width 800, x 0 and destroy 40, that gives 197. If both measured names plus 5 each
		// fit, killer keeps its full width; otherwise killer is capped at 98, and killed gets 197
		// minus the killer width.
		float width = Screen.width / 2f - transform.position.x;
		width -= 163;
		width -= destroyText.lineWidth;
		int killerWidth = (int)(killerText.font.CalculatePrintedSize(killerText.text, true,
								UIFont.SymbolStyle.Uncolored).x * killerText.transform.localScale.x);
		int killedWidth = (int)(killedText.font.CalculatePrintedSize(killedText.text, true,
								UIFont.SymbolStyle.Uncolored).x * killedText.transform.localScale.x);
		killerWidth += 5;
		killedWidth += 5;
		
		if (killerWidth + killedWidth <= (int)width){
			noTrim = true;
		}
		
		if (killerText.lineWidth > (int)(width / 2) && !noTrim){
			killerText.lineWidth = (int)(width / 2);
		}
		else if (noTrim){
			killerText.lineWidth = killerWidth;
		}
		
		killedText.lineWidth = (int)width - killerText.lineWidth;
		
		tempPos = killerText.transform.localPosition;
		tempPos.x = 55;
		tempPos.z = -1;
		killerText.transform.localPosition = tempPos;
		tempPos.x = killerText.transform.localPosition.x + killerText.lineWidth;
		destroyText.transform.localPosition = tempPos;
		tempPos.x = destroyText.transform.localPosition.x + destroyText.lineWidth + 5;
		killedText.transform.localPosition = tempPos;

	}
}
