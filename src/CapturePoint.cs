using UnityEngine;

/// <summary>
/// A team's base (tagged "CapturePoint"), also a node of the bots' graph. Each frame it sees which
/// living tanks stand within its radius. While enemies stand in it, it is being captured: Game
/// counts its health (seconds left) down while no defender is there and shows "Base captured in N
/// seconds". When the time runs out, the point goes to the capturing team.
/// </summary>
public class CapturePoint : Node {
	public bool red;
	public float health = 40f;
	public float radius = 15f;
	public bool enemiesInArea = false;
	public bool alliesInArea = false;
	public bool isBeingCaptured = false;
	private bool startRed;
	private float startHealth;
	private Game game;

	void Awake () {
		startRed = red;
		startHealth = health;
	}

	void Update () {
		if (game == null) {
			game = (Game)FindObjectOfType(typeof(Game));
		}
		// Only points that Game took as capture points (team battle) are played.
		if (game == null || !game.teamBattle || !game.CapturePoints.Contains(this)) {
			return;
		}

		enemiesInArea = false;
		alliesInArea = false;
		for (int i = game.players.Count - 1; i >= 0; i--) {
			Shared tank = game.players[i];
			if (tank != null && tank.alive && Bs.ZeroY(tank.position - position).magnitude <= radius) {
				if (tank.red == red) {
					alliesInArea = true;
				}
				else {
					enemiesInArea = true;
				}
			}
		}

		if (enemiesInArea && !isBeingCaptured) {
			isBeingCaptured = true;
			Send(true, health);
		}
		else if (!enemiesInArea && isBeingCaptured) {
			isBeingCaptured = false;
			Send(false, health);
		}

		// Time is up: the capturers take the point, which starts afresh for its new owner.
		if (isBeingCaptured && health <= 0) {
			Send(false, startHealth);
			health = startHealth;
			red = !red;
			isBeingCaptured = false;
		}
	}

	/// <summary>
	/// Tells every client that this point's capture started or stopped: the master sends Game's
	/// RPCs, offline Game is called directly, other clients leave it to the master.
	/// </summary>
	private void Send(bool captured, float time) {
		if (PhotonNetwork.connected) {
			if (PhotonNetwork.isMasterClient) {
				game.photonView.RPC("CaptureToggle", PhotonTargets.All, red, captured, time);
				game.photonView.RPC("CapturePointWarning", PhotonTargets.All, red, captured);
			}
		}
		else {
			game.CaptureToggle(red, captured, time);
			game.CapturePointWarning(red, captured);
		}
	}

	/// <summary>
	/// A new round: full time again, and the point goes back to the team that held it at the start.
	/// </summary>
	public void ResetHealth() {
		health = startHealth;
		red = startRed;
		enemiesInArea = false;
		alliesInArea = false;
		isBeingCaptured = false;
	}
}
