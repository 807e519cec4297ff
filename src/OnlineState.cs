/// <summary>
/// State of an online-time reward slot (SaveManager.OnlineStates): 0 not reached yet, then the
/// slot being timed, then ready to be taken.
/// </summary>
public static class OnlineState
{
    public const int OS_UNSTART = 1;
    public const int OS_COUNTING = 2;
}
