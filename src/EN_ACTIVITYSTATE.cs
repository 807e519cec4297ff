// State of an activity item, cast from its saved int.
public enum EN_ACTIVITYSTATE
{
    UnBegin = 0,
    Begin = 1,
    CanGet = 2,
    GetOver = 3,
}
