/*
 * Drives a computer-controlled tank. It follows A* routes across the shared _Game.Nodes graph,
 * searches for and tracks enemies by line of sight, steers and limits its rigidbody with forces
 * that weaken as track armor drops, and aims and fires the turret. Update handles the route,
 * capture and defence goals and the choice of target, while FixedUpdate searches, checks sight and
 * applies movement: it drives, circles an enemy that is in range, or backs off when stuck. The bot
 * adds itself to _Game.players in Awake and removes itself in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;//for people in the scene
using UnityEngine;

public class Bot : Shared, IComparer<Bs> {

	/// <summary>
	/// target is what the turret-angle comparison measures from. enemy is the tank being chased and
	/// shot, and Update keeps copying it into target while it lives.
	/// </summary>
	Bs target = null; 				//enemy to shoot
	float sameTarget = 0.0f;
	/// <summary>
	/// Public so Ball can set the shooter of an incoming shell when this bot has no enemy.
	/// </summary>
	public Shared 	enemy = null;
	private int 	randFrame = 0;
	
	float LastRotTime=0f;
    float randomRot = 0f;

	/// <summary>
	/// Waypoints stored goal first, so the last entry is always the next one to reach. It is popped
	/// once the bot is within 10 units of it.
	/// </summary>
	public List <UnityEngine.Vector3> Route = new List<UnityEngine.Vector3>();

    internal List<Shared> players = null;	//player in the scene

    /// <summary>
    /// Either -1 or 1; it multiplies the sideways force so the bot circles one way or the other.
    /// </summary>
    int circleDir = -1; //Circle right or left around enemy

    float circleTimer = 0; //How long have we been circling
    bool randomizeCircle; //Will we randomize if we wanted to circle right or left

    private float stuckTimer = 0.0f; //How long have we been trying to run out but can't?

    float circleStuckTimer = 0f;

    private Vector3 oldPos;

    /// <summary>
    /// Set after more than 6 seconds of being slow and unblocked. While it is set the bot backs
    /// away. It clears when the bot moves at speed 1 or more or sees its enemy again.
    /// </summary>
    bool realStuck = false;
   
    Node startNode;
    Node endNode;

    bool pathFound = false;

    private Vector3 targetPos;
    private bool enemyOnSight;
    private float searchTimer;
    private float losTimer;
    /// <summary>
    /// Seconds between enemy searches and between sight checks, fixed for each bot in Awake.
    /// </summary>
    private float baseTimer;
    private bool obstacleAhead;
    private bool captureRouteCalculated;
    private bool defenseCall;
    private bool defenseCalled;

    public void Awake()
    {
		InitAudio();
        oldPos = position;
        // The bot's child AudioListener is switched off, since a scene should have only one active
        // listener.
        GetComponentInChildren<AudioListener>().enabled = false;
       
        // Registering here lets other bots and shells find this tank; OnDestroy removes it again.
        _Game.players.Add(this);

        randomizeCircle = true;

        circleTimer = 0;

        stuckTimer = 0f;

        circleStuckTimer = 0;

        searchTimer = 0;

        losTimer = 0;

		//How fast will the player be searching for enemies (Changes over)
		baseTimer = 1+(Random.Range(0f, 100f)/100f);

        pathFound = false;

        realStuck = false;
      
        enemyOnSight = false;

        obstacleAhead = false;

        velocity = Vector3.zero;

        captureRouteCalculated = false;
        defenseCall = false;
        defenseCalled = false;

        spotted = false;
        spotFade = false;
        spottedTimer = 0;
        engineStarted = false;
        engineRunning = false;
   
    }

	void Start () {

        randFrame = Random.Range(0, 40);

        plane.transform.gameObject.SetActive(true);

        // FindPath writes parentNode, G and F onto the shared Node objects, so every node is reset
        // before a new search.
        for (int i = _Game.Nodes.Count - 1; i >= 0; i--)
        {
            _Game.Nodes[i].Reset();
        }

        // The search starts at node 0 and keeps any closer node, ending on the node nearest the
        // bot; the goal is a random node.
        startNode = _Game.Nodes[0];
        endNode = _Game.Nodes[Random.Range(0, _Game.Nodes.Count)];
        for (int i = _Game.Nodes.Count - 1; i >= 0; i--)
        {
            if (((_Game.Nodes[i].position - position).magnitude < (startNode.position - position).magnitude))
                startNode = _Game.Nodes[i];
        }

        pathFound = FindPath(startNode, endNode, out this.Route);

        this.name = this.GetBotName();
	}
	
    public void OnDestroy()
    {
        // Guarded because _Game can be null here.
        if (_Game != null)
            _Game.players.Remove(this);
    }
	
	/// <summary>
	/// Orders tanks by distance from this bot, nearest first.
	/// </summary>
	public int Compare(Shared x, Shared y) {
		return (position - x.position).magnitude.CompareTo((position - y.position).magnitude);
	}
	
	/// <summary>
	/// Orders candidates by their absolute turning angle away from the current aim, which is toward
	/// target if there is one and straight ahead otherwise. A candidate 10 degrees off sorts before
	/// one 40 degrees off.
	/// </summary>
	public int Compare(Bs x, Bs y) {
		return CompareTarget(x).CompareTo(CompareTarget(y));
	}
	
	float CompareTarget(Bs x) {
		return Mathf.Abs(AngleSigned((target == null ? transform.forward : (target.position - this.position).normalized),
										(x.position - this.position).normalized,
											Vector3.up));
	}

    public override void Update()
    {
        base.Update();
		
        velocityMagn = velocity.magnitude;
		
		// The plane is turned to face away from the active camera. The player's camera is used
		// first, and _Game.cameraObject otherwise.
		if(_Game.player != null && plane != null && _Game.player.camera != null)
			plane.transform.LookAt(plane.transform.position + plane.transform.position - _Game.player.camera.transform.position);
		else if(_Game != null && _Game.cameraObject != null && plane != null)
			plane.transform.LookAt(plane.transform.position + plane.transform.position - _Game.cameraObject.transform.position);
		
		//float timing for how ofter enemy checks LoS
		losTimer += Time.deltaTime;

        if (plane.transform.position.y < this.position.y)
        {
            this.rot = new Quaternion(0, this.rot.y, 0, this.rot.w);
        }

        UpdateAudio();

        if (alive)
        {

            // In team battles with at least two capture points, a defence call is raised when a
            // point owned by this bot's team is being captured and the other point is not.
            if(_Game.CapturePoints.Count > 1 && this != null && _Game.teamBattle)
            {
                if(((_Game.CapturePoints[0].red == this.red && _Game.CapturePoints[0].isBeingCaptured && !_Game.CapturePoints[1].isBeingCaptured) || 
                    (_Game.CapturePoints[1].red == this.red && _Game.CapturePoints[1].isBeingCaptured && !_Game.CapturePoints[0].isBeingCaptured)))
                {
                    defenseCall = true;
                }
            }

            
            //Calculate Capture Route (only once)
            if ((_Game.teamBattle && _Game.capturePointsToWin && !captureRouteCalculated) || (defenseCall && !defenseCalled))
            {
                // captureRouteCalculated stops the capture route from being rebuilt every frame.
                // It and defenseCalled are cleared only when the route runs out, so a new route
                // can be planned after that.
                captureRouteCalculated = true;

                for (int i = _Game.Nodes.Count - 1; i >= 0; i--)
                {
                    _Game.Nodes[i].Reset();
                }

                startNode = _Game.Nodes[Random.Range(0, _Game.Nodes.Count)];

                // Without a defence call the goal is the node whose index matches the last
                // enemy-owned capture point; with a defence call, the one matching the last own
                // point. Capture points and nodes are paired by index.
                for (int i = 0; i < _Game.CapturePoints.Count; i++)
                {
                    if (_Game.CapturePoints[i].red != this.red && !defenseCall)
                    {
                            endNode = _Game.Nodes[i];
                    }
                    else if (_Game.CapturePoints[i].red == this.red && defenseCall)
                    {
                            endNode = _Game.Nodes[i];
                            defenseCalled = true;
                    }
                }

                for (int i = _Game.Nodes.Count - 1; i >= 0; i--)
                {
                    if (((_Game.Nodes[i].position - position).magnitude < (startNode.position - position).magnitude))
                        startNode = _Game.Nodes[i];
                }
                pathFound = FindPath(startNode, endNode, out this.Route);

                // defenseCall is cleared here, but defenseCalled stays true, so the same call is
                // not answered again until the route ends.
                defenseCall = false;
            }

            // With no route, a new one to a random node is planned from the nearest node. If it
            // fails, the same happens again next frame.
            if (!pathFound)
            {
                for (int i = _Game.Nodes.Count - 1; i >= 0; i--)
                {
                    _Game.Nodes[i].Reset();
                }

                startNode = _Game.Nodes[0];
                endNode = _Game.Nodes[Random.Range(0, _Game.Nodes.Count)];

                for (int i = _Game.Nodes.Count - 1; i >= 0; i--)
                {
                    if (((_Game.Nodes[i].position - position).magnitude < (startNode.position - position).magnitude))
                        startNode = _Game.Nodes[i];
                }
                pathFound = FindPath(startNode, endNode, out this.Route);
            }

            //Do we have current path?
            if (pathFound)
            {
                // The last route entry is the next waypoint. Within 10 units it is dropped and the
                // entry before it becomes the goal.
                targetPos = Route[Route.Count - 1];
                float dist = (targetPos - this.position).magnitude;

                if (dist < 10)
                {
                    Route.RemoveAt(Route.Count - 1);

                    //If path is done, calculate it again on next frame
                    if (Route.Count == 0)
                    {
                        pathFound = false;

                        // Ending a capture or defence route clears its flags, so the goal is
                        // planned again in a later frame.
                        if (captureRouteCalculated)
                        {
                            captureRouteCalculated = false;

                            defenseCall = defenseCalled = false;
                        }
                    }
                }
            }



            // A living enemy replaces the route waypoint as the place to drive to. A dead one is
            // dropped and a new route is requested.
            if (enemy != null)
            {
                //Move towards enemy if alive
                if (enemy.alive)
                {
                    targetPos = enemy.position;
                    target = enemy;
                }
                else
                {
                    enemy = null;
                    target = null;
					enemyOnSight = false;
                    pathFound = false;
                }
            }


            UpdateShoot();

            // Tracks animate only above speed 1, with both the full and the LOD tracks set to the
            // rigidbody speed.
            float speed = this.rigidbody.velocity.magnitude;
            if(speed > 1f)
            {
                leftTrack.speed = speed;
                leftTrack.GearStatus = 1;
                rightTrack.speed = speed;
                rightTrack.GearStatus = 1;
                leftTrackLod.speed = speed;
                leftTrackLod.GearStatus = 1;
                rightTrackLod.speed = speed;
                rightTrackLod.GearStatus = 1;
            }
            else
            {
                leftTrack.GearStatus = 0;
                rightTrack.GearStatus = 0;
                leftTrackLod.GearStatus = 0;
                rightTrackLod.GearStatus = 0;
            }
        }


    }

    public void FixedUpdate()
    {
        if (alive)
        {
            searchTimer += Time.fixedDeltaTime;

            Shared newTarget = null;
            RaycastHit hit;

            //Time to search for new enemy
            if (!enemyOnSight && enemy == null && searchTimer >= baseTimer)
            {
                // Takes the first living tank checked whose own collider is the first thing hit on
                // a line from one unit above this bot to one unit above that tank; anything in
                // between hides it.
                for (int i = _Game.players.Count - 1; i >= 0; i--)
                {
                    //Check LoS only between players of the opposing team
                    bool checkEnemy = false;
                    // Team battle checks only the other team; deathmatch checks everyone.
                    if (_Game.teamBattle && _Game.players[i].red != red)
                    {
                        checkEnemy = true;
                    }
                    else if (_Game.deathMatch)
                    {
                        checkEnemy = true;
                    }

                    if (_Game.players[i] != null && _Game.players[i].alive)
                    {
                        if (checkEnemy)
                        {
                            if (Physics.Linecast(position + Vector3.up, _Game.players[i].position + Vector3.up, out hit))
                            {
                                Collider[] cols = _Game.players[i].GetComponentsInChildren<Collider>();

                                for (int j = cols.Length - 1; j >= 0; j--)
                                {
                                    if (cols[j] == hit.collider)
                                    {
                                        newTarget = _Game.players[i];
                                        break;
                                    }
                                }

                                if (newTarget != null)
                                    break;
                            }
                        }
                    }
                }
                // A tank that is found becomes both target and enemy at once.
                if (newTarget != null)
                {
                    target = newTarget;
                    enemy = newTarget;
                    targetPos = newTarget.position;
                }
                // Subtracting instead of zeroing keeps any overshoot, so searches keep a steady
                // period of baseTimer.
                searchTimer -= baseTimer;
            }

            Vector3 relativeDestination = (targetPos - this.position).normalized;

            //Check if enemy still on LoS
            if (losTimer >= baseTimer && enemy != null)
            {
                losTimer -= baseTimer;
                enemyOnSight = false;
                if (Physics.Linecast(position + Vector3.up, targetPos + Vector3.up, out hit))
                {
                    Collider[] cols = enemy.GetComponentsInChildren<Collider>();

                    for (int i = cols.Length - 1; i >= 0; i--)
                    {
                        if (cols[i] == hit.collider)
                        {
                            enemyOnSight = true;
                            realStuck = false;
                            break;
                        }
                    }
                }
                else
                {
                    enemyOnSight = false;
                }
            }

            // Drive force falls with track damage. Two thirds is always there, and the last third
            // scales with combined track armor over initialHealth: with force 900 and tracks at
            // half of initialHealth combined, this gives 600 + 150 = 750.
            float availableForce = this.force * 2f / 3f + this.force / 3f * ((this.leftTrackArmor + this.rightTrackArmor) / this.initialHealth);

            float pitch = Mathf.Abs(transform.eulerAngles.x);
            float roll = Mathf.Abs(transform.eulerAngles.z);

            // eulerAngles reports 0 to 360, so 350 folds to 10 and tilt is measured either way.
            if (pitch > 180)
            {
                pitch = 360 - pitch;
            }

            if (roll > 180)
            {
                roll = 360 - roll;
            }

            // Average tilt as a fraction; over 55 degrees it becomes 1, so (1 - tilt) cuts drive
            // force to zero on steep slopes.
            float tilt = (roll + pitch) / 2f;

            // Pitch 20 and roll 10 average to 15, so tilt is 0.15 and the forces below run at 85
            // percent.
            if (tilt > 55f)
                tilt = 100f;
            tilt /= 100f;

            // The bot drives straight at targetPos when it is farther than fireRange, when target
            // is not a tank, or when the enemy is out of sight. Otherwise, or when it is really
            // stuck, it circles.
            if (((targetPos - this.position).magnitude > fireRange || !(this.target is Shared) || !enemyOnSight) && !realStuck)
            {
                bool obsAhead = false;
				
				// Stuck tracking runs only below speed 2. Another tank within 4 units ahead counts
				// as an obstacle and pauses the driving force; below speed 1 the stuck time grows;
				// between 1 and 2 it resets.
				if(velocityMagn < 2.0f)
				{
                    if (Physics.Linecast(position + Vector3.up/2, position + transform.forward * 4 + Vector3.up/2, out hit)
                        && hit.collider.transform.root.GetComponent<Shared>() != null
                        && hit.collider.transform.root.GetComponent<Shared>() != this)
                    {
                        obsAhead = true;
                    }
					else if(velocityMagn < 1.0f)
					{
						stuckTimer += Time.fixedDeltaTime;
					}
					else
					{
						stuckTimer = 0;
						realStuck = false;
					}
				}
                //Stuck for too long, back up
                if (stuckTimer > 6 && !obsAhead)
                {
                    // After 6 seconds stuck the bot switches to backing off. Between 3 and 6
                    // seconds it pushes half again as hard.
                    realStuck = true;
                }
                //Should we slingshot?
                else if (stuckTimer > 3 && !obsAhead)
                {
                    this.rigidbody.AddForce(relativeDestination * availableForce * 1.5f * (1 - tilt));
                }
                //Try going straight otherwise
                else if (!obsAhead)
                {
                    this.rigidbody.AddForce(relativeDestination * availableForce * (1 - tilt));
                }
            }
            else
            {
                if (velocityMagn >= 1.0f)
                {
                    realStuck = false;
                    stuckTimer = 0.0f;

                }
                //Circle around
                if (randomizeCircle)
                {
                    // An even number picks -1 and an odd one picks 1, so each side has about an
                    // even chance.
                    circleDir = Random.Range(0, 100) % 2;
                    if (circleDir == 0)
                    {
                        circleDir = -1;
                    }
                    else
                    {
                        circleDir = 1;
                    }
                    randomizeCircle = false;
                }

                //If we're stuck, back up a little to try again.
                if (realStuck)
                {
                    // A stuck bot also pushes away from the destination at twice the normal force,
                    // on top of the sideways push.
                    this.rigidbody.AddForce(-relativeDestination * availableForce * 2f * (1 - tilt));
                }


                // Crossing the heading with the tank's up vector gives a sideways direction, so
                // the force drives the bot around its target instead of toward it.
                relativeDestination = Vector3.Cross(relativeDestination, this.transform.up);

                relativeDestination *= circleDir;

                this.rigidbody.AddForce(relativeDestination * availableForce * (1 - tilt));



                //Flip circle direction if blocked
                if (velocityMagn < 2f)
                {
                    // Being slow with another tank within 4 units ahead, or slow for more than 2
                    // seconds, reverses the circling direction and restarts both timers.
                    if (circleStuckTimer > 2f || (Physics.Linecast(position + Vector3.up / 2, position + transform.forward * 4 + Vector3.up/2, out hit)
                        && hit.collider.transform.root.GetComponent<Shared>() != null
                        && hit.collider.transform.root.GetComponent<Shared>() != this))
                    {
	                    circleDir *= -1;
	                    circleTimer = 0;
	                    randomizeCircle = false;
	                    circleStuckTimer = 0;
                    }
					else if(velocityMagn < 1.0f)
					{
						circleStuckTimer += Time.fixedDeltaTime;
					}
                }

                circleTimer += Time.fixedDeltaTime;

                //Pick a new circle direction now and then
                if (circleTimer > 4f)
                {
                    // After more than 4 seconds of circling a new side is drawn. Subtracting 5
                    // leaves the timer near -1, so the next draw comes about 5 seconds later.
                    randomizeCircle = true;
                    circleTimer -= 5f;
                }

            }

            // Top speed also scales with track armor: half of maxVel is always allowed and the
            // other half follows the track ratio, so tracks at zero halve the top speed.
            float allowedVelocity = this.maxVel / 2f + this.maxVel / 2f * ((this.leftTrackArmor + this.rightTrackArmor) / this.initialHealth);




            // Horizontal velocity is eased 10 percent of the way from the speed-capped velocity
            // toward its part along the desired direction, which damps sideways sliding. Vertical
            // velocity is kept so gravity still acts.
            Vector3 velVec = Vector3.Project(this.rigidbody.velocity, relativeDestination);

            //Bot wants to go slower
            velVec = Vector3.Slerp(Vector3.ClampMagnitude(this.rigidbody.velocity, allowedVelocity), velVec, 0.1f);

            this.rigidbody.velocity = new Vector3(velVec.x,
                this.rigidbody.velocity.y,
                velVec.z);

            // Published so others can read it; UpdateShoot leads its enemy using this value.
            velocity = this.rigidbody.velocity;

            //prevent flipping
            //This acts like counter weights to stabilize
            Stabilize();

            //Standard Stuff Codes
            float angleToRotateBy = 0.0F;

            angleToRotateBy = -Mathf.DeltaAngle(this.transform.up.y,
                                      Mathf.LerpAngle(this.transform.up.y,
                                      this.rot.eulerAngles.y - Quaternion.LookRotation(relativeDestination).eulerAngles.y,
                                      Time.deltaTime *1f));
            transform.Rotate(0, angleToRotateBy, 0);

            oldPos = position;
        }
    }//end fixed update()



    //Stabilization to prevent flipping
    private void Stabilize()
    {
        float intensity = 0.5f;
        float stabilizeSpeed = 5;
        // Predicts where the up vector will point after spinning briefly at the current angular
        // velocity, so the correction anticipates the spin instead of reacting late.
        Vector3 tempUpVec = Quaternion.AngleAxis(rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * intensity / stabilizeSpeed, rigidbody.angularVelocity) * transform.up;
        Vector3 torqueVec = Vector3.Cross(tempUpVec, Vector3.up);
        // Torque pulls the predicted up toward world up, scaled by stabilizeSpeed squared, 25.
        rigidbody.AddTorque(torqueVec * stabilizeSpeed * stabilizeSpeed);
    }


    void UpdateShoot()
    {
        if (enemy != null)
        {

            // The aim leads the enemy by its velocity times a flight time of distance over a third
            // of fireSpeed: at 60 units and fireSpeed 90 that is two seconds of the enemy's
            // travel.
            Vector3 aimPoint = enemy.position + enemy.velocity * (enemy.position - position).magnitude / (fireSpeed / 3f);

            // When the bot is ready to fire, the aim point is jittered within a sphere whose
            // radius grows with distance and is 2.2 units at exactly fireRange.
            if (Time.time - this.lastTimeShoot > this.fireRate)
            {
                //Add aiming randomness
                aimPoint += Random.insideUnitSphere * 2.2f * ((enemy.position - position).magnitude / fireRange);
            }

            float upwardOffset = 0.0f;

            //If we're shooting a more distant target, add a bit of upward offset
            if ((enemy.position - position).magnitude > fireRange)
            {
                // Beyond fireRange the cannon is raised by an offset that grows with the square of
                // the excess: fireRange 100, distance 150 and scale 1 give 0.5 * 4.3 * 0.25, about
                // 0.54 units. An x scale above 1.1 is replaced by 1.2.
                float dist = (enemy.position - position).magnitude - this.fireRange;

                upwardOffset = dist / fireRange;

                if (this.transform.localScale.x <= 1.1f)
                {
                    upwardOffset *= 4.3f * (upwardOffset / 2f * this.transform.localScale.x * this.transform.localScale.x);
                }
                else
                {
                    upwardOffset *= 4.3f * (upwardOffset / 2f * 1.2f * 1.2f);
                }
            }

            // The turret turns only about its own up axis by the signed angle to the aim point;
            // only the cannon takes the raised pitch.
            turret.Rotate(0, AngleSigned(turret.forward, aimPoint - turret.position, turret.up), 0);
            cannon.LookAt(aimPoint + Vector3.up * upwardOffset);


            // Fires only when the fire interval has passed, the enemy is within five times
            // fireRange, and no LevelMask geometry lies on a ray from three units above the bot
            // toward the enemy. That ray stops 2 units short but is at least 1 unit long.
            if (Time.time - this.lastTimeShoot > this.fireRate && (enemy.position - position).magnitude <= fireRange*5f)
            {
                if (!Physics.Raycast(position + Vector3.up * 3, enemy.position - position, Mathf.Max(1, (enemy.position - position).magnitude - 2), LevelMask))
                {
                    Shoot();
                    PlayerSpotted(this.GetBotID(), true);

                    this.lastTimeShoot = Time.time + Random.Range(0, 1);
                }
            }
            else
                PlayerSpotted(this.GetBotID(), false);
        }
        



    }

    private bool HeightCheck(Bs a)
    {
        // True when nothing on LevelMask lies between the two points after GetHeight has raised
        // both.
        return !Physics.Linecast(GetHeight(position), GetHeight(a.position), LevelMask);
    }

    private Vector3 GetHeight(Vector3 pos)
    {
        // The height used is the point's y plus 10, and never less than 10.
        return ZeroY(pos) + Mathf.Max(pos.y + 10f, 10f) * Vector3.up;
    }


    /// <summary>
    /// A* over the node graph. G is the summed step cost from start, F comes from Node.CalculateF
    /// toward the goal's x and z, and the open node with the lowest F is expanded next. When the
    /// goal cannot be reached it returns false with a null route.
    /// </summary>
    private bool FindPath(Node start, Node end, out List<Vector3> route)
    {
        //The "open" and "closed" lists to save the points that you can go
        List<Node> open = new List<Node>();
        List<Node> closed = new List<Node>();

        List<Node> path = new List<Node>();
        List<Vector3> routePositions = new List<Vector3>();
        //Calculate the F value from the start node
        start.CalculateF(end.position.x, end.position.z);

        //Add the start to the open list
        open.Add(start);

        //Check if there is any point in the open list
        while (open.Count != 0)
        {
            //Save the lower F value
            Node current = open[open.Count - 1];
            // The scan starts from the last entry and replaces it only on a strictly lower F, so
            // among equal F values the one found first is kept.
            int indexCurrent = open.Count - 1;

            for (int i = 0; i < open.Count; i++)
            {
                if (open[i].GetF() < current.GetF())
                {
                    current = open[i];
                    indexCurrent = i;
                }
            }

            open.RemoveAt(indexCurrent);

            //If the current node is the end point, we forge the route
            if (current == end)
            {
                //We take the path of every node, from the first to the last
                BuildPath(current, ref path);
                for (int i = 0; i < path.Count; i++)
                {
                    routePositions.Add(path[i].position);
                }
                route = routePositions;
                return true;
            }

            //We add the current node on the closed list because now we are going to check it
            closed.Add(current);

            //We loop all the nodes connected with the current node
            for (int i = current.connectedNodes.Count - 1; i >= 0; i--)
            {
                Node n = current.connectedNodes[i];

                //If this node is already on the "closed" list, ignore it
                if (closed.Contains(n))
                    continue;
                int stepCost;
                float distance;
                // The step cost is the distance from current to n on the ground (x and z), scaled
                // by 10 and truncated.
                float distance_x = n.position.x - current.position.x;
                float distance_z = n.position.z - current.position.z;

                distance = Mathf.Sqrt(distance_x * distance_x + distance_z * distance_z);
                // Nodes 3 apart in x and 4 apart in z are 5 apart, stored as cost 50.
                distance *= 10;
                stepCost = (int)distance;
                int newGforAdjacent = current.GetG() + stepCost;
                bool isBetterG = false;

                //If this node is not on the "open" list, this is the first time that we pass on this node.
                if (!open.Contains(n))
                {
                    //We add the node on the list
                    open.Add(n);
                    isBetterG = true;
                }
                //if this node is not the first time that it is on the "open" list, then check if this is better than the other
                else if (newGforAdjacent < n.GetG())
                {
                    isBetterG = true;

                }
                //If this is the first time that we pass the node, or if it is better, then change the data
                if (isBetterG)
                {
                    //Save the parent of this node and save the values of G and F
                    n.parentNode = current;
                    // A cheaper path rewrites the parent, so BuildPath later follows the cheapest
                    // chain found.
                    n.SetG(newGforAdjacent);
                    n.CalculateF(end.position.x, end.position.z);
                }
            }
        }

        route = null;
        return false;
    }

    /// <summary>
    /// Follows parent links from the goal back to the first node with no parent and appends each
    /// node, so the route runs goal first.
    /// </summary>
    private void BuildPath(Node currentNode, ref List<Node> route)
    {
        route.Add(currentNode);
        if (currentNode.parentNode == null)
            return;

        BuildPath(currentNode.parentNode, ref route);
    }
}
