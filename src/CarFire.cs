/*
 * Cycles the renderer's main texture through textures every changeTime seconds, wrapping to index
 * 0 after the last; an empty array leaves it unchanged.
 */
using UnityEngine;

public class CarFire : MonoBehaviour {

	public Texture[] textures;
	
	public int textureIndex;
	
	public float changeTime		= 	0.05f;
	private float timeRunFlag;
	// Use this for initialization
	void Start () 
	{
		timeRunFlag		=	changeTime;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(timeRunFlag < 0)
		{
			changeTexture();
			timeRunFlag		=	changeTime;
		}
		else
		{
			timeRunFlag		-= Time.deltaTime;
		}
	}
	
	private void changeTexture()
	{
		if(textureIndex + 1 <= textures.Length)
		{
			textureIndex 	= (textureIndex + 1) % textures.Length;
			GetComponent<Renderer>().material.mainTexture = textures[textureIndex];
		}
	}
}
