using UnityEngine;

/// <summary>
/// Stretches this widget to a part of the UI camera's pixel rect (the screen without a camera):
/// its local scale becomes relativeSize times the rect's width and/or height. Run once by
/// InitializeHandler, which also hands it the UI camera.
/// </summary>
[AddComponentMenu("NGUI/UI/Stretch2")]
public class UIStretch2 : MonoBehaviour
{
	public enum Style
	{
		None,
		Horizontal,
		Vertical,
		Both,
	}

	public Camera uiCamera;
	public Style style = Style.Both;
	public Vector2 relativeSize = Vector2.one;

	public void Activate ()
	{
		if (style == Style.None)
			return;

		if (uiCamera == null)
			uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

		Rect rect = new Rect(0f, 0f, Screen.width, Screen.height);
		if (uiCamera != null)
			rect = uiCamera.pixelRect;

		Vector3 scale = transform.localScale;

		if (style == Style.Horizontal || style == Style.Both)
			scale.x = Mathf.RoundToInt(rect.width * relativeSize.x);
		if (style == Style.Vertical || style == Style.Both)
			scale.y = Mathf.RoundToInt(rect.height * relativeSize.y);

		if (transform.localScale != scale)
			transform.localScale = scale;
	}
}
