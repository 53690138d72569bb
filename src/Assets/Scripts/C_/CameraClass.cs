using UnityEngine;

/// <summary>
/// Orbits the target on a circle of radius distance, with angle in radians about the Y axis. The
/// orthographic size sets both the zoom and how high the camera sits.
/// </summary>
public class CameraClass : MonoBehaviour
{
	const float deg = 0.017453292f; //a single degree in radians
	const float distance = 5f;
	const float zoomMax = 10f;
	const float zoomMin = 4f;
	const float DEFAULT_ANGLE = 45f; //in degrees!
	const float DEFAULT_ZOOM = 8f;
	const float twoPi = 6.28318548f; //two Pi, absolute max value for angle
	const float deg45 = 0.785398185f;
	public PlayerControl target;
	
	private float zoomTarget = DEFAULT_ZOOM;
	private float zoomVel;
	private float angle;
	private float targetangle;
	private float currentVel= 0; //used by SmoothDampAngle()
	private float yoffset = 1.8f;
	private float targetHeight;
	private float curHeight;
	private float verticalVel = 0;
	private Vector3 point;
	
	private bool allowSmoothRot;
	
	// Use this for initialization
	void Start () 
	{
		angle = deg45; //sets up the angle so that it does a little bit of smooth rotation when you enter the game
		targetangle = angle;
		point = target.transform.position;
		curHeight = point.y;
		targetHeight = curHeight;
		transform.LookAt(new Vector3(point.x, point.y-0.5f, point.z));
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetButtonDown("Camera Reset"))
		{
			// If angle is already exactly 45 degrees, the target angle is left alone and only the
			// zoom resets.
			if((angle <= Mathf.PI)&&(angle != deg45))
			{
				targetangle = deg45;
			}
			else if((angle > Mathf.PI)&&(angle != deg45))
			{
				// 9 x 45 = 405 degrees, one full turn past 45. updateCamera wraps it back into
				// 0..2pi once it settles.
				targetangle = (deg45*9); //this guarantees the camera will take the 'shortest' path back around
			}
			zoomTarget = DEFAULT_ZOOM;
		}
		
		if(Input.GetButtonDown("Camera Left"))
		{
			targetangle += deg45;
			allowSmoothRot = false;
		}
		if(Input.GetButtonDown("Camera Right"))
		{
			targetangle -= deg45;
			allowSmoothRot = false;
		}
		// Holding the button: the tap has already added 45 degrees. Once angle gets within 5
		// degrees of the target, the target moves another 45 ahead and angle switches to stepping
		// one degree per frame.
		if(Input.GetButton("Camera Left"))
		{
			if(allowSmoothRot)
			{angle += deg;}
			if(angle >= (targetangle - deg*5))
			{
				targetangle += deg45;
				allowSmoothRot = true;
			}
		}
		else if(Input.GetButton("Camera Right"))
		{
			if(allowSmoothRot)
			{angle -= deg;}
			if(angle <= (targetangle + deg*5))
			{
				targetangle -= deg45;
				allowSmoothRot = true;
			}
		}
		
		// A new 2-unit step is taken only after the size has nearly reached the last target, so
		// holding zooms in steps. Starting from 8, the target runs 8 -> 6 -> 4 inward and 8 -> 10
		// outward.
		if(Input.GetButton("Camera Zoom In") && zoomTarget > (zoomMin))
		{
			if(GetComponent<Camera>().orthographicSize < zoomTarget + .25f)
			{zoomTarget -= 2f;}
		}
		else if(Input.GetButton("Camera Zoom Out"))
		{
			if(zoomTarget < zoomMax)
			{
				if(GetComponent<Camera>().orthographicSize > zoomTarget - .25f)
				{zoomTarget += 2f;}
			}
		}
		
		if(GetComponent<Camera>().orthographicSize != zoomTarget)
		{
			GetComponent<Camera>().orthographicSize = Mathf.SmoothDamp(GetComponent<Camera>().orthographicSize, zoomTarget, ref zoomVel, 0.1f, 8, Time.deltaTime);
			// Snapping within 0.001 makes the != check fail, so SmoothDamp stops running.
			if((GetComponent<Camera>().orthographicSize < zoomTarget+.001f)&&(GetComponent<Camera>().orthographicSize > zoomTarget-.001f))
			{
				GetComponent<Camera>().orthographicSize = zoomTarget; //for maximum smooth zoomin'
			}
		}
		
		updateCamera(true);
	}
	
	/// <summary>
	/// applyRotation is false when PlayerControl calls this. That repositions the camera on the
	/// moved target without a second damping step in the same frame.
	/// </summary>
	public void updateCamera(bool applyRotation)
	{
		// While stepping by hand with a rotate button held, damping is skipped because angle is
		// driven directly.
		if(!allowSmoothRot || !(Input.GetButton("Camera Left") || Input.GetButton("Camera Right")))
		{
			if(angle != targetangle)
			{
				if(applyRotation)
				{angle = Mathf.SmoothDampAngle(angle, targetangle, ref currentVel, .2f, 8, Time.deltaTime);}
			}
			// Wrapping happens only after snapping, so the damp never crosses the seam. For
			// example, 9pi/4 becomes pi/4.
			if((angle < targetangle+.001f)&&(angle > targetangle-.001f))
			{
				angle = targetangle;
				angle = Mathf.Repeat(angle, twoPi); //sets angle to itself mod 2pi
									//the following three lines are necessary only to prevent angles from growing unmanageably large
									//after hours of the game's life being left alone
									//(floating point shenanigans)
				targetangle = angle;
				allowSmoothRot = false;
			}
			
		}
		
		point = target.transform.position;
		
		// At angle 0 the camera sits 5 units along +Z from the target.
		float x = Mathf.Sin(angle)*distance;
		float z = Mathf.Cos(angle)*distance;
		
		targetHeight = point.y;
		curHeight = Mathf.SmoothDamp(curHeight, targetHeight, ref verticalVel, 0.5f, 16, Time.deltaTime);
		
		// Height above the target scales with zoom. For example, size 8 / 1.8 is about 4.44 units.
		transform.position = new Vector3(point.x + x, curHeight + (GetComponent<Camera>().orthographicSize/yoffset), point.z + z);
		transform.LookAt(new Vector3(point.x, curHeight-.5f, point.z));
	}
	
	/// <summary>
	/// Camera angle plus steps x 45 degrees, wrapped to [0, 2pi).
	/// </summary>
	public float getDirection(int steps)
	{return Mathf.Repeat(angle + (deg45*steps), twoPi);}
	public float getAngle()
	{return angle;}
}
