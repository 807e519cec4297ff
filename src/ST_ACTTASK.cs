/// <summary>
/// One task row of an activity (active_mission table).
/// </summary>
public struct ST_ACTTASK
{
    public int m_chapter;
    public int m_chapterCount;
    public string m_Name;
    public string m_Desciption;
    /// <summary>1: the count is read as it stands; 2: the count adds up.</summary>
    public int m_readType;
    /// <summary>Condition type (EN_CDTYPE numbers).</summary>
    public int m_cdtType;
    public int m_cdtCount;
    public int m_cdtCondition;
}
