/// <summary>
/// Request kinds passed as HttpUtility.HttpRequest's first argument, which is the timeout in
/// seconds.
/// </summary>
public static class RequestPageType
{
    /// <summary>Requests on the player's own data (activities, rewards, rank).</summary>
    public const int NetUserInfo = 3;
}
