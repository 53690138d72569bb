/*
 * Publishes this object's position as the global shader vector _Player, with its height smoothed
 * so vertical jumps ease in over time.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShaderHeightControl : MonoBehaviour {

	private float targetHeight;
	private float curHeight;
	private float verticalVel = 0;
	
	// Use this for initialization
	void Start () 
	{
		curHeight = this.transform.position.y;
	}
	
	// Update is called once per frame
	void Update () 
	{
		targetHeight = this.transform.position.y;
		curHeight = Mathf.SmoothDamp(curHeight, targetHeight, ref verticalVel, 0.3f, 12, Time.deltaTime);
		
		// The published height sits one unit below the smoothed height.
		Shader.SetGlobalVector("_Player", new Vector3(this.transform.position.x, curHeight -1, this.transform.position.z));
	}
}
