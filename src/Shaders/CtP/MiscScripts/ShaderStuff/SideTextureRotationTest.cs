using UnityEngine;

public class SideTextureRotationTest : MonoBehaviour {
	// Use this for initialization
	void Start () 
	{
		GetComponent<Renderer>().material.mainTexture.wrapMode = TextureWrapMode.Repeat;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// A half turn about Y shifts the texture one full width. For example, 90 degrees gives an
		// offset of -0.5; Repeat wrapping keeps it tiled.
		Vector2 offset = new Vector2(-(this.transform.eulerAngles.y/180), 0);
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
	}
}
