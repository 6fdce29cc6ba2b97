// Stand-in for NGUI's UIButton: only whether the button takes clicks (a disabled one takes none).
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
}
