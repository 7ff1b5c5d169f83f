/// <summary>
/// Child must be a child of a UIRelativeOffSet to work
/// </summary>
using UnityEngine;

/// <summary>
/// Same placement as UIRelativeOffSet, but the offset is the sum of the parent's, the linked
/// child's and this object's relativeOffset, each a fraction of camera size.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/RelativeOffSetChild")]
public class UIRelativeOffSetChild : MonoBehaviour 
{
	#region Members
	/// <summary>
	/// Objects whose the sum of both parent and child's offSet to add to their own relativeOffSet
	/// </summary>
	public UIRelativeOffSet parentRelativeOffSet;
	/// <summary>
	/// Only this object's own relativeOffset is added. Its parent and child links are not followed.
	/// </summary>
	public UIRelativeOffSetChild childRelativeOffSet;
	/// <summary>
	/// A member to turn off function.
	/// </summary>
	public bool DisableAfterFinished;
	/// <summary>
	/// This child can also have children.
	/// </summary>
	public System.Collections.Generic.List<UIRelativeOffSetChild> initializeOffSets = new System.Collections.Generic.List<UIRelativeOffSetChild>();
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
	/// An additional script referenceing another object to run SendMessage formation to.
	/// </summary>
	public string callAfterFinished = string.Empty;
	/// <summary>
	/// Additional check for using localPosition instead of global position.
	/// </summary>
	public bool useLocalPosition;
		/// <summary>
		/// a float for for adding depth offSet
		/// </summary>
		public float depthOffset = 0f;
		/// <summary>
		/// Having an offset of .5 pixels will ensure that the widget's sides will be correctly aligned with pixels.
		/// </summary>
		public bool halfPixelOffset = true;
		/// <summary>
		/// offset in relative X and Y in the parent's area
		/// </summary>
		public Vector2 relativeOffset = Vector2.zero;
		/// <summary>
		/// Recomputed on every Initialize, so values set in the inspector are overwritten.
		/// </summary>
		public Vector2 sum = Vector2.zero;
		public Vector2 parentOffSet = Vector2.zero;
		/// <summary>
		/// Optional. Used to run SendMessage method from this component.
		/// </summary>
		public GameObject target;
		
		#region Private calculations variables.
	/// <summary>
	/// reference to the tree button for script monitoring.
	/// </summary>
	[System.NonSerialized]
	public Behaviour tree;
	/// <summary>
	/// other OS variables
	/// </summary>
	bool mIsWindows;
	
	#endregion
	#endregion
	
	#region Action Methods
	
	/// <summary>
	/// Called by a UIRelativeOffSet or by another child, and recurses into initializeOffSets. A
	/// list must not contain this object or any object that leads back to it, or the recursion
	/// never ends.
	/// </summary>
	public void Initialize()
	{
		//determine OS
		mIsWindows = 	UnityEngine.Application.platform == RuntimePlatform.WindowsPlayer || UnityEngine.Application.platform == RuntimePlatform.WindowsWebPlayer
						|| UnityEngine.Application.platform == RuntimePlatform.WindowsEditor;
		
		// The camera found here is kept, so later calls reuse it.
		if(uiCamera == null)
		{
			//find the camera for this layer
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		}
		
		Rect rect = new Rect();
		bool isUIWidget = false;
		
		#region if not editor and webplayer and device and no camera defined. calc from screen size.
		rect.xMin = -Screen.width / 2f;
		rect.yMin = -Screen.height / 2f;
		rect.xMax = -rect.xMin;
		rect.yMax = -rect.yMin;
		#endregion
		
		#region Camera
		if( uiCamera != null) 
		{
			isUIWidget = true;
			rect = uiCamera.pixelRect;
		}
		else
		{
			// Without a camera this returns early: nothing moves, there is no child initialisation
			// and no message, and the component stays enabled.
			return;
		}
		#endregion
		
		
		float cx = (rect.xMin + rect.xMax) * 0.5f;
		float cy = (rect.yMin + rect.yMax) * 0.5f;
		
		#region Calculations
		Vector3 pos = new Vector3(cx,cy, depthOffset);
		
		//Sides
		if(side != Side.Center)
		{
			if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight) pos.x = rect.xMax;
	        else if (side == Side.Top || side == Side.Center || side == Side.Bottom) pos.x = cx;
	        else pos.x = rect.xMin;

			if (side == Side.Top || side == Side.TopRight || side == Side.TopLeft) pos.y = rect.yMax;
	        else if (side == Side.Left || side == Side.Center || side == Side.Right) pos.y = cy;
	        else pos.y = rect.yMin;
		}
		
		float width 	= rect.width;
		float height 	= rect.height;
		
		// Reset so that repeated calls do not accumulate offsets.
		sum = Vector2.zero;
		
		//add parent's and child's offSet if any exist
		if(parentRelativeOffSet != null)
		{
			parentOffSet = parentRelativeOffSet.relativeOffset;
			//from parent
			sum += parentOffSet;
		}
		
		if(childRelativeOffSet != null)
		{
			//child's offset
			parentOffSet = childRelativeOffSet.relativeOffset;
			//from child
			sum += parentOffSet;
		}
		
		//same relative offSet
		sum += relativeOffset;
		
		//Position relative to parent's extents and then offSet
		pos.x += sum.x * width;
		pos.y += sum.y * height;
		#endregion		
		
		//Convert to integers on pixel boundaries when appropriate
		if (isUIWidget && !useLocalPosition)
		{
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
			
			//local Position
			if (transform.localPosition != pos) 
				transform.localPosition = pos; 
			
			//convert to world space
			pos = uiCamera.ScreenToWorldPoint(pos);
			if (transform.position != pos) transform.position = pos; 
			
		}
		else
		{
			pos.x = Mathf.RoundToInt(pos.x - cx);
			pos.y = Mathf.RoundToInt(pos.y - cy);
			if (transform.localPosition != pos) transform.localPosition = pos; 
		}
		
		//initialize children as well
		if(initializeOffSets.Count != 0)
		{
			for(int i = 0; i < initializeOffSets.Count; i++)
			{
				initializeOffSets[i].Initialize();
			}
		}
		
		// Sent after all children are initialised. DontRequireReceiver means a target without the
		// method raises no error. An empty name sends nothing.
		if(target != null && callAfterFinished != string.Empty)
			target.SendMessage(callAfterFinished, SendMessageOptions.DontRequireReceiver);
		
		// Disabling does not stop later Initialize calls from a parent, since they are called
		// directly.
		if(DisableAfterFinished) enabled = false;
	}
	#endregion
}
