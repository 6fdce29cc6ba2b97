// Stand-in for NGUI's UIScrollView: ResetPosition scrolls the content back to its start.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public void ResetPosition()
    {
        transform.localPosition = Vector3.zero;
    }
}
