using UnityEngine;

[RequireComponent (typeof(CharacterController))]

public class PlayerControl : MonoBehaviour {

	//PLAYER MOVEMENT
	const float WALKSPEED = 3;
	const float RUNSPEED = 7;
	const float STEPHEIGHT = 0.25f;
	const float PHEIGHT = 2;
	const float run_doubleTapInterval = 0.25f;
	
	float run_tapTime = 0; //captures time between double-toggles
	float speed;
	
	public CameraClass gameCam;
	public bool LEFT, RIGHT, UP, DOWN;
	public Vector3 direction = Vector3.zero;
	public Vector3 home;
	
	private bool run_toggle = true; //Bool to establish toggle settings: True is Run, False is Walk
	
	CharacterController controller;
	
	//TOUCH CONTROLS
	public int analogTouch = -1;
	public int camTouch = -1;
	public Vector2 analogOrigin;
	public Vector2 camOrigin;
	
	//SECTORS
	public string curSector = string.Empty;
	
	//DEBUGGING
	public string debugtext = string.Empty;
	
	// Use this for initialization
	void Start () 
	{
		controller = (CharacterController)gameObject.GetComponent("CharacterController");
		home = this.transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{		
		debugtext = curSector;
		
		updateKeys();
		
		// Holding Run/Walk gives the opposite of the toggled mode while it is held.
		if (Input.GetButton("Run/Walk"))
		{
			if (run_toggle == true)
			{
				speed = WALKSPEED;
			}
			else
			{
				speed = RUNSPEED;
			}
		}
		else
		{
			if (run_toggle == true)
			{
				speed = RUNSPEED;
			}
			else 
			{
				speed = WALKSPEED;
			}
		}
		
		// If when the player taps shift
		if(Input.GetButtonDown("Run/Walk"))
		{
			// And if the time between last tap and recent tap is less than the interval, and isn't the first input
			if(((Time.time-run_tapTime) < run_doubleTapInterval) && (run_tapTime != 0))
			{
				// Toggle run
				run_toggle = !run_toggle;
			}

			// Every tap is recorded, so a third quick tap pairs with the second.
			run_tapTime = Time.time;
				
		}
		if(Input.GetButtonDown("Chat"))
		{
			// home is the position captured in Start.
			transform.position = home;
		}
		
		int directionX = 0, directionZ = 0;
		
		// Input is mapped so that Atan2 plus the camera angle is camera-relative. With the camera
		// angle at 0, UP gives Atan2(0,-1) = pi, so the direction is (0,0,-1), away from the
		// camera.
		if(RIGHT){directionX -= 1;}
		if(LEFT){directionX += 1;}
		if(UP){directionZ -= 1;}
		if(DOWN){directionZ += 1;}
		
		if(directionX != 0 || directionZ != 0)
		{
			float tDir = Mathf.Atan2(directionX, directionZ) + gameCam.getAngle();
			// If the straight path lacks floor under all three rays, try 45 degrees either side.
			if(!platCheck(tDir))
			{tDir = diagCheck(tDir);}			
			
			// 99 is diagCheck's "no direction has floor" result; Atan2 plus an angle in [0, 2pi)
			// stays below 3pi. Movement uses the direction field that platCheck sets as a side
			// effect, not tDir.
			if(tDir != 99)
			{
				transform.Translate(direction * Time.deltaTime * speed);
				updateHeight();
			}
			gameCam.updateCamera(false);
		}
		else
		{direction = Vector3.zero;}
	}
	
	/// <summary>
	/// Casts three rays down from 1 unit above the position and 0.8 x radius out: forward and +/-45
	/// degrees. Returns true only if all three find an acceptable Platform hit. Only the forward
	/// ray sets direction.
	/// </summary>
	bool platCheck(float tangle)
	{
		RaycastHit[][] hits = new RaycastHit[3][];
		Vector3[] origins = new Vector3[3];
		bool[] hitPlatform = new bool[3];
		
		//tangle HAS to be in radians because that's what your sine and cosine expect!
		Vector3 pdir = new Vector3(Mathf.Sin(tangle), 0, Mathf.Cos(tangle)); //FORWARD
		Vector3 pdir1 = new Vector3(Mathf.Sin(tangle - 0.785398185f), 0, Mathf.Cos(tangle - 0.785398185f)); //LEFT CORNER
		Vector3 pdir2 = new Vector3(Mathf.Sin(tangle + 0.785398185f), 0, Mathf.Cos(tangle + 0.785398185f)); //RIGHT CORNER

		float raydist = controller.radius*0.8f; //distance from player to origin of cast
		float detectdist = 4; //floor detectdist for raycast
		
		//creates three rays, facing relative down, from three origins relative to the player (forward, and +/- 45 degrees)
		origins[0] = transform.position + (pdir * raydist) + (Vector3.up*PHEIGHT*0.5f);
		origins[1] = transform.position + (pdir2 * raydist) + (Vector3.up*PHEIGHT*0.5f);
		origins[2] = transform.position + (pdir1 * raydist) + (Vector3.up*PHEIGHT*0.5f);
		hits[0] = Physics.RaycastAll(origins[0], Vector3.down, detectdist);
		hits[1] = Physics.RaycastAll(origins[1], Vector3.down, detectdist);
		hits[2] = Physics.RaycastAll(origins[2], Vector3.down, detectdist);
		
		for(int i = 0; i < 3; i++) //if a ray has hit something, take it into account for the player's direction
		{
			if(hits[i].Length > 0)
			{
				for(int c = 0; c < hits[i].Length; c++)
				{
					
					if(hits[i][c].collider.tag == "Platform")
					{
						// Accepts hits with distance - 2 <= 0.3125, or <= 0.625 when the surface
						// normal is not straight up.
						if((hits[i][c].distance - PHEIGHT <= (STEPHEIGHT+(STEPHEIGHT/4))) || (((hits[i][c].normal.x != 0) || (hits[i][c].normal.z != 0)) && 
							hits[i][c].distance - PHEIGHT <= (((STEPHEIGHT+(STEPHEIGHT/4))*2))))
						//NOTE: hit's distance is relative to the ray's height and that height is a value relative to the player
						//it actually means the hit's distance from the ground, the platform's level
						{
							
							// A hit closer than 1.75 to the ray origin stops this ray without
							// marking it.
							if(hits[i][c].distance - PHEIGHT < (-STEPHEIGHT))
							{//if floor is too low at this hit, disregard the remaining hits of this ray
								break;
							}
							hitPlatform[i] = true; 
							//calculations for setting the player's forward direction against the angles of the ground its surfacing from
							if(i == 0) //only the forward one needs this. Comparisons are made with pdir to make it relative to player's forward direction
							{//these two things stop the character from walking up steep slopes
								//get direction facing from backwards surface and whatever this surface is...
								direction = Vector3.Cross(pdir, hits[i][c].normal);
								//...Then get Upwards surface facing back using new Downwards surface facing back
								direction = Vector3.Cross(hits[i][c].normal, direction);
								//...Then get the checked direction becomes the player's direction
								direction = direction.normalized;
								// Projecting pdir onto the surface gives a vector along the slope.
								// A y above 0.5 (steeper than 30 degrees) is flattened to
								// horizontal.
								if(direction.y > 0.5f)
								{direction = new Vector3(direction.x, 0, direction.z);}
							}
							// Only the first qualifying Platform hit per ray counts, in array
							// order, since RaycastAll does not sort its hits.
							break;
						}
					}
				}
			}
		}
		
		if(hitPlatform[0] && hitPlatform[1] && hitPlatform[2])
		{return true;}
		else return false;
	}

	/// <summary>
	/// Tries -45 degrees, then +45 degrees from the original (-45 + 90). Returns 99 if neither has
	/// floor.
	/// </summary>
	float diagCheck(float tangle)
	{
		tangle -= 0.785398185f; //subtracts 45 degrees (in radians)
		if(platCheck(tangle))
		{return tangle;}
		else
		{
			tangle += (1.57079637f);//adds 90 degrees
			if(platCheck(tangle))
			{return tangle;}
			else return 99;
		}
	}
	
	/// <summary>
	/// Feet are at position.y - 1. Snaps the feet to the highest Platform point within STEPHEIGHT
	/// of them. If none is found, tempHeight keeps its start value, so each call drops the player
	/// 0.25.
	/// </summary>
	Vector3 updateHeight()
	{
		RaycastHit[] hits;
		float tempHeight = transform.position.y -1 - STEPHEIGHT;
		
		Vector3 normalReturn = Vector3.zero;
		float tRadius = .3f;
		Vector3 origin = transform.position + Vector3.up * (controller.height * 0.5f) + Vector3.down * tRadius;
		float rayDist = (PHEIGHT+STEPHEIGHT) - tRadius;
		hits = Physics.SphereCastAll(origin, tRadius, Vector3.down, rayDist);
		
		for(int i = 0; i < (hits.Length); i++)
		{
			if(hits[i].collider.tag == "Platform")
			{	
				if((hits[i].point.y > tempHeight)&&(Mathf.Abs(hits[i].point.y-(transform.position.y-1)) <= STEPHEIGHT))
				{
					tempHeight = hits[i].point.y;
					normalReturn = hits[i].normal;
				}
			}
		}
		
		if(transform.position.y != tempHeight+1)
		{
			transform.position = new Vector3(transform.position.x, tempHeight+1, transform.position.z);
			Vector3 crossDir = Vector3.Cross(direction, normalReturn); //horizontal facing slope direction
			normalReturn = Vector3.Cross(normalReturn, crossDir);		//regular facing slope direction
			return normalReturn.normalized;
		}
		else
		{
			return Vector3.zero;
		}
	}
	
	void updateKeys()
	{
		// The first touch on the left half claims the analog stick and the first on the right half
		// claims the camera. analogOrigin holds the last drag delta over 16 pixels, not a
		// position.
		if(Input.touchCount > 0)
		{
			debugtext += " | GOT TOUCH | ";
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch t = Input.GetTouch(i); //updates the touch... (do all touch events hard-coded; do NOT use GetAxis!)
				if(analogTouch == -1)
				{
					if(t.position.x <= Screen.width/2)
					{ //sets the analogTouch to itself
						debugtext += " | NEW ANALOG | ";
						analogTouch = t.fingerId;
						analogOrigin = Vector2.zero;
					}
				}
				
				if(camTouch == -1)
				{
					if (t.position.x > Screen.width/2) //The touch occurred on the right half of the screen
					{ //sets the cameraTouch to itself
						debugtext += " | NEW CAM | ";
						camTouch = t.fingerId; 
						camOrigin = t.position;			
					}
				}
				
				if(t.fingerId == analogTouch) //if the touch is limited to the touch for the analog control
				{
					//(if the analog movement is sufficiently large enough)
					if(t.deltaPosition.magnitude > 16) //If there's actually any change within this touch
					analogOrigin = t.deltaPosition;
					if(t.phase == TouchPhase.Ended) //When this touch is finished
					{
						analogTouch = -1;
						debugtext += " | TERMINATED ANALOG | ";
					}
					debugtext += " | MODIFYING ANALOG | ";
					//control mapping: if analogOrigin passes between boundaries, it registers directional keys
					float D = Mathf.PI / 8;
					float dist = analogOrigin.magnitude;
					// Yields the drag angle in 0..2pi. With D = 22.5 degrees the sectors overlap,
					// so a 45-degree drag sets both RIGHT and UP.
					float angle = Mathf.Atan2(analogOrigin.normalized.y *-1,  analogOrigin.normalized.x *-1) + Mathf.PI;
					
					debugtext += (" | ADIST: " + analogOrigin.magnitude + " | AANGLE: " + angle + " | AX: " + analogOrigin.x + " | AY: " + analogOrigin.y);
					
					// Cleared each time so released directions do not stick.
					LEFT = RIGHT = UP = DOWN = false;
					if(dist > 0 && ((angle >= (Mathf.PI*2)-(D*3)) && (angle < (Mathf.PI*2)) || (angle >= 0) && (angle < D*3)))
					{RIGHT=true;}
					if(angle >= D && angle < D*7)
					{UP=true;}
					if(angle >= D*5 && angle < D*11)
					{LEFT=true;}
					if(angle >= D*9 && angle < D*15)
					{DOWN=true;}
				}
				if(camTouch == t.fingerId)
				{
					if(t.phase == TouchPhase.Ended) //When this touch is finished
					{
						camTouch = -1;
					}
				}
			}
		}
		else if(analogTouch != -1) //gets rid of a bug where analogTouch stays 0 until the next touch in the next game from its last!
		{analogTouch = -1;}
		
		// Keyboard buttons drive movement only while no finger holds the analog slot.
		if(analogTouch == -1)
		{
			LEFT = Input.GetButton("Left");
			RIGHT = Input.GetButton("Right");
			UP = Input.GetButton("Up");
			DOWN = Input.GetButton("Down");
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Ignores re-entering the current sector and placeholder sectors, which carry
		// SectorTrigger's default name.
		if(((SectorTrigger)other.GetComponent("SectorTrigger") != null) && (((SectorTrigger)other.GetComponent("SectorTrigger")).sectorName != curSector) &&
			(((SectorTrigger)other.GetComponent("SectorTrigger")).sectorName != "<Nameless Sector>"))
		{
			
			curSector = ((SectorTrigger)other.GetComponent("SectorTrigger")).sectorName;
			
			print(curSector); //DEBUGGING BY CONSOLE
		}
	}
	void OnGUI()
	{
		GUI.Label(new Rect(0,0,Screen.width, Screen.height), debugtext);
	}
}
