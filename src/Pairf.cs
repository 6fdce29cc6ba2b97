/// <summary>
/// Two floats, e.g. a distance range.
/// </summary>
[System.Serializable]
public class Pairf
{
    public float first;
    public float second;

    public Pairf(float first, float second)
    {
        this.first = first;
        this.second = second;
    }
}
