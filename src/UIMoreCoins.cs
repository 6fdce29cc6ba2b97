using UnityEngine;

/// <summary>
/// The more-coins window inside the store. UIStore shows and hides its object and tells it here.
/// </summary>
public class UIMoreCoins : MonoBehaviour
{
    // Set while the window is shown: the store ignores Escape then, so only its buttons close it.
    public static bool isFreeze = false;

    public void onShow()
    {
        isFreeze = true;
    }

    public void onHide()
    {
        isFreeze = false;
    }
}
