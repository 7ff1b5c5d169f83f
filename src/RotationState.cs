/// <summary>
/// How the tank steers: Def turns the hull with left and right, Pad drives towards the pad's
/// direction relative to the camera. Stored in PlayerPrefs "RotationState" as 0 and 1.
/// </summary>
public enum RotationState {
	Def,
	Pad
}
