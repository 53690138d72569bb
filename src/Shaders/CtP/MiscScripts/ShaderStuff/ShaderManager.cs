using UnityEngine;

[ExecuteInEditMode]
public class ShaderManager : MonoBehaviour {

	public bool shaderInEditor = true;
	
	// Use this for initialization
	void Start () 
	{
		shaderInEditor = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		ToggleShaders();
	}
	
	void ToggleShaders()
	{
		int x;
		if(!shaderInEditor)
		{x = 0;} else {x = 1;}
		// Every frame pushes the flag to all shaders as 0 or 1.
		Shader.SetGlobalInt("_ApplyShader", x);
	}
}
