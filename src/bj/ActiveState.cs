namespace bj
{
    /// <summary>
    /// State of an activity in PvpRankActiveInfo.state and CollectActiveInfo.state. 1 is open, as
    /// TitleMain and PVP_UI read it; 0, the value of an empty state, shows no activity.
    /// </summary>
    public enum ActiveState
    {
        ACT_POP_ZERO = 0,
        ACT_OPEN = 1,
        ACT_TO_OPEN = 2,
        ACT_CLOSED = 3,
    }
}
