/*
 * Animates sprite-sheet materials, in the editor as well as in play, by shifting and scaling their
 * main texture each frame. Six parallel arrays hold one entry per material, and numberToAnimate is
 * their shared length; the inspector flags change it by one, and Update resizes every array before
 * stepping frames.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextureAnimator : MonoBehaviour {
	
	public Material[] textureList;
	public bool[] enable_animation;
	public float[] fps;
	public int[] frames;
	public int[] columns, rows;
	
	private int numberToAnimate = 0;
	private int lastNum = 0;
	
	public bool incrementListLength, decrementListLength = false;
	
	// Use this for initialization
	void Start () 
	{
		if(textureList != null)
		if(numberToAnimate < textureList.Length)
		{
			numberToAnimate = textureList.Length;
			lastNum = numberToAnimate;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(incrementListLength)
		{
			numberToAnimate ++;
			incrementListLength = false;
		}
		else if(decrementListLength)
		{
			numberToAnimate -=  1;
			decrementListLength = false;
		}

		
		
		// lastNum holds the length at the last resize, so arrays resize once per change.
		if(lastNum != numberToAnimate)
		{
			System.Array.Resize<Material> (ref textureList, numberToAnimate);
			System.Array.Resize<bool> (ref enable_animation, numberToAnimate);
			System.Array.Resize<float> (ref fps, numberToAnimate);
			System.Array.Resize<int> (ref frames, numberToAnimate);
			System.Array.Resize<int> (ref columns, numberToAnimate);
			System.Array.Resize<int> (ref rows, numberToAnimate);
			
			// A new last slot takes this object's shared material, is enabled, and shows one frame
			// of a 1x1 grid at 10 fps.
			if(numberToAnimate > lastNum)
			{
				if(this.gameObject.GetComponent(typeof(Renderer)) != null)
				textureList[lastNum] = GetComponent<Renderer>().sharedMaterial;
				enable_animation[lastNum] = true;
				
				fps[lastNum] = 10;
				frames[lastNum] = 1;
				columns[lastNum] = 1;
				rows[lastNum] = 1;
			} 
			
			lastNum = numberToAnimate;
		}
		
		for(int i = 0; i < numberToAnimate; i++)
		if(enable_animation[i])
		{
			// Example: at 10 fps, 4 frames, 2 columns and 2 rows, time 0.25 gives index 2, then
			// column 0, row 1 and frame size (0.5, 0.5).
			int index = (int)(Mathf.Floor(Time.time * fps[i]));
			index %= frames[i];
			
			Vector2 frameSize = new Vector2(1.0f/columns[i], 1.0f/rows[i]);
			
			int column = index % columns[i];
			int row = (int)(Mathf.Floor((float)index / columns[i]));
			// Rows count down from the top, so the example gets a vertical offset of 1 - 0.5 - 0.5
			// = 0.
			Vector2 frameOffset = new Vector2(column * frameSize.x, Mathf.Repeat(1.0f-frameSize.y-(row*frameSize.y),1));
			
			textureList[i].SetTextureOffset("_MainTex", frameOffset);
			textureList[i].SetTextureScale("_MainTex", frameSize);
		}	
	}
}
