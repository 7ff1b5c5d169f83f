// Stand-in for NGUI's UIDraggablePanel: a panel whose contents the user drags. The host offers no
// dragging, so the panel stays where the scripts and springs put it; onDragFinished is the
// listener a drag's end would call.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour {

	public delegate void OnDragFinished ();

	public OnDragFinished onDragFinished;
}
