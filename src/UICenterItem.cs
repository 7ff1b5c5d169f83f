/*
 * Centres one item of a draggable NGUI panel by springing the panel to startX minus index times
 * the item width. The arrow buttons call MoveLeft and MoveRight, and after a drag CheckIndex
 * derives the index from the panel's offset. Update applies any pending move and runs a short wait
 * after a drag, during which arrow moves are ignored. The arrows are disabled in single-player
 * mode, and that mode is checked every frame through the Account object.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/UICenterItem")]

public class UICenterItem : MonoBehaviour {

	/// <summary>
	/// While this is true, Update counts the timer up to delay and arrow moves are refused. It
	/// starts true, so the arrows also wait after loading.
	/// </summary>
	public bool wait = true;
	public float delay = 0.8f;
	public int index = 1;
	public UIDraggablePanel mDrag;
	public Transform mTrans;
	public float startX;
	public float sizeX;
	public int itemCount;
	public float timer;
	private SpringPanel sPanel;
	/// <summary>
	/// Makes the first Update compute startX and centre the first item, after which the flag is
	/// cleared.
	/// </summary>
	public bool getStartX = true;
	public bool initializeOnce = true;
	/// <summary>
	/// CheckIndex sets this to ask the next Update to spring to the clamped index.
	/// </summary>
	public bool update;
	/// <summary>
	/// An arrow move sets this so the next CheckIndex call returns early and keeps the index the
	/// arrow chose.
	/// </summary>
	public bool arrowClick;
	private SpringPanel temp;
	public BoxCollider arrowLeft;
	public BoxCollider arrowRight;
	private Account account;

	public float SizeX
	{
		set
		{
			sizeX = value;
		}
	}

	public int ItemCount
	{
		set
		{
			itemCount = value;
		}
	}

	public SpringPanel SpringPanel
	{
		set
		{
			sPanel = value;
		}
	}

	void OnDragFinished () {
		if (enabled) {
			wait = true;
		}
	}

	void Start ()
	{
		account = (Account)(FindObjectOfType(typeof(Account)));
		if(account != null) {
			if(account.GetSinglePlayer()) {
				arrowLeft.GetComponent<BoxCollider>().enabled = false;
				arrowRight.GetComponent<BoxCollider>().enabled = false;
			}
			else {
				arrowLeft.GetComponent<BoxCollider>().enabled = true;
				arrowRight.GetComponent<BoxCollider>().enabled = true;
			}
		}
		if (mDrag == null)
		{
			mDrag = GetComponent<UIDraggablePanel>();
		}
		// Provisional origin, which the first Update overwrites while getStartX is still true.
		startX = mDrag.gameObject.transform.localPosition.x;
		// Every release of a drag restarts the wait that blocks arrow moves.
		mDrag.onDragFinished = OnDragFinished;
		sPanel = GetComponent<SpringPanel>();
	}

	void  OnEnable ()
	{
		if(account == null) {
			account = (Account)(FindObjectOfType(typeof(Account)));
		}
		if(account != null) {
			if(account.GetSinglePlayer()) {
				index = 1;
				mTrans = transform;
				sPanel = GetComponent<SpringPanel>();
				if (sPanel != null) sPanel.enabled = false;
				// In single-player mode any running spring is stopped and the panel springs back
				// to startX at strength 16.
				SpringPanel.Begin(mDrag.gameObject, new Vector3(startX, mTrans.localPosition.y, 0.0f), 16.0f);
				arrowLeft.enabled = false;
				arrowRight.enabled = false;
			}
			else {
				arrowLeft.enabled = true;
				arrowRight.enabled = true;
			}
		}
	}

	void Update ()
	{
		if (wait) {
			timer += Time.deltaTime;
			if (timer > delay) {
				timer = 0.0f;
				wait = false;
			}
		}
		if (getStartX) {
			// The centre of the first item: localPosition.x 0 with sizeX 200 gives startX 100.
			startX = transform.localPosition.x + sizeX * 0.5f;
			mTrans = transform;
			SpringPanel.Begin(mDrag.gameObject, new Vector3(startX, mTrans.localPosition.y, 0.0f), 16.0f);
			getStartX = false;
		}
		if (update && !getStartX) {
			// The target x is startX minus index times sizeX, so index 2 with sizeX 200 and startX
			// 100 gives -300.
			SpringPanel.Begin(mDrag.gameObject, new Vector3(startX - index * sizeX, mTrans.localPosition.y, 0.0f), 16.0f);
			update = false;
		}

		if(account == null) {
			account = (Account)(FindObjectOfType(typeof(Account)));
		}
		if(account != null) {
			if(account.GetSinglePlayer()) {
				arrowLeft.enabled = false;
				arrowRight.enabled = false;
			}
			else {
				arrowLeft.enabled = true;
				arrowRight.enabled = true;
			}
		}
	}



	public void CheckIndex() {
		if (arrowClick) {
			arrowClick = false;
			return;
		}
		// Turns the panel's leftward travel from startX into a positive offset.
		float offsetX = mTrans.localPosition.x;
		offsetX -= startX;
		offsetX = -offsetX;
		// Half-width margins make the boundary the middle between items; with sizeX 200, offset
		// 250 gives index 1.
		float halfSizeX = sizeX / 2.0f;
		
		// With itemCount 0 the loop never runs and index stays as it was. The two range checks act
		// only on the first pass.
		for (int i = 0; i < itemCount; i++)
		{
			if (offsetX < 0.0f) {
				index = 0;
				if (!getStartX) {
					update = true;
				}
				break;
			}
			
			// Once past the last item's midpoint, the index becomes itemCount, one beyond the last
			// zero-based item.
			if (offsetX > itemCount * sizeX - halfSizeX) {
				index = itemCount;
				if (!getStartX) {
					update = true;
				}
				break;
			}
			
			if (offsetX < i * sizeX + halfSizeX) {
				index = i;
				break;
			}

		}
	}

	public void MoveRight() {
		// The index may reach itemCount, matching the upper clamp in CheckIndex. Arrow moves use
		// spring strength 64 rather than 16.
		if (wait == false && index + 1 <= itemCount) {
			index++;
			SpringPanel.Begin(mDrag.gameObject, new Vector3(startX - index * sizeX, mTrans.localPosition.y, 0.0f), 64.0f);
			sPanel = GetComponent<SpringPanel>();
			arrowClick = true;
		}
	}

	public void MoveLeft() {
		// Stops at index 0.
		if (wait == false && index - 1 >= 0) {
			index--;
			SpringPanel.Begin(mDrag.gameObject, new Vector3(startX - index * sizeX, mTrans.localPosition.y, 0.0f), 64.0f);
			sPanel = GetComponent<SpringPanel>();
			arrowClick = true;
		}
	}
}
