/*
 * Scrolls the renderer's main texture offset each frame at the set speed per second, subtracting 1
 * from an axis once it passes 1.0.
 */
using UnityEngine;

public class TextureAnimation : MonoBehaviour
{
    public float offsetSpeed_X;
    public float offsetSpeed_Y;


    private void Update()
    {
        // Renderer.material gives this renderer its own material instance, so other objects
        // sharing the material are not scrolled.
        float yoffset = this.GetComponent<Renderer>().material.mainTextureOffset.y;
        float xoffset = this.GetComponent<Renderer>().material.mainTextureOffset.x;
        yoffset += Time.deltaTime * this.offsetSpeed_Y;
        xoffset += Time.deltaTime * this.offsetSpeed_X;
        if (yoffset > 1.0f)
        {
            --yoffset;
        }
        if (xoffset > 1.0f)
        {
            --xoffset;
        }
        this.GetComponent<Renderer>().material.mainTextureOffset = new Vector2(xoffset, yoffset);
    }
}
