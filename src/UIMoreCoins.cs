using UnityEngine;

/// <summary>
/// The more-coins window inside the store. UIStore shows and hides its object and tells it here.
/// </summary>
public class UIMoreCoins : MonoBehaviour
{
    // Set while the window must not be left with Escape; nothing in it is pending after it shows or hides.
    public static bool isFreeze = false;

    public void onShow()
    {
        isFreeze = false;
    }

    public void onHide()
    {
        isFreeze = false;
    }
}
