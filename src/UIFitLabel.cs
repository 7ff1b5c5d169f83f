/// <summary>
/// UIFitLabel provides a FitType that will scale a label to fit inside a provided area. For example it will resize and proportionately scale a label to fit inside
/// an area using the fitPadding parameter. You can pass a relative scale Vector2 parameter from the UILabel's relativeSize property to use during scaling which usually
/// is the editor's previous value if not using percents parameter. You can also force a size, and force a screen size as a relative size.
/// </summary>
using UnityEngine;

/// <summary>
/// Scales the label's localScale so it fits a width and height taken from FitArea, from the screen,
/// or kept from the previous call.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(UILabel))]
public class UIFitLabel : MonoBehaviour 
{
	#region Members
		
		public enum FitType
		{
			/// <summary>
			/// Takes the only way in and scales using the relativeSize member.
			/// </summary>
			First,
			Horizontal,
			Vertical,
			Both,
		}
		public FitType type;
		/// <summary>
		/// Label needs an area to fit into.
		/// </summary>
		public Transform FitArea;
		/// <summary>
		/// Label needs a relative reference size to resize it. You can update the property by accessing the 
		/// method SetRelativeSizeFromLabel() and SetTheSmallestLocalSize(Vector2 smallestSize).
		/// </summary>
		public Vector2 relative_size; 
		/// <summary>
		/// the new localScale used to fit the area.
		/// </summary>
		private float width = 100f; 
		/// <summary>
		/// These keep their last values, starting at 100, when neither FitArea nor
		/// getSizeFromScreen applies.
		/// </summary>
		private float height = 100f;
		/// <summary>
		/// A relative size if checked from the screen's proportion.
		/// </summary>
		public bool getSizeFromScreen;
		/// <summary>
		/// A wanted Vector2 size.
		/// </summary>
		public Vector2 wantedSize;
		/// <summary>
		/// Clear the label after used.
		/// </summary>
		public bool clearLabel;
		/// <summary>
		/// Could reference a label's need for requiring some space.
		/// Will always be synchronize and need shifting if the numbers of labels grow or shrink in a scope controller array.
		/// </summary>
		public int groupNumber;
		/// <summary>
		/// Some images such as balloons have a unique weird shape and the top may stil stand above the previous text which would need side labels stretching
		/// to ensure no labels are cut off.
		/// </summary>
		public Vector2 offSet = new Vector2(0f, 0f);
		/// <summary>
		/// Could provide percentages of an area to use instead of height or width.
		/// </summary>
		public Vector2 percentOfTheArea = new Vector2(0f, 0f);
		/// <summary>
		/// If checked, it will use it's local scale as a percentage relative to it's area.
		/// </summary>
		public bool usePercents;
		/// <summary>
		/// Label to adjust. Not used for editor, cached on setting device time.
		/// </summary>
		public UILabel m_label;
		
		#endregion
		#region methods
	void OnEnable()
	{
		// Initalize and SetRelativeSizeFromLabel read this cache, so call them only after OnEnable
		// has run.
		m_label = GetComponent<UILabel>();
	}
	/// <summary>
	/// Sets the relative size form a label if not being constantly controlled by a scope controller.
	/// </summary>
	public void SetRelativeSizeFromLabel()
	{
		relative_size.x = m_label.relativeSize.x;
		relative_size.y = m_label.relativeSize.y;
	}
	/// <summary>
	/// A scope controller using this component might want to provide the smallestSize of it's areas.
	/// </summary>
	/// <param name="smallestSize"></param>
	public void SetTheSmallestLocalSize(Vector2 smallestSize)
	{
		relative_size = smallestSize;
	}
		
	public void Initalize()
	{
		
		if(FitArea != null)
		{
			//percents if needed.
			if(!usePercents)
			{
				width = FitArea.localScale.x;
				height = FitArea.localScale.y;
				// offSet is a fraction removed from the area. For example, a scale of 300 with
				// offSet.x 0.1 gives width 270.
				width -= (offSet.x * width);
				height -= (offSet.y * height);
			}
			else
			{
				// With usePercents, offSet is ignored and only percentOfTheArea applies.
				width = FitArea.localScale.x * percentOfTheArea.x;
				height = FitArea.localScale.y * percentOfTheArea.y;
			}
		}
		else if(getSizeFromScreen)
		{
			//the new area will be based off the provided screen size
			width = Screen.width * wantedSize.x;
			height = Screen.height * wantedSize.y;
		}
		
		// relative_size must be non-zero in each axis used. A zero gives an infinite or NaN scale,
		// not an exception.
		float deltaW = width / relative_size.x;
		
		float deltaH = height / relative_size.y;
		
		Vector3 size = m_label.transform.localScale; 
		
		// First applies the smaller ratio to both axes to keep proportions. For example, 270/90 =
		// 3 and 60/30 = 2 give a scale of (2,2).
		if(type == FitType.First)
		{
			//xy ratio
			if(deltaW < deltaH)
				size.x = size.y = deltaW;
			else
				size.x = size.y = deltaH;
		}
		else
		{
			//resize as needed
			if(type == FitType.Both || type == FitType.Horizontal)
				size.x = deltaW;
			
			// Axes not named by the type keep their current scale, and z is never changed.
			if(type == FitType.Both || type == FitType.Vertical)
				size.y = deltaH;
		}
		
		m_label.transform.localScale = size;
		
		// Clearing happens after scaling, so the scale depends on relative_size, not on the text.
		if(clearLabel) m_label.text = string.Empty;
	}
	#endregion
}
