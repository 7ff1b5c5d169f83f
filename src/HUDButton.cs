/*
 * Places a HUD element at a screen anchor picked by its flags, measured by a child sliced sprite,
 * then applies any position and scale saved in PlayerPrefs under keys built from the object's
 * name. Awake computes the default and stores it in originalPosition; SetDefault puts that back
 * and overwrites the saved keys, so Awake must run first.
 */
using UnityEngine;


public class HUDButton : MonoBehaviour 
{
	public Vector3 originalPosition;
	public Vector3 pos;
	public Vector2 originalScale = Vector2.one;
	public BoxCollider boxCollider;
	
	//location choices
	public bool upperLeft;
	public bool bottomLeft;
	public bool upperRight;
	public bool bottomRight;
	public bool top;
	public bool center;
	public bool bottom;
	public bool left;

	
	void Awake ()
	{
		UISlicedSprite defaultSprite = null;
		
		// The radar takes its size from the child named MinimapBackground; if several match, the
		// last one found wins.
		if(name == "radar")
		{
			foreach(UISlicedSprite s in GetComponentsInChildren<UISlicedSprite>())
			{
				if(s.name == "MinimapBackground")
				{
					defaultSprite = s;
				}
			}
		}
		else
		{
			// Every other element uses the first sliced sprite found among itself and its
			// children.
			defaultSprite= GetComponentInChildren<UISlicedSprite>();
		}
		
		// The anchor math uses the monitor resolution.
		int Height = Screen.currentResolution.height;
		int Width = Screen.currentResolution.width;
		
		// The flags are checked in this order and the first true one wins, so with two flags set
		// only the earlier one applies. The sprite's localScale is used as its size, and half of
		// it is added so the sprite's centre sits inside the screen edge.
		if (upperLeft)
		{
			// Example: a 200 by 100 sprite on a 1920 by 1080 monitor gives (100, 1030).
			pos = new Vector3((defaultSprite.transform.localScale.x / 2), (Height - (defaultSprite.transform.localScale.y / 2)), transform.position.z);
		}
		else if (upperRight)
		{
			pos = new Vector3((Width - (defaultSprite.transform.localScale.x / 2)), (Height - (defaultSprite.transform.localScale.y / 2)), transform.position.z);
		}
		else if (bottomLeft)
		{
			pos = new Vector3((defaultSprite.transform.localScale.x / 2), (defaultSprite.transform.localScale.y / 2), transform.position.z);
		}
		else if (bottomRight)
		{
			pos = new Vector3((Width - (defaultSprite.transform.localScale.x / 2)), (defaultSprite.transform.localScale.y / 2), transform.position.z);
		}
		else if (top)
		{
			if (transform.name == "cameraView")
			{
				// cameraView sits a further 48 units below the top edge.
				pos = new Vector3((Width / 2f), (Height - (defaultSprite.transform.localScale.y / 2) - 48), transform.position.z);
			}
			else
			{
				pos = new Vector3((Width / 2f), (Height - (defaultSprite.transform.localScale.y / 2)), transform.position.z);
			}
		}
		else if (center)
		{
			pos = new Vector3((Width / 2f), (Height / 2f), transform.position.z);
		}
		else if (bottom)
		{
			pos = new Vector3((Width / 2f), (defaultSprite.transform.localScale.y / 2), transform.position.z);
		}
		else if (left)
		{
			pos = new Vector3((defaultSprite.transform.localScale.x / 2), (Height / 2f), transform.position.z);
		}
		else
		{
			// With no flag set, the current world position becomes the default.
			pos = transform.position;
		}
		
		originalPosition = pos;
		originalScale = Vector3.one;
		
		// A missing scale key falls back to originalScale, which is 1 on each axis.
		Vector2 newScale = new Vector3(PlayerPrefs.GetFloat(name + "ButtonScaleX", originalScale.x), PlayerPrefs.GetFloat(name + "ButtonScaleY", originalScale.y));
		
		// confirm and pause keep their scene transform, although their default is still computed.
		if (transform.name != "confirm" && transform.name != "pause")
		{
			transform.localPosition = new Vector3(PlayerPrefs.GetFloat(name + "ButtonPosX", pos.x), PlayerPrefs.GetFloat(name + "ButtonPosY", pos.y), pos.z);
			transform.localScale = new Vector3(newScale.x, newScale.y, 1);
		}
	}
	
	/// <summary>
	/// Restores the computed default and writes it back, so the next Awake loads the same values.
	/// </summary>
	void SetDefault ()
	{
		transform.localPosition = originalPosition;
		transform.localScale = Vector3.one;
		PlayerPrefs.SetFloat(name + "ButtonPosX", originalPosition.x);
		PlayerPrefs.SetFloat(name + "ButtonPosY", originalPosition.y);
		PlayerPrefs.SetFloat(name + "ButtonScaleX", 1);
		PlayerPrefs.SetFloat(name + "ButtonScaleY", 1);
	}

	void Start ()
	{
	}
}
