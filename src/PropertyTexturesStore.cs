using UnityEngine;

/// <summary>
/// A car's stat in the store, drawn as a row of bars.
/// </summary>
public class PropertyTexturesStore : MonoBehaviour
{
    public GameObject[] bars;

    // Shows the first n bars and hides the rest.
    public void setProperty(int n)
    {
        for (int i = 0; i < bars.Length; i++)
        {
            bars[i].SetActive(i < n);
        }
    }
}
