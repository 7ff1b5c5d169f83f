/*
 * Animates a stack of KillText entries. Each frame every entry's killer label eases toward its
 * goalPos, and entries are pushed up by addPos and faded out. Entries whose goal lies above the
 * base height of 20 are destroyed once they arrive. KillText resets x and lays out the other two
 * labels, so only the y movement made here shows.
 */
using UnityEngine;
using System.Collections.Generic;

public class KillTextHandler : MonoBehaviour {

	public List<KillText> killTexts = new List<KillText>();
	private int lastUpdateCount = 0;
	public Vector3 basePos = new Vector3(55, 20, -1);
	public Vector3 addPos = new Vector3(0, 30, 0);
	private float lifeTime;
	public bool newGoals = false;
	
	// Use this for initialization
	void Start () {
		lastUpdateCount = 0;
		lifeTime = 5.0f;
		newGoals = false;
	}
	
	// Update is called once per frame
	void Update () {
		// With one to five entries, goals shift after four of the five seconds; with more than
		// five they shift at once. newGoals blocks another shift until an entry finishes and
		// resets it.
		if (killTexts.Count > 0 && killTexts.Count <= 5){
			lifeTime -= Time.deltaTime;
			if (lifeTime <= 1 && !newGoals){
				NewGoals();
			}
		}
		else if (killTexts.Count > 5){
			lifeTime = 5;
			if (!newGoals){
				NewGoals();
			}
		}
		else{
			lifeTime = 5;
			newGoals = false;
		}
		
		UpdatePositions();
		lastUpdateCount = killTexts.Count;
	}
	
	void NewGoals(){
		for (int i = 0; i < killTexts.Count; i++){
			killTexts[i].goalPos += addPos;
			killTexts[i].previousPos += addPos;
		}
		newGoals = true;
	}
	
	void UpdatePositions(){
		// The loop runs backward so that RemoveAt doesn't skip the next entry. Each frame closes
		// 2*deltaTime of the remaining gap and snaps once within 0.1 units.
		for (int i = killTexts.Count - 1; i >= 0; i--){
			killTexts[i].killerText.transform.localPosition += (killTexts[i].goalPos - 
				killTexts[i].killerText.transform.localPosition) * Time.deltaTime * 2;

			if ((killTexts[i].goalPos - killTexts[i].killerText.transform.localPosition).sqrMagnitude <= 0.01f){
				killTexts[i].killerText.transform.localPosition = killTexts[i].goalPos;
			}
		
			if (killTexts[i].goalPos.y > 20 && killTexts[i].killerText.transform.localPosition != killTexts[i].goalPos){
				// Alpha is the remaining y distance over addPos.y. With goal 50 and y 35, alpha is
				// 15/30 = 0.5, and it fades to 0 on arrival.
				SetAlphaColor(Mathf.Abs(Mathf.Abs(killTexts[i].killerText.transform.localPosition.y) 
					- Mathf.Abs(killTexts[i].goalPos.y)) / addPos.y, i);
			}
		
			if (killTexts[i].goalPos.y > 20 && killTexts[i].killerText.transform.localPosition == killTexts[i].goalPos){
				lifeTime = 5;
				newGoals = false;
				Destroy(killTexts[i].gameObject);
				killTexts.RemoveAt(i);
			}
		}
	}
	
	void SetAlphaColor(float alpha, int index){
		Color color = killTexts[index].killerText.color;
		color.a = alpha;
		killTexts[index].killerText.color = color;
		
		color = killTexts[index].killedText.color;
		color.a = alpha;
		killTexts[index].killedText.color = color;
		
		color = killTexts[index].destroyText.color;
		color.a = alpha;
		killTexts[index].destroyText.color = color;
	}
}
