using UnityEngine;

public class SetIconScale : MonoBehaviour 
{
	public Vector2 target;
	public UISlicedSprite icon;
	
	private Transform mTrans;
	void Awake()
	{
		mTrans = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	/// <summary>
	/// Sets the x scale of the background only. The y scale stays as it is, and nothing changes
	/// when the target width equals the sprite width.
	/// </summary>
	public void Initialize(Vector2 _target)
	{
		// offset
		target = _target;
		
		// calculate and set the scaling of the backgrounds for both tank icons
		icon = GetComponent<UISlicedSprite>();
		
		float width, height, runtimeRatio;
		
		width = icon.sprite.inner.width;
		
		if (target.x < width)
		{
			// For target 50 and sprite 100, the ratio is 0.5 and the scale is 50.
			runtimeRatio = target.x/width; // how small must have to set the scaling for the target size
			mTrans.localScale = new Vector3(width*runtimeRatio, mTrans.localScale.y, 1);
		}
		else if (target.x > width)
		{
			runtimeRatio = width/target.x; // how big must have to set the scaling for the target size
			mTrans.localScale = new Vector3(width/runtimeRatio, mTrans.localScale.y, 1);
		}
	}
}
