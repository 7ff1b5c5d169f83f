/*
 * Moves a fired tank shell forward each frame, bends it downward once it has flown its range, and
 * detects impacts by raycasting along the stretch covered since the previous frame. On a hit
 * against an opposing living tank it applies damage by hit zone, directly when offline or through
 * an OnHit RPC when connected, and then destroys the shell. The hit flag is shared with other
 * clients through the PlayerHit RPC, so OnDestroy on every copy picks the tank-impact or terrain
 * explosion; ground hits also dig a crater. Damage comes only from SetDamage, so a shell that
 * never gets it deals zero on every hit.
 */
using UnityEngine;

public class Ball : Bs {

    public float speed;
    public float range;
    /// <summary>
    /// Tank that fired this shell. When connected, Start finds it by owner name; offline it must
    /// already be assigned, because Start and every hit read it.
    /// </summary>
    public Shared shooter;
    public GameObject shootingEffect;
    public GameObject impactExplosion;
    public GameObject terrainExplosion;
	
	private Vector3 correctProjectilePos;
	private Quaternion correctProjectileRot;
	public Vector3 shootDirection;
    /// <summary>
    /// Distance flown so far, built up from speed and frame time and compared with range to start
    /// the drop.
    /// </summary>
    float dist = 0f;

	/// <summary>
	/// Position at the end of the previous frame; the impact ray runs from here to the current
	/// position. Zero means there is no previous frame yet, so the first frame casts no ray.
	/// </summary>
	public Vector3 oldPos;

    /// <summary>
    /// Set only through SetDamage and zero until then.
    /// </summary>
    private float damage;

    /// <summary>
    /// True once this shell has hit an opposing tank; OnDestroy reads it to choose the explosion.
    /// </summary>
    bool playerHit;

	public void Start () {
		// When connected, the shooter is found by matching the owning player's name against
		// _Game.players, and the first match wins.
		if(PhotonNetwork.connected)
		{
			this.gameObject.name = this.photonView.owner.name + "Bullet";
			
			for(int i = 0; i < _Game.players.Count; i++)
			{
				if(_Game.players[i].name == this.photonView.owner.name)
				{
					shooter = _Game.players[i];
					break;
				}
			}
		}
	
        //Spawn the firing effect at the muzzle
        Instantiate(shootingEffect, transform.position, transform.rotation);

		dist = 0f;

        // Integer Random.Range leaves out the upper bound, so rand is 1 to 4 and the clip name
        // ends in 01 to 04, for example Heavy_GunFire03.
        int rand = Random.Range(1, 5);
        string cannonFire = "";

        // A class type other than these three leaves cannonFire empty.
        if (shooter.classType == "Light Tank")
            cannonFire = "MkVI_GunFire0" + rand;
        else if (shooter.classType == "Medium Tank")
            cannonFire = "Medium_GunFire0" + rand;
        else if (shooter.classType == "Heavy Tank")
            cannonFire = "Heavy_GunFire0" + rand;
        
        SoundManager.GetSoundManager().Play(cannonFire, shooter.cannon.transform.position, 1.0f, 1.0f, shooter.name);
        SoundManager.GetSoundManager().PlayClip("rockfly", transform, true, 0.25f, 3f); 

		// Start overwrites any direction given earlier through SetShootingDirection with the
		// launch forward, and the drop axis in Update is built from this fixed value.
		shootDirection = transform.forward;

        playerHit = false;
	}

void Update () {

		// Translate moves along local forward, so once the shell starts turning in the drop its
		// path curves with it.
		transform.Translate(Vector3.forward * Time.deltaTime * speed);
		
		dist += Time.deltaTime * speed ;

        // Past range the shell rotates about Cross(-shootDirection, up), a horizontal axis at
        // right angles to the launch direction. For a shot along +z this axis is +x, which tips
        // the nose down a little more each frame.
        if(dist >= range)
        {
            transform.RotateAround(Vector3.Cross(-shootDirection, Vector3.up), Time.deltaTime * 0.5f);
        }
        
        // Only the owning client, or the single game when offline, tests for impacts; remote
        // copies just fly until PhotonNetwork.Destroy removes them.
        if(!PhotonNetwork.connected || (PhotonNetwork.connected && photonView.isMine))
		{
			if(oldPos != Vector3.zero)
            {
				RaycastHit hit; // capture collision
                
				// Casting from last frame's position to this one catches colliders the shell jumps
				// over between frames. At 200 units per second and 50 frames per second the shell
				// moves 4 units per frame.
				if( Physics.Raycast(oldPos, position - oldPos, out hit, (position - oldPos).magnitude))
                {
					// Capture point colliders, and any collider whose root carries the shooter's
					// own Shared, are passed through. Everything else ends the shell.
					if(!hit.collider.gameObject.CompareTag("CapturePoint") && hit.collider.transform.root.GetComponent<Shared>() != shooter)
                    {
                        SoundManager.GetSoundManager().Play("he88hit_explosion", position, 0.5f, 1.0f, shooter.name);
			
                        // otherShared is null for terrain and props; these still destroy the shell
                        // but deal no damage.
                        Shared otherShared = hit.collider.transform.root.GetComponent<Shared>();
                        bool enemyHit = false;
                        // In a team battle a hit counts as an enemy hit when the red flags of
                        // shooter and target differ.
                        if(_Game.teamBattle && otherShared != null)
                        {
                            enemyHit = shooter.red != hit.collider.transform.root.GetComponent<Shared>().red;
                        }
                        else if(_Game.deathMatch && otherShared != null && otherShared != shooter)
                        {
                            enemyHit = shooter.red == hit.collider.transform.root.GetComponent<Shared>().red;
                        }
                        
                        

                        // Only a living enemy tank takes damage, and the collider's name selects
                        // the hit zone.
                        if(otherShared != null && enemyHit && otherShared.alive)
                        {

                            // A track with armor left absorbs two thirds of the shot and passes
                            // one third on to life: damage 30 takes 20 off the track and 10 off
                            // life. Once track armor is at or below zero, the full 30 goes to
                            // life.
                            if(hit.collider.name == "Lefttrack")
                            {
                                if(otherShared.leftTrackArmor > 0)
                                {
                                    // Offline the damage is applied here directly. When connected,
                                    // OnHit carries the amount, the target's view ID, a zone code
                                    // and the shooter's owner and tank names to all clients.
                                    if(!PhotonNetwork.connected)
                                    {
                                        otherShared.leftTrackArmor -= damage * 2f/3f;
                                        otherShared.Damage(damage/3f);
                                        // Hit text is shown only for bots; the last argument says
                                        // whether this hit took life below zero.
                                        if(otherShared as Bot != null)
                                        { 
                                            otherShared.ShowHitText( damage/3f, 0, otherShared.life < 0);
                                        }
                                    }
                                    else
                                        otherShared.photonView.RPC("OnHit", PhotonTargets.All, damage/3f, otherShared.photonView.viewID, 0, shooter.photonView.owner.name, shooter.tankName);
                                }
                                else
                                {
                                    if(!PhotonNetwork.connected)
                                    {
                                        otherShared.Damage(damage);
                                        if(otherShared as Bot != null)
                                        { 
                                            otherShared.ShowHitText( damage, 0, otherShared.life < 0);
                                        }
                                    }
                                    else
                                        otherShared.photonView.RPC("OnHit", PhotonTargets.All, damage, otherShared.photonView.viewID, 2, shooter.photonView.owner.name, shooter.tankName);
                                }
                            }
                            else if(hit.collider.name == "Righttrack")
                            {
                                // Same split as the left track; the armored case uses zone code 1.
                                if(otherShared.rightTrackArmor > 0)
                                {
                                    if(!PhotonNetwork.connected)
                                    {
                                        otherShared.rightTrackArmor -= damage * 2f/3f;
                                        otherShared.Damage(damage/3f);
                                        if(otherShared as Bot != null)
                                        { 
                                            otherShared.ShowHitText( damage/3f, 1, otherShared.life < 0);
                                        }
                                    }
                                    else
                                        otherShared.photonView.RPC("OnHit", PhotonTargets.All, damage/3f, otherShared.photonView.viewID, 1, shooter.photonView.owner.name, shooter.tankName);
                                }
                                else
                                {
                                    if(!PhotonNetwork.connected)
                                    {
                                        otherShared.Damage(damage);
                                        if(otherShared as Bot != null)
                                        { 
                                            otherShared.ShowHitText( damage, 0, otherShared.life < 0);
                                        }
                                    }
                                    else
                                        otherShared.photonView.RPC("OnHit", PhotonTargets.All, damage, otherShared.photonView.viewID, 2, shooter.photonView.owner.name, shooter.tankName);
                                }
                            }
                            else if(hit.collider.name == "body")
                            {
                                // Body hits deal the base damage.
                                if(!PhotonNetwork.connected)
                                {
                                    otherShared.Damage(damage);
                                    if(otherShared as Bot != null)
                                    { 
                                        otherShared.ShowHitText( damage, 2, otherShared.life < 0);
                                    }
                                }
                                else
                                    otherShared.photonView.RPC("OnHit", PhotonTargets.All, damage, otherShared.photonView.viewID, 2, shooter.photonView.owner.name, shooter.tankName);
                            }
                            else if(hit.collider.name == "turret")
                            {
                                // Turret hits deal one and a half times the damage, so 30 becomes
                                // 45.
                                if(!PhotonNetwork.connected)
                                {
                                    otherShared.Damage(damage * 1.5f);
                                    if(otherShared as Bot != null)
                                    { 
                                        otherShared.ShowHitText( damage * 1.5f, 3, otherShared.life < 0);
                                    }
                                }
                                else
                                    otherShared.photonView.RPC("OnHit", PhotonTargets.All, damage*1.5F, otherShared.photonView.viewID, 3, shooter.photonView.owner.name, shooter.tankName);
                            }
                            // A bot that has no enemy turns on the shooter when hit, using the
                            // same team tests as enemyHit.
                            if(otherShared as Bot != null)
                            {
                                bool retaliate = false;
                                if(_Game.teamBattle && shooter.red != (otherShared as Bot).red)
                                {
                                    retaliate = true;
                                }
                                else if(_Game.deathMatch)
                                {
                                    if(shooter.red == (otherShared as Bot).red)
                                    {
                                        retaliate = true;
                                    }
                                }
                                Bot bot = otherShared as Bot;
                                if(bot.enemy == null && retaliate)
									bot.enemy = shooter;
                            }
							
							// Offline, the victim records who hit it by bot name and tank name.
							if(!PhotonNetwork.connected)
							{
								otherShared.SetShooterID(shooter.GetBotName(), shooter.tankName);
							}
							
                            // Set before destruction and, when connected, sent to all clients so
                            // every copy shows the tank-impact explosion.
                            playerHit = true;
                            if (PhotonNetwork.connected)
                            {
                                photonView.RPC ("PlayerHit", PhotonTargets.All, new object[]{playerHit});
                            }
                        }

						// Every collision that passed the filter above destroys the shell, whether
						// or not it dealt damage.
						if(PhotonNetwork.connected)
							PhotonNetwork.Destroy(this.gameObject);
						else
                        	Destroy(this.gameObject);
                    }
                }
            }

		
		}
		// Updated each frame on every client, so the next impact ray starts where this frame
		// ended.
		oldPos = position;
    }

    /// <summary>
    /// Called on all clients through photonView.RPC before the owner destroys the shell, so each
    /// copy's OnDestroy sees the same hit state.
    /// </summary>
    [RPC]
    void PlayerHit(bool wasHit)
    {
        playerHit = wasHit;
    }

    /// <summary>
    /// Picks the effect from the last known playerHit; a miss or terrain hit leaves it false. A shell
    /// that went into the ground digs a crater in the map's terrain there.
    /// </summary>
    void OnDestroy()
    {
        if (playerHit)
            SafeInstantiate(impactExplosion, transform.position, transform.rotation);
        else
        {
            SafeInstantiate(terrainExplosion, transform.position, transform.rotation);
            LevelEditor levelEditor = (LevelEditor)FindObjectOfType(typeof(LevelEditor));
            Terrain terrain = levelEditor != null ? levelEditor.terrain : null;
            // SampleHeight is measured from the terrain object, so adding the terrain's y gives
            // the world surface height. A shell at or below it counts as a ground hit, while one
            // that stopped above the surface makes no crater.
            if (terrain != null && position.y <= terrain.transform.position.y + terrain.SampleHeight(position))
                levelEditor.DigCrater(position);
        }
    }
	
	/// <summary>
	/// Damage and range are read every frame or on every hit, so setting them after launch still
	/// changes later behaviour.
	/// </summary>
	public void SetDamage(float damage)
	{
        this.damage = damage;
	}
    public void SetRange(float range)
    {
        this.range = range;
    }
    public void SetSpeed(float projectileSpeed)
    {
        this.speed = projectileSpeed;
    }
	public void SetShootingDirection(Vector3 direction)
	{
		this.shootDirection = direction;
	}
}
