using UnityEngine;

/// <summary>
/// A spawn point (tagged "spawn" for team battle, "DeathMatchSpawn" for death match). Game
/// reserves it by spawnerId (-1 = free) and gives it a cooldown in SpawnResetTimer, which counts
/// down here to 0.
/// </summary>
public class Spawn : MonoBehaviour {
	public bool red;
	public int spawnerId = -1;
	public float SpawnResetTimer = 0f;

	void Update () {
		if (SpawnResetTimer > 0) {
			SpawnResetTimer -= Time.deltaTime;
			if (SpawnResetTimer < 0) {
				SpawnResetTimer = 0;
			}
		}
	}
}
