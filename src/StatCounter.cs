/// <summary>
/// Mutable tally pairing a fuel id with its count.
/// </summary>
public class StatCounter
{
    public int id;
    public int count;

    public StatCounter()
    {
        
    }
    public StatCounter(int id, int count)
    {
        this.id = id;
        this.count = count;
    }
}
