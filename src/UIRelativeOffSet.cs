/// <summary>
/// Attach a UIRelativeOffSet to an object to offset it by a side to center, a right, left, bottom right, bottom left, top right or top left point of a parent object
/// This can be also used as a way to position a character in a menu, tavern, etc.
/// </summary>
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places this object at a side or the centre of the UI camera's pixel rect, shifted by
/// relativeOffset fractions, then runs the listed child offsets.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/RelativeOffSet")]
public class UIRelativeOffSet : MonoBehaviour 
{
	#region Members
	/// <summary>
	/// A member to start the component by script even if disabled.
	/// </summary>
	public bool OtherComponentActivateMe;
	/// <summary>
	/// Disable this component after it finished running.
	/// </summary>
	public bool DisableAfterFinished;
		/// <summary>
		/// An anchor side to which this widget will be anchored to.
		/// </summary>
	public enum Side
	{
		BottomLeft,  //0
		Left, //1
		TopLeft, //2
		Top, //3
		TopRight, //4
		Right, //5
		BottomRight, //6
		Bottom, //7
		Center, //8
	}
		/// <summary>
		/// Optional. The camera to use for world to screen point calculations. If the widget is underneath a panel with a UICamera the panel's camera will automatically be used.
		/// </summary>
		public Camera uiCamera;
	public Side side = Side.Center;
		/// <summary>
		/// a float for for adding depth offSet
		/// </summary>
		public float depthOffset = 0f;
		/// <summary>
		/// Having an offset of .5 pixels will ensure that the widget's sides will be correctly aligned with pixels.
		/// </summary>
		public bool halfPixelOffset = true;
		/// <summary>
		/// offset in relative X and Y from a starting center point. Defines the X by taking this value times camera's width and Y by the camera's height
		/// </summary>
		public Vector2 relativeOffset = Vector2.zero;
				
		/// <summary>
		/// A list for other components such as children that may need to have an initialized offSet based on their relative size.
		/// </summary>
		public List<UIRelativeOffSetChild> initializeOffSets = new List<UIRelativeOffSetChild>();
	#region Private calculations variables.
	
	bool mIsWindows;
	
	#endregion
	#endregion
	
	#region Action Methods
	
	/// <summary>
	/// Nothing happens on enable. Positioning runs only when Activate_RelativeOffSet is called.
	/// </summary>
	void OnEnable() 
	{
	}
	
	public void Activate_RelativeOffSet()
	{
		//setup children references
		if(initializeOffSets.Count == 0)
		{
			UIRelativeOffSetChild[] childRef = GetComponentsInChildren<UIRelativeOffSetChild>();
			for(int i= 0; i < childRef.Length; i++)
			{
				initializeOffSets.Add(childRef[i]);
			}
		}
		
		mIsWindows = 	UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer
			|| UnityEngine.Application.platform == RuntimePlatform.WindowsWebPlayer
				|| UnityEngine.Application.platform == RuntimePlatform.WindowsEditor;
		
		if(uiCamera == null)
		{
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		
		Rect rect = new Rect();
		bool isUIWidget = false;
		
		#region calc from screen size on mobile.
		rect.xMin = -Screen.width / 2f;
		rect.yMin = -Screen.height / 2f;
		rect.xMax = -rect.xMin;
		rect.yMax = -rect.yMin;
		#endregion
		
		#region Camera
		// Without a camera for this layer, the method returns here: nothing moves, children are
		// not initialised, and the component stays enabled.
		if( uiCamera != null) 
		{
			isUIWidget = true;
			rect = uiCamera.pixelRect;
		}
		else
		{
			return;
		}
		#endregion
		
		
		// For example, a pixelRect of (0,0,1024,768) gives a centre of (512,384).
		float cx = (rect.xMin + rect.xMax) * 0.5f;
		float cy = (rect.yMin + rect.yMax) * 0.5f;
		
		#region Calculations
		Vector3 pos = new Vector3(cx,cy, depthOffset);
		
		//Sides
		if(side != Side.Center)
		{
			// Center never reaches this block, so the centre branches only serve Top/Bottom for x
			// and Left/Right for y.
			if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight) pos.x = rect.xMax;
	        else if (side == Side.Top || side == Side.Center || side == Side.Bottom) pos.x = cx;
	        else pos.x = rect.xMin;

			if (side == Side.Top || side == Side.TopRight || side == Side.TopLeft) pos.y = rect.yMax;
	        else if (side == Side.Left || side == Side.Center || side == Side.Right) pos.y = cy;
	        else pos.y = rect.yMin;
		}
		
		float width 	= rect.width;
		float height 	= rect.height;
		
		//Position relative to parent's extents and then offSet
		pos.x += relativeOffset.x * width;
		pos.y += relativeOffset.y * height;
		#endregion		
		
		//Convert to integers on pixel boundaries when appropriate
		if (isUIWidget)
		{
			// Rounding happens only for orthographic cameras. On Windows platforms the half-pixel
			// shift then moves x left and y up by 0.5.
			if (uiCamera.orthographic)
			{
				pos.x = Mathf.RoundToInt(pos.x);
				pos.y = Mathf.RoundToInt(pos.y);
					
				if (halfPixelOffset && mIsWindows)
				{
					pos.x -= 0.5f;
					pos.y += 0.5f;
				}
			}
			
			//screen to world point
			pos = uiCamera.ScreenToWorldPoint(pos);
			if (transform.position != pos) transform.position = pos;
		}
		else
		{
			pos.x = Mathf.RoundToInt(pos.x);
			pos.y = Mathf.RoundToInt(pos.y);
			if (transform.localPosition != pos) 
				transform.localPosition = pos;
		}
		
		//initialize children as well
		if(initializeOffSets.Count != 0)
		{
			// Children run after this object has moved. They read the relativeOffset values, not
			// this position.
			for(int i = 0; i < initializeOffSets.Count; i++)
			{
				initializeOffSets[i].Initialize();
			}
		}
		if(DisableAfterFinished) enabled = false;
	}
	#endregion
}
