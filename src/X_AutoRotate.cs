/*
 * Spins the object about one local axis. While gest reports a drag, it turns by the negated
 * horizontal drag delta and records the direction in refe; otherwise, with Auto on, it keeps
 * spinning that way at angularSpeed degrees per second.
 */
using UnityEngine;

public class X_AutoRotate : MonoBehaviour
{
    public enum Axis { X, Y, Z }
    public bool Auto = true;
    public float angularSpeed = 100.0f;   //自动旋转速度
    public Axis axis = Axis.Y;   //绕哪个轴旋转

    private Transform trans;   //自身的transform
    private float HandlingAngle = 0;
    private float HandlingOverTime = 0;

    public GestureRecognition gest;

    /// <summary>
    /// +1 or -1; a drag toward positive x sets -1, matching the negative angle that drag produced.
    /// </summary>
    public int refe = 1;
    void Awake()
    {
        trans = transform;
    }
    void Update()
    {
        float Angle = 0.0f;

        if (gest.isMove)
        {
            Angle = -gest.deltaMove.x;
            if (gest.deltaMove.x > 0)
            { refe = -1; }
            else if (gest.deltaMove.x < 0)
            { refe = 1; }

            HandlingAngle = Angle;
            HandlingOverTime = Time.time;
        }
        else if (Auto)
        {
            if (Mathf.Abs(HandlingAngle) > angularSpeed)
            {
                // After a drag larger than angularSpeed, the blend factor stays 0 for 1.5 s,
                // keeping the last drag angle. It then jumps to 0.45 and grows by 0.3 per second
                // until Lerp clamps it at 1, near 3.3 s.
                Angle = Mathf.Lerp(HandlingAngle, refe * angularSpeed, (Time.time - HandlingOverTime) < 1.5f ? 0 : (Time.time - HandlingOverTime) * 0.3f) * Time.deltaTime;
            }
            else
            {
                Angle = refe * angularSpeed * Time.deltaTime;
            }
        }
        else
        {
            Angle = 0.0f;
        }

        switch (axis)
        {
            case Axis.X:
                trans.Rotate(Angle, 0, 0, Space.Self);
                break;
            case Axis.Y:
                trans.Rotate(0, Angle, 0, Space.Self);
                break;
            case Axis.Z:
                trans.Rotate(0, 0, Angle, Space.Self);
                break;
        }
    }
}
