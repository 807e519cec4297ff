/// <summary>
/// A material an upgrade asks for: item id and count.
/// </summary>
public struct ST_MATERS
{
    public int m_id;
    public int m_count;
}
