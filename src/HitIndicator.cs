using UnityEngine;

/// <summary>
/// The red cone on the HUD that points towards whoever hit the player (made by
/// Hud.CreateHitIndicator, which keeps turning it towards the starting position). It shows for a
/// moment, fades and removes itself.
/// </summary>
public class HitIndicator : MonoBehaviour {
	public UISlicedSprite cone;
	public float showTime = 1f;
	public float fadeTime = 1f;
	private Vector3 startingPosition;
	private float timer = 0f;

	void Start () {
		if (cone == null) {
			cone = GetComponentInChildren<UISlicedSprite>();
		}
	}

	void Update () {
		timer += Time.deltaTime;
		if (timer > showTime && cone != null) {
			Color c = cone.color;
			c.a = Mathf.Clamp01(1f - (timer - showTime) / fadeTime);
			cone.color = c;
		}
		if (timer >= showTime + fadeTime) {
			Destroy(gameObject);
		}
	}

	public void SetStartingPosition(Vector3 shooterPos) {
		startingPosition = shooterPos;
	}

	public Vector3 GetStartingPosition() {
		return startingPosition;
	}
}
