/// <summary>
/// Two ints, e.g. a gear's base and top speed or a car state's id and priority.
/// </summary>
[System.Serializable]
public class Pair
{
    public int first;
    public int second;

    public Pair(int first, int second)
    {
        this.first = first;
        this.second = second;
    }
}
