/// <summary>
/// The award of a ranking place and whether it was taken.
/// </summary>
public struct ST_RANKAWARD
{
    public int m_rank;
    public int m_rewardID;
    public int m_state;
}
