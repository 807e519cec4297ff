// Weekly activity type sent to the server as active_type (1 is the collection activity, bj.EnmActiveType).
public enum EN_WEEK_ACTIVE_TYPE
{
    PVP = 2,
}
