/*
 * Holds per-marker state for Radar: a death flag, a frozen position, a texture-refresh flag and a
 * death countdown. After SetDeath, Update counts the timer down, fades alpha over the last 2
 * seconds and clamps it at 0. While alive, it clears textureSet every 2 seconds so Radar reassigns
 * the texture.
 */
using UnityEngine;

public class Radarpoint : MonoBehaviour {
	
	private Vector3 lastPos;
	
	private UISlicedSprite sprite;
	
	private bool isDead;
	private bool textureSet;
	private bool lastPosSet;
	private bool timerSet;
	private float deathTimer;
	
	private float updateTextureTimer;
	
	// Use this for initialization
	void Start () {
		textureSet = false;
		sprite = gameObject.GetComponent<UISlicedSprite>();
		isDead = false;
		lastPosSet = false;
		timerSet = false;
		// This default countdown applies if SetDeathTimer is never called.
		deathTimer = 3.5f;
		updateTextureTimer = 2.0f;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (isDead){
			
			deathTimer = deathTimer - Time.deltaTime;
			
			if (deathTimer <= 2.0f){
				// Alpha is the remaining time over 2, so 1 second left gives 0.5.
				sprite.color = new Color(1, 1, 1, deathTimer/2);
			}
			
		}
		
		if (deathTimer < 0){
			deathTimer = 0;
		}
		
		// Dead markers keep their death texture because the refresh stops once isDead is set.
		if (updateTextureTimer <= 0.0f && !isDead){
			textureSet = false;
			updateTextureTimer = 2.0f;
		}
		
		updateTextureTimer -= Time.deltaTime;
	}
	
	public void SetDeath(){
		// Cleared so Radar swaps in the death texture on its next pass.
		textureSet = false;
		isDead = true;
	}
	
	public bool GetDeath(){
		return isDead;
	}
	
	public float GetDeathTimer(){
		return deathTimer;
	}
	
	public bool GetTextureSet(){
		return textureSet;
	}
	
	public void SetLastPosition(Vector3 lastPos){
		this.lastPos = lastPos;
		lastPosSet = true;
	}
	
	public Vector3 GetLastPosition(){
		return lastPos;
	}
	
	public bool GetLastPosSet(){
		return lastPosSet;
	}
	
	public void SetTexture(string textureName){
		
		if (sprite != null){
			sprite.spriteName = textureName;
		}
		textureSet = true;
	}
	
	public void SetDepth(int depth){
		
		if (sprite != null){
			sprite.depth = depth;
		}
		
	}
	
	public void SetDeathTimer(float deathTimer){
		// Pads the value by 0.1, so 7 becomes 7.1. timerSet stops Radar from setting the timer
		// again.
		this.deathTimer = deathTimer + 0.1f;
		timerSet = true;
	}
	
	public bool GetTimerSet(){
		return timerSet;
	}
}
