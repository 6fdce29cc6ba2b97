/*
 * Draws a speedometer needle in OnGUI, rotated about a pivot by an angle derived from
 * UIPlaying.showSpeedf. Draw position, pivot and texture size are scaled once in Start by
 * GlobalDefine.screenScale, so texture must be assigned by then.
 */
using UnityEngine;

public class SpeedPointerRotate : MonoBehaviour
{
    public Vector2 drawPos = new Vector2(48f, 212f);
    public Vector2 rotatePos = new Vector2(52.5f, 240f);
    public Vector2 fixedDrawPos;
    private Vector2 fixedRotatePos;
    private Vector2 fixedTextureSize;
    public float rotAngle = 0f;
    public Texture texture;
    private const float maxAngle = 68.6f;
    private const float maxSpeed = 300f;
    private const float minAngle = -160f;

    /// <summary>
    /// Maps speed 0 to 300 linearly onto -160 to 68.6 degrees, a 228.6 degree sweep; a speed of 150
    /// gives -45.7. Speeds above 300 are not clamped.
    /// </summary>
    private float getAngle()
    {
        return minAngle
            + (UIPlaying.showSpeedf / maxSpeed) * (Mathf.Abs(minAngle) + maxAngle);
    }

    private void OnGUI()
    {
        // The needle is not drawn in Pause or Over.
        if (GameState.state != GameState.State.Pause && GameState.state != GameState.State.Over)
        {
            GUIUtility.RotateAroundPivot(this.rotAngle = this.getAngle(), this.fixedRotatePos);
            GUI.DrawTexture(new Rect(this.fixedDrawPos.x, this.fixedDrawPos.y, this.fixedTextureSize.x, this.fixedTextureSize.y), this.texture);
        }
    }

    private void Start()
    {
        this.fixedDrawPos = new Vector2(this.drawPos.x * GlobalDefine.screenScale.x, this.drawPos.y * GlobalDefine.screenScale.y);
        this.fixedRotatePos = new Vector2(this.rotatePos.x * GlobalDefine.screenScale.x, this.rotatePos.y * GlobalDefine.screenScale.y);
        this.fixedTextureSize = new Vector2(this.texture.width * GlobalDefine.screenScale.x, this.texture.height * GlobalDefine.screenScale.y);
    }

    private void Update()
    {
    }
}
