// Stand-in for NGUI's UIScrollBar: a scroll bar. The scripts only require it on their object.
using UnityEngine;

public class UIScrollBar : MonoBehaviour {

}
