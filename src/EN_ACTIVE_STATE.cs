// State of a server activity (PvpRankActiveInfo.state), as bj.ActiveState numbers it: 1 is open.
public enum EN_ACTIVE_STATE
{
    START = 1,
}
