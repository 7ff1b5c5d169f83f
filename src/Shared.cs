/*
 * Shared tank behaviour for player and bot subclasses. Each frame it colours another tank's
 * overhead marker by team and spotted state, and fades the marker after the tank goes unseen. The
 * same frame also catches the moment life reaches zero and runs the death sequence: black
 * materials, a physics-thrown turret, respawn scheduling, kill and death tallies, and removal
 * after two seconds. Damage arrives through the OnHit RPC, which records the shooter, lowers life
 * and track armor, and reports the kill once. Two flags keep that work from repeating: alive
 * guards the death work in Update, and isDead guards the kill reporting in OnHit.
 */
using UnityEngine;

using System.Linq;

public class Shared : Bs
{

	

	/// <summary>
	/// Cache of every Transform under model, filled on first read of transforms.
	/// </summary>
	private Transform[] m_transforms;
	internal Transform[] transforms
	{
		get
		{
			// The first element is model's own transform, so a null there (a destroyed Unity
			// object) means the cache belongs to a removed model and is rebuilt.
			if(m_transforms == null || m_transforms[0] == null)
				return m_transforms = model.GetComponentsInChildren<Transform>();
			return m_transforms;
		}
	}


	internal Renderer[] renderers;
	public GameObject model;
	public bool red;
	
	public UISlicedSprite plane;
	public Material blackMaterial;
	
	public float lastTimeShoot = 0;
	public Vector3 lastShootDir = Vector3.zero;
	
	internal Vector3 velocity;
	
	internal Transform firePoint;
	internal Transform turret;
	internal Transform turretLod1;
	internal Transform turretLod2;
	
	internal Transform cannonLod1;
	internal Transform cannonLod2;
	internal Transform cannon;
	
	public bool alive = true;
	internal float rand;
	public float life;
	internal AudioSource audio;
	internal AudioSource audioTrack;
	internal AudioSource audioIdle;
	internal AudioClip audioShoot;
	protected bool engineStarted = false;
	protected bool engineRunning = false;
	
	internal float groundedTime;
	internal Vector3 move;
	
	internal MoveTrack leftTrack;
	internal MoveTrack rightTrack;
	
	internal MoveTrack leftTrackLod;
	internal MoveTrack rightTrackLod;
	
	internal string classType;
	
	internal string tankName;
	
	public bool spotted;
	public bool spotFade;
	public float spottedTimer;
	public Color spotColor;
	internal Color redColor = new Color((178.0f/255.0f), (34.0f/255.0f), (34.0f/255.0f), 1.0f);
	internal Color blueColor = new Color((70.0f/255.0f), (130.0f/255.0f), (180.0f/255.0f), 1.0f);
	internal Color yellowColor = new Color((245.0f/255.0f), (205.0f/255.0f), (73.0f/255.0f), 1.0f);
	
	/// <summary>
	/// Offline identifier that PlayerSpotted matches in place of a Photon view ID.
	/// </summary>
	private int botID = 0;
	
	//Tank Specifics
	public float initialHealth = 0;
	public float damage = 0; //maxDamage
	public float force = 0;
	public float maxVel = 0;
	public float fireSpeed = 0;
	public float fireRate = 0;
	public float leftTrackArmor = 0;
	public float rightTrackArmor = 0;
	public float fireRange = 0;
	
	//Movement Control
	public float velocityMagn;
	public float velMinThreshold;
	public float velMaxThreshold;
	/// <summary>
	/// Separate from alive. OnHit uses it so kill reporting happens only once, while Update uses
	/// alive for the death visuals.
	/// </summary>
	private bool isDead = false;
	
	/// <summary>
	/// Name of the last shooter. Offline, it is matched against bot dummy names to credit the kill.
	/// </summary>
	public string shooterID;
	private string killerTankName;
	
	
	public int singlePlayerID;
	
	public string botName = "";
	
	public GameObject m_hitText;
	
	
//Unity Methods
	private void Start()
	{
		engineStarted = false;
		engineRunning = false;
		isDead = false;
	}
	
	/// <summary>
	/// Returns the first cached transform whose name matches, ignoring case, or null if none does.
	/// </summary>
	internal Transform Find(string childName)
	{
		return this.transforms.FirstOrDefault(a=>string.Compare(a.name,childName,System.StringComparison.OrdinalIgnoreCase) == 0);
	}
	
	public virtual void Update()
	{
		//If the player is the Tank's enemy, show spot color
		if(_Game.player != null)
		{
			// The local player's own marker is never recoloured.
			if(this != _Game.player && this != null)
			{
				if(_Game.teamBattle)
				{
					spotColor = red ? redColor : blueColor;
					
					// Teammates always show the full-opacity team colour.
					if(red == _Game.player.red)
					{
						if(red)
							plane.color = redColor;
						else
							plane.color = blueColor;
					}
					else if(red != _Game.player.red && spotted)
					{
						spotFade = false;
						spottedTimer = 0;
						if(red)
							plane.color = redColor;
						else
							plane.color = blueColor;
					}
					else if(red != _Game.player.red && !spotted)
					{
						
						// An unseen enemy keeps its last marker colour for 6 seconds. The timer
						// then restarts and alpha falls as (2 - t) / 2: at t = 1 it is 0.5, and
						// from t = 2 it stays clamped at 0.
						if(spottedTimer >= 6 && !spotFade)
						{
							spotFade = true;
							spottedTimer = 0;
						}
						
						if(spotFade)
						{
							spotColor.a = (2-spottedTimer) / 2;
							
							if(spotColor.a <= 0)
								spotColor.a = 0;
							
							plane.color = spotColor;
						}
						
						spottedTimer += Time.deltaTime;
						
					}	
				}
				else if(_Game.deathMatch)
				{
					// In deathmatch every other tank is an enemy. The marker uses one colour and
					// turns to face the local camera.
					spotColor = yellowColor;
					
					plane.transform.LookAt(_Game.player.camera.transform);
					
					if(spotted)
					{
						spotFade = false;
						spottedTimer = 0;
						spotColor.a = 1;
						plane.color = spotColor;
						
					}
					else if(!spotted)
					{	
						if(spottedTimer >= 6 && !spotFade)
						{
							spotFade = true;
							spottedTimer = 0;
						}
						
						if(spotFade)
						{
							spotColor.a = (2-spottedTimer) / 2;
							
							if(spotColor.a <= 0)
								spotColor.a = 0;
							
							plane.color = spotColor;
						}
						
						spottedTimer += Time.deltaTime;
						
					}	
				}
			}	
		}	
		
		
		// alive is cleared inside this block, so the death sequence runs on exactly one frame.
		if(alive && life <= 0)
		{
			
			// Only the owning client broadcasts DeathMessage, which sets life to 0 on the other
			// clients so their Update runs this same sequence.
			if(PhotonNetwork.connected && photonView.isMine)
			{
				photonView.RPC ("DeathMessage", PhotonTargets.All, photonView.viewID);
			}	
			
			alive = false;
			if(!Mobile) {
			GameObject fire = (GameObject) Instantiate(_Game.fire, position, transform.rotation);
			fire.transform.parent = transform;
			}
			if(renderers != null)
			{
				for(int i = renderers.Length-1; i >= 0; i--)
				{
					renderers[i].material = blackMaterial;
				}	
			}	
			
			
			if(_Game.deathMatch && PhotonNetwork.connected)
			{
				// The master client finds the lobby player that owns this tank. It switches them
				// to spectator camera -1, clears their spawn point and extends their spawn timer
				// by 1.5 s in deathmatch (3 s in team battle below).
				for(int i = _Game.lobbyPlayers.Count-1; i >= 0; i--)
				{
					if(photonView != null && photonView.owner == _Game.lobbyPlayers[i].photonView.owner && PhotonNetwork.isMasterClient)
					{
						_Game.spawning = true;
						_Game.lobbyPlayers[i].SetSpectatorCamera(-1);
						
						_Game.lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, Vector3.zero, Quaternion.identity);				
						_Game.lobbyPlayers[i].photonView.RPC("SetSpawnTimer", PhotonTargets.All, _Game.lobbyPlayers[i].GetLastSpawnTimer() + 1.5f);
					}	
					
					
				}
				
				
				
				_Game.UpdateStats();
			}	
			
			if(_Game.teamBattle && PhotonNetwork.connected)
			{
				for(int i = _Game.lobbyPlayers.Count-1; i >= 0; i--)
				{
					if(photonView != null && photonView.owner == _Game.lobbyPlayers[i].photonView.owner && PhotonNetwork.isMasterClient)
					{
						_Game.spawning = true;
						_Game.lobbyPlayers[i].SetSpectatorCamera(-1);
						
						_Game.lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, Vector3.zero, Quaternion.identity);				
						_Game.lobbyPlayers[i].photonView.RPC("SetSpawnTimer", PhotonTargets.All, _Game.lobbyPlayers[i].GetLastSpawnTimer() + 3f);
					}	
					
					
				}
				
				
				
				_Game.UpdateStats();
			}	
			
			if(!PhotonNetwork.connected && _Game.teamBattle) {
				_Game.spawning = true;
				// Offline, the bot dummy is matched by single-player ID and team. Its respawn
				// timer is extended by 3 s in team battle and 1.5 s in deathmatch, and the tank
				// object is destroyed 2 s later.
				for(int i = _Game.botDummys.Count-1; i >= 0; i--) {
					if(_Game.botDummys[i].singlePlayerId == singlePlayerID && _Game.botDummys[i].red == red) {
						
						
							_Game.botDummys[i].spawning = false;
							_Game.botDummys[i].spectatorCamera = -1;
							
							
							_Game.botDummys[i].spawnPoint = Vector3.zero;
							_Game.botDummys[i].SetSpawnTimer (_Game.botDummys[i].lastSpawnTimer + 3f);
							if(this is Player)
								StartCoroutine(AddMethod(2f	, () =>	{
								_Game.spectatorModeOn = true;
							}));
						
							
							StartCoroutine(AddMethod(2.0f	, () =>	{
								Destroy (gameObject);
							}));
					}	
					
					
				}
			}
			else if(!PhotonNetwork.connected && _Game.deathMatch) {
				_Game.spawning = true;
				for(int i = _Game.botDummys.Count-1; i >= 0; i--) {
					
					if(_Game.botDummys[i].singlePlayerId == singlePlayerID && _Game.botDummys[i].red == red) {
						
						
						_Game.botDummys[i].spawning = false;
						_Game.botDummys[i].spectatorCamera = -1;
						
						
						_Game.botDummys[i].spawnPoint = Vector3.zero;
						_Game.botDummys[i].SetSpawnTimer (_Game.botDummys[i].lastSpawnTimer + 1.5f);
						if(this is Player)
							StartCoroutine(AddMethod(2f	, () =>	{
							_Game.spectatorModeOn = true;
						}));
						
						
						StartCoroutine(AddMethod(2.0f	, () =>	{
							Destroy (gameObject);
						}));
					}	
					
					
				}
				
				
				
			}	
			// Offline kill tally: the dummy named like shooterID gains a kill stamped with
			// gameEndTimer, and the dummy named like botName gains a death. In team battle a red
			// loss increments the blue count, and the reverse.
			if(!PhotonNetwork.connected) {
				for(int i = 0; i < _Game.botDummys.Count; i++) {
					if(_Game.botDummys[i].name == shooterID) {
						_Game.botDummys[i].AddKill();
						_Game.botDummys[i].SetLastKillTime(_Game.gameEndTimer);
					}
					else if(_Game.botDummys[i].name == botName) {
						_Game.botDummys[i].AddDeath();
					}
				}
				if(_Game.teamBattle)
				{
					if(red)
						_Game.BlueWinCount++;
					else
						_Game.RedWinCount++;
				}
				
				_Game.UpdateStats();
				_Hud.CreateKillText(shooterID, botName, red);
			}
			
			
			// Wreck physics: the hull and turret colliders become solid and the cannon collider is
			// enabled. The turret gets a gravity Rigidbody with an explosion force of 300 in
			// radius 300 plus a downward push of 50.
			Find("body").GetComponent<BoxCollider>().isTrigger = false;
			turret.GetComponent<BoxCollider>().isTrigger = false;
			cannon.GetComponent<BoxCollider>().enabled = true;
			
			turret.gameObject.AddComponent<Rigidbody>();
			turret.gameObject.GetComponent<Rigidbody>().useGravity = true;
			turret.gameObject.GetComponent<Rigidbody>().AddExplosionForce(300, position, 300);
			turret.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.down * 50);
			
			rigidbody.AddExplosionForce(300, position, 300);
			
			// Online, only the owner removes the networked object, 2 s after death, and turns on
			// spectator mode at the same time.
			if(PhotonNetwork.connected && photonView.isMine) {
				if(_Game.deathMatch) {
					StartCoroutine(AddMethod(2f	, () =>	{
						_Game.spectatorModeOn = true;
					}));
					StartCoroutine(AddMethod(2.0f	, () =>	{
						PhotonNetwork.Destroy(gameObject);
					}));
				}	
				else if(_Game.teamBattle)
				{
					StartCoroutine(AddMethod(2f	, () =>	{
						_Game.spectatorModeOn = true;
					}));
					StartCoroutine(AddMethod(2.0f	, () =>	{
						PhotonNetwork.Destroy(gameObject);
					}));
				}	
				
				
			}
		}	
		
		
	}
	
	public void SetSpectator()
	{
		
	}
	
	[RPC]
	public void PlayerSpotted(int viewID, bool seen)
	{
		// Sets spotted on every tank with the given ID: the Photon view ID online, or the bot ID
		// set through SetBotID offline.
		for(int i = _Game.players.Count-1; i >= 0; i--)
		{
			if(PhotonNetwork.connected)
			{
				if(_Game.players[i].photonView.viewID == viewID)
				{
					_Game.players[i].spotted = seen;
				}	
			}	
			else
			{
				if(_Game.players[i].GetBotID() == viewID)
				{
					_Game.players[i].spotted = seen;
				}	
			}	
			
		}	
	}

	[RPC]
	public void DeathMessage(int photonViewID)
	{
		
		// The RPC reaches every copy of this view, so life is zeroed only where the view ID
		// matches. Update then notices the change on the next frame.
		if(photonView.viewID == photonViewID)
		{
			life = 0;
		}	
		
		
		_Game.UpdateStats();
	}	
	
	[RPC]
	public virtual void Damage(float damage)
	{
		// Only lowers life. Death is detected later by Update and OnHit.
		life -= damage;
		Player player = this as Player;
		if(player != null)
			player.shake = 2;
	}
	
	public virtual void ShowHitText(float damage, int hitType, bool dead)
	{
		// The floating text is parented to the tank, then placed 4.5 units above it and shown at
		// full opacity.
		GameObject hitTextObj = (GameObject) Instantiate(m_hitText, Vector3.zero, Quaternion.identity);
		HitText hitText = hitTextObj.GetComponentInChildren<HitText>();
		
		hitTextObj.transform.parent = transform;
		
		
		// Track hits (types 0 and 1) show the damage and, in a second colour tag, the track armor
		// loss of twice that. Damage 37.8 shows 37 and (75). Type 2 uses one colour, and any other
		// type uses another colour at scale 6. A killing hit switches to a shared colour tag and
		// scale 6.
		if(hitType == 1 || hitType == 0)
		{
			hitTextObj.transform.localScale = new Vector3(4, 4, 1);
			if(!dead)
				hitText.hitText.text = ((int)damage).ToString() + " [7b68ee](" + ((int)(damage * 2)).ToString() + ")[-]";
			else
			{
				hitText.hitText.text ="[DC143C]" + ((int)damage).ToString() + "[-][7b68ee](" + ((int)(damage * 2)).ToString() + ")[-]";
				hitTextObj.transform.localScale = new Vector3(6, 6, 1);
			}
		}
		else if(hitType == 2)
		{
			hitTextObj.transform.localScale = new Vector3(4, 4, 1);
			if(!dead)
				hitText.hitText.text = "[ffff00]" + ((int)damage).ToString() + "[-]";
			else
			{
				hitText.hitText.text = "[DC143C]" + ((int)damage).ToString() + "[-]";
				hitTextObj.transform.localScale = new Vector3(6, 6, 1);
			}
		}
		else
		{
			hitTextObj.transform.localScale = new Vector3(6, 6, 1);
			if(!dead)
				hitText.hitText.text = "[ff8c00]" + ((int)damage).ToString() + "[-]";
			else
				hitText.hitText.text = "[DC143C]" + ((int)damage).ToString() + "[-]";
		}
		
		Color c = hitText.hitText.color;
		c.a = 1;
		hitText.hitText.color = c;
		
		hitText.textScale = hitTextObj.transform.localScale;
		
		hitTextObj.transform.localPosition =new Vector3(0, 4.5f, -1);
	}
	
	[RPC]
	public void OnHit(float damage, int photonViewID, int hitType, string shooterName, string shooterTankName)
	{
		
		// Acts only on the copy whose view ID matches, so one broadcast hits just the intended
		// tank.
		if(photonView.viewID == photonViewID)
		{
			shooterID = shooterName;
			killerTankName = shooterTankName;
			Damage(damage);
			
			switch(hitType)
			{
			// Hit types 0 and 1 lose twice the damage from the left or right track armor. Types 2
			// and 3 affect life only.
			case 0:
				leftTrackArmor -= (damage * 2);
				break;
			case 1:
				rightTrackArmor -= (damage * 2);
				break;
			case 2:
				break;
			case 3:
				break;
			}
			
			if(life <= 0)
			{
				_Hud.CreateKillText(shooterID, photonView.owner.name, red);
			}
			
			// Hit numbers appear only on clients that do not own the tank.
			if(life <= 0 && !photonView.isMine)
			{
				ShowHitText(damage, hitType, true);
			}	
			else if(!photonView.isMine)
			{
				ShowHitText(damage, hitType, false);
			}	
			
			
			if(life <= 0 && !isDead)
			{
				// The owner reports the kill. AddKill is sent to the lobby player whose owner name
				// equals the shooter, and AddDeath with the victim's name goes to every lobby
				// player. Stats are refreshed 3 s later, once per lobby player.
				if(PhotonNetwork.connected && photonView.isMine)
				{
					for(int i = 0; i < _Game.lobbyPlayers.Count; i++)
					{
						if(shooterID == _Game.lobbyPlayers[i].photonView.owner.name)
						{
							_Game.lobbyPlayers[i].photonView.RPC("AddKill", PhotonTargets.All, shooterID, _Game.gameEndTimer);
						}
						_Game.lobbyPlayers[i].photonView.RPC("AddDeath", PhotonTargets.All, photonView.owner.name);
					
						if(_Game.account.userName == _Game.lobbyPlayers[i].photonView.owner.name)
						{
							_Game.account.Kill(shooterID, killerTankName, tankName, PhotonNetwork.room.name);	
						}
						
						
						StartCoroutine(AddMethod(3f	, () =>	{
							_Game.UpdateStats();
						}));
					}	
					
					
					
				}	
				
				// The master client credits the opposing team: a red tank dying raises
				// BlueWinCount.
				if(red && _Game.teamBattle && PhotonNetwork.isMasterClient)
				{
					_Game.BlueWinCount++;
				}
				else if(!red && _Game.teamBattle && PhotonNetwork.isMasterClient)
				{
					_Game.RedWinCount++;
				}	
				
				isDead = true;
			}	
		}	
		
		// When this tank is the local player, a hit indicator points at each online tank whose
		// owner name matches the shooter.
		if(_Game.player != null && _Game.player.name == name)
		{
			for(int i = 0; i < _Game.players.Count; i++)
			{
				if(PhotonNetwork.connected && _Game.players[i].photonView.owner.name == shooterName)
				{
					_Hud.CreateHitIndicator(_Game.players[i].transform.position, shooterName);
				}	
				
			}
		}	
	}	
	
	
	
	[RPC]
	public void SetShooterID(string userName, string killerTankName)
	{
		// Records the shooter without dealing damage. The local player then gets a hit indicator
		// toward the tank whose bot name matches.
		shooterID = userName;
		this.killerTankName = killerTankName;
		
		if(_Game.player != null && _Game.player.name == name)
		{
			for(int i = 0; i < _Game.players.Count; i++)
			{
				if(_Game.players[i].GetBotName() == userName)
				{
					_Hud.CreateHitIndicator(_Game.players[i].transform.position, userName);
				}	
				
			}
		}		
	}	
	
	
	public virtual void Shoot()
	{
		Player player = this as Player;
		if(player != null)
			player.shake = 0.5f;
		
		// The time and direction recorded here feed UpdateShootShake.
		lastTimeShoot = Time.time;
		
		
		
		
		lastShootDir = cannon.forward;
		
		if(PhotonNetwork.connected)
		{
			// Online, the projectile is network-instantiated from the bullet prefab's name in
			// group 0 and named after the owner.
			Ball ball = PhotonNetwork.Instantiate(_Game.bulletObject.name, firePoint.position, firePoint.rotation,0).GetComponent<Ball>();
			ball.oldPos = cannon.position;
			ball.name = photonView.owner.ToString()+"Bullet";
			
			ball.shooter = player;
			
			ball.SetShootingDirection(cannon.forward);
			
			// Projectile speed is a third of fireSpeed, so 90 gives 30.
			ball.SetSpeed(fireSpeed / 3f);
			ball.SetDamage(damage);
			ball.SetRange(fireRange);
			
		}
		else if(!PhotonNetwork.connected)
		{
			// Offline, the projectile is a local copy. Only a Player renames it after itself.
			Ball ball = (Ball)Instantiate(_Game.bulletObject, firePoint.position, firePoint.rotation);
			ball.oldPos = cannon.position;
			
			if(this is Player)
			ball.name = name+"Bullet";
			
			ball.shooter = this;
			
			ball.SetShootingDirection(cannon.forward);
			
			ball.SetSpeed(fireSpeed / 3f);
			ball.SetDamage(damage);
			ball.SetRange(fireRange);
			
			
		}	
	}
	
	
	
	
	public void SetBotID(int id)
	{
		botID = id;
	}	
	
	public int GetBotID()
	{
		return botID;
	}	
	
	public string GetBotName()
	{
		return botName;
	}	
	
	public void InitAudio()
	{
	}	
	
	public void UpdateShootShake()
	{
		// Strength falls linearly from 1 to 0 during the first second after a shot. The tilt is
		// sin(10t) × strength × 3 degrees: at t = 0.1 this is about 2.27.
		float shakeStrength = 1 - (Time.time - lastTimeShoot);
		if(shakeStrength > 0)
		{
			float shake = Mathf.Sin((Time.time - lastTimeShoot) * 10) * shakeStrength * 3;
			// Camera shake is applied only to a Player in first-person view.
			if(this is Player && (this as Player).fps)
				camera.transform.localRotation = Quaternion.AngleAxis(shake, Vector3.left);
		}	
		
	}	
	
	public void UpdateAudio()
	{
		if(_Game.enableSound)
		{
			
			// Non-bot tanks count as stationary until they have been grounded for at least 0.1 s.
			float vel = velocity.magnitude * ((groundedTime < 0.1f && !(this is Bot)) ? 0 : 1);
			
			
			// Engine sound cycles through three states. First run below velMinThreshold: idle loop
			// plus engine-die clip. At or above velMaxThreshold: running loop plus one of six rev
			// clips. Back below velMaxThreshold: idle again. FadeOut names are prefixed with the
			// tank name so each tank fades only its own loops.
			if (!this.engineStarted && !this.engineRunning  && vel < this.velMinThreshold)
			{
				
				SoundManager.GetSoundManager().FadeOut(name + " LT_EngRunning01");
				SoundManager.GetSoundManager().PlayClip("LT_EngStationary01", transform, true, 0.15f, 1f, true, false);
				SoundManager.GetSoundManager().PlayClip("LT_EngDies01", transform, false, 0.15f, 1f, true, true);
				this.engineStarted = true;
			}
			
			if (this.engineStarted && !this.engineRunning  && vel >= this.velMaxThreshold)
			{
				SoundManager.GetSoundManager().FadeOut(name + " LT_EngStationary01");
				SoundManager.GetSoundManager().PlayClip("LT_EngRunning01", transform, true, 0.15f, 1f, true, false);
				SoundManager.GetSoundManager().PlayClip("LT_EngRev0" + Random.Range(1,7), transform, false, 0.15f, 1f, true, false);
				this.engineRunning = true;
			}
			else if (this.engineStarted && this.engineRunning  && vel < this.velMaxThreshold)
			{
				SoundManager.GetSoundManager().FadeOut(name + " LT_EngRunning01");
				SoundManager.GetSoundManager().PlayClip("LT_EngDies01", transform, false, 0.15f, 1f, true, true);
				SoundManager.GetSoundManager().PlayClip("LT_EngStationary01", transform, true, 0.15f, 1f, true, false);
				this.engineRunning = false;
			}
			
			
		}	
	}	
	
	public bool GetSpotFade() {
		return spotFade;
	}
}
