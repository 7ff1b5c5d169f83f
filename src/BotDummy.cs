/*
 * Keeps one participant's bookkeeping: team flag, spawn point and rotation, spawn countdown,
 * spectator camera and kill and death counts. Update counts spawnTimer down every frame with no
 * lower bound, so it goes negative once it has run out; SetSpawnTimer restarts it and remembers
 * its full length for GetLastSpawnTimer.
 */
using UnityEngine;

public class BotDummy : MonoBehaviour {

    public bool red;
    public float spawnTimer;
    public float lastSpawnTimer;
    public int singlePlayerId;
    public bool isPlayer;
    public Vector3 spawnPoint;
    public Quaternion spawnRotation;
    public bool teamSet;
    public int spectatorCamera;
    public bool spawning;
    /// <summary>
    /// new hides the name inherited from Unity's Object, so this field is separate from the
    /// GameObject's name.
    /// </summary>
    public new string name;

    private int kills;
    private int deaths;
    private double lastKillTime;

    public string modelName;

    void Awake()
    {
        // Awake clears the counts and spawn data and marks the entry as not a player.
        kills = deaths = 0;
        spectatorCamera = -1;
        spawnPoint = Vector3.zero;
        spawnRotation = Quaternion.identity;
        spawnTimer = 0f;
        isPlayer = false;
    }

    void Update()
    {
        spawnTimer -= Time.deltaTime;
    }

    public void SetSpawnTimer(float timer)
    {
        spawnTimer = timer;
        lastSpawnTimer = timer;
    }

    public string GetName()
    {
        return name;
    }

    public int GetKills()
    {
        return kills;
    }

    public int GetDeaths()
    {
        return deaths;
    }

    public double GetLastKillTime()
    {
        return lastKillTime;
    }

    public void SetLastKillTime(double lastKillTime)
    {
        this.lastKillTime = lastKillTime;
    }

    public float GetLastSpawnTimer()
    {
        return lastSpawnTimer;
    }

    public void AddKill()
    {
        kills++;
    }

    public void AddDeath()
    {
        deaths++;
    }
}
