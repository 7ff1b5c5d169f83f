/// <summary>
/// Extender to center a label by passing it a reference to it's next background object to use as a relative size to center by. 
/// It also uses a fixOffset value and usePercents argument to offset the label if needed.
/// </summary>
using UnityEngine;

/// <summary>
/// Moves this transform relative to bgTransform, using bgTransform.localScale as the background
/// size and its localPosition as the origin. bgTransform must be assigned before this runs.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/UICenterLabel")]
public class UICenterLabel : MonoBehaviour 
{
	#region Members
		
	/// <summary>
		/// An anchor side to which this widget will be anchored to.
		/// </summary>
	public enum Side
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}
	public Side side;
	/// <summary>
	/// Another anchor side which to center this widget according to.
	/// </summary>
	public Side target = Side.Center;
	/// <summary>
	/// Use the fixOffset member to offset an item from an exact center.
	/// </summary>
	public Vector3 fixOffSetPixels = Vector3.zero;
	/// <summary>
	/// Same as the fixOffSetPixels member, but usese the relative percentange of the target object
	/// </summary>
	public Vector3 fixOffSetPercents = Vector3.zero;
	/// <summary>
	/// Next background sprite to use and center as reference size
	/// </summary>
	public Transform bgTransform;
	/// <summary>
	/// Call the Activate_CenterLabel() function from some other component.
	/// </summary>
	public bool OtherComponentActivateMe;
	/// <summary>
	/// Disable this component after this method did activate.
	/// </summary>
	public bool DisableAfterFinished;
	/// <summary>
	/// Sometimes you might want to offset an object by a percentage of it's bgTransform's size.
	/// </summary>
	public bool usePercents;
	
	#endregion
	
	#region Action Methods
	
	/// <summary>
	/// Because of ExecuteInEditMode, this also runs on every enable in the editor. Set
	/// OtherComponentActivateMe to skip it and call Activate_CenterLabel yourself.
	/// </summary>
	void OnEnable() { if(!OtherComponentActivateMe) Activate_CenterLabel(); }
	
	public void Activate_CenterLabel()
	{
		float width = 0f;
		float height = 0f;
		
		width = bgTransform.localScale.x;
		height = bgTransform.localScale.y;
		// Half extents. For example, a 200x80 background gives width 100 and height 40.
		width /= 2;
		height /= 2;
		
		float localBgX = bgTransform.localPosition.x;
		float localBgY = bgTransform.localPosition.y;
		
		//define according to pivot's center
		Vector3 newLocalPos = Vector3.zero;
		// This point is subtracted below, so fixOffSetPixels moves the label against its own sign,
		// and its z also shifts the label's z.
		switch(target)
		{
		case Side.BottomLeft: 
			newLocalPos = new Vector3(width, height, 0f) + fixOffSetPixels;
			break;
		case Side.Left: 
			newLocalPos = new Vector3(width, 0f, 0f) + fixOffSetPixels;
			break;
		case Side.TopLeft: 
			newLocalPos = new Vector3(width, -height, 0f) + fixOffSetPixels;
			break;
		case Side.Top: 
			newLocalPos = new Vector3(0f, -height, 0f) + fixOffSetPixels;
			break;
		case Side.TopRight: 
			newLocalPos = new Vector3(-width, -height, 0f) + fixOffSetPixels;
			break;
		case Side.Right: 
			newLocalPos = new Vector3(-width, 0f, 0f) + fixOffSetPixels;
			break;
		case Side.BottomRight: 
			newLocalPos = new Vector3(-width,  height, 0f) + fixOffSetPixels;
			break;
		case Side.Bottom: 
			newLocalPos = new Vector3(0f, height, 0f) + fixOffSetPixels;
			break;
		case Side.Center: 
			newLocalPos = new Vector3(0f, 0f, 0f) + fixOffSetPixels;
			break;
		}
		// Final position = background point for side minus newLocalPos. Example: bg at (0,0) sized
		// 200x80, side Left, target Center, fix (10,0,0): x = 0+100-10 = 90, y = 0.
		switch(side)
		{
		//centers on sides
		case Side.BottomLeft: 
			transform.localPosition = new Vector3(localBgX + width, localBgY + height, transform.localPosition.z) - newLocalPos;
			break;
		case Side.Left: 
			transform.localPosition = new Vector3(localBgX + width, localBgY, transform.localPosition.z) - newLocalPos;
			break;
		case Side.TopLeft: 
			transform.localPosition = new Vector3(localBgX + width, localBgY - height, transform.localPosition.z) - newLocalPos;
			break;
		case Side.Top: 
			transform.localPosition = new Vector3(localBgX, localBgY - height, transform.localPosition.z) - newLocalPos;
			break;
		case Side.TopRight: 
			transform.localPosition = new Vector3(localBgX - width, localBgY - height, transform.localPosition.z) - newLocalPos;
			break;
		case Side.Right: 
			transform.localPosition = new Vector3(localBgX - width, localBgY, transform.localPosition.z) - newLocalPos;
			break;
		case Side.BottomRight: 
			transform.localPosition = new Vector3(localBgX - width, localBgY + height, transform.localPosition.z) - newLocalPos;
			break;
		case Side.Bottom: 
			transform.localPosition = new Vector3(localBgX, localBgY + height, transform.localPosition.z) - newLocalPos;
			break;
		case Side.Center: 
			transform.localPosition = new Vector3(localBgX, localBgY, transform.localPosition.z) - newLocalPos;
			break;
		}
		
		//Works second after first
		//Use percents
		if(usePercents)
		{
			// Applied after the pixel placement and added, not subtracted. It uses the full scale,
			// not the half. For example, scale.x 200 with 0.1 adds 20.
			float percentX = bgTransform.localScale.x * fixOffSetPercents.x;
			float percentY = bgTransform.localScale.y * fixOffSetPercents.y;
			transform.localPosition += new Vector3(percentX, percentY, 0f);
		}
		// Once disabled, enabling the component again runs OnEnable and repositions the label.
		if(DisableAfterFinished) enabled = false;
	}
	#endregion
}
