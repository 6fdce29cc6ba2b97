// Stand-in for NGUI's UIGrid: lays its active children out in one column, cellHeight apart.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellHeight = 200f;

    public void Reposition()
    {
        int row = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf) continue;
            t.localPosition = new Vector3(0f, 0f - cellHeight * row, t.localPosition.z);
            row++;
        }
    }
}
