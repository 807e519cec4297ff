/// <summary>
/// Service kinds passed as HttpUtility.HttpRequest's first argument, which is the timeout in
/// seconds.
/// </summary>
public static class EN_HttpServiceType
{
    public const int DEFAULT = 3;
}
