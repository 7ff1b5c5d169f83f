// Stand-in for NGUI's UIAnchor: keeps its object at a side, corner or the centre of uiCamera's
// screen rectangle (shifted by relativeOffset, a share of the rectangle's size), every Update.
// Without a camera set it uses the camera that draws its layer; with none it stays put.
using UnityEngine;

public class UIAnchor : MonoBehaviour {

	public enum Side {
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

	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;

	void Update () {
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		if (uiCamera == null) return;

		Rect rect = uiCamera.pixelRect;
		float x = (rect.xMin + rect.xMax) * 0.5f;
		float y = (rect.yMin + rect.yMax) * 0.5f;
		if (side == Side.Left || side == Side.TopLeft || side == Side.BottomLeft) x = rect.xMin;
		else if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight) x = rect.xMax;
		if (side == Side.Bottom || side == Side.BottomLeft || side == Side.BottomRight) y = rect.yMin;
		else if (side == Side.Top || side == Side.TopLeft || side == Side.TopRight) y = rect.yMax;
		x += relativeOffset.x * rect.width;
		y += relativeOffset.y * rect.height;

		// Keeps the object's distance from the camera.
		float z = uiCamera.WorldToScreenPoint(transform.position).z;
		Vector3 pos = uiCamera.ScreenToWorldPoint(new Vector3(x, y, z));
		if (transform.position != pos) transform.position = pos;
	}
}
