/*
 * Packs textures into textureAtla at start with 1 pixel of padding and keeps the returned UV
 * rectangles. It then shows the atlas on this object's GUITexture and writes it as SavedScreen.png
 * under Application.dataPath.
 */
using UnityEngine;
using System.IO;

public class Tool_PackAtlaTextures : MonoBehaviour {

    public Texture2D[] textures;

    public Texture2D textureAtla;

    public Rect[] UVRects;

    byte[] bytes;

    // Use this for initialization
    void Start () {
        UVRects = textureAtla.PackTextures(textures,1);

        this.GetComponent<GUITexture>().texture = textureAtla;

        bytes =  textureAtla.EncodeToPNG();
        File.WriteAllBytes(Application.dataPath + "/"+"SavedScreen.png", bytes);

        print(Application.dataPath); 
	}

	// Update is called once per frame
	void Update () {
	
	}
}
