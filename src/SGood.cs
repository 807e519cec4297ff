/// <summary>
/// How many times a good (by kind id) has been bought.
/// </summary>
public class SGood
{
    public int m_id;
    public int m_count;
}
