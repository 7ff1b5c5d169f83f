/*
 * Animates a tank track by cycling through the game's shared track textures. It steps forward or
 * backward according to the gear, and the pause between steps shrinks as speed rises.
 */
using UnityEngine;

public class MoveTrack : Bs {
	public int currentTTIdx = 0;
	public float speed = 0.0f;
	public float moveTick = 0.0f;	
	public int GearStatus=0; // 0:neutral 1:forward 2:backward
	
	// Update is called once per frame
	void Update () {
		switch(GearStatus)
		{
		case 0:
		break;
		case 1:
			// Any speed below 1 is tripled each frame, so a small positive speed soon reaches 1 or
			// more, while zero stays zero.
			if(speed < 1f) speed = speed*3;
			if(Time.time > moveTick && _Game.trackTextures.Length > 0)
			{
				currentTTIdx++;
				if( currentTTIdx >= _Game.trackTextures.Length )
				{
					currentTTIdx = 0;
				}	
				if(renderer != null)
				{
					renderer.material.mainTexture = _Game.trackTextures[ currentTTIdx ];
				}
				// The pause is 0.3/speed, capped at 0.8 s. Speed 1 gives 0.3 s, and speed 0.25
				// gives 1.2, which is capped to 0.8. Zero speed gives infinity, which is also
				// capped.
				float waitTime = 0.3f/speed;
				if(waitTime>0.8f)
					waitTime = 0.8f;
				moveTick = Time.time+waitTime;
			}
		break;
		case 2:
			if(speed < 1f) speed = speed*3;
			if(Time.time > moveTick && _Game.trackTextures.Length > 0)
			{
				// Reverse gear walks the indices downward and wraps round to the last texture.
				currentTTIdx--;
				if( currentTTIdx < 0 )
				{
					currentTTIdx = _Game.trackTextures.Length - 1;
				}
				renderer.material.mainTexture = _Game.trackTextures[ currentTTIdx ];
				float waitTime = 0.3f/speed;
				if(waitTime>0.8f)
					waitTime = 0.8f;
				moveTick = Time.time+waitTime;
			}
		break;
		}
	}
}
