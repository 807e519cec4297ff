/// <summary>
/// Commands, service kinds and states of the payment protocol (pvp.RMBPaySuccessReq and its
/// reply).
/// </summary>
public class MSDKManager
{
    public enum TYPE_CMD
    {
        RMB_PAY_INFO_SUCCESS_UPLOAD = 100012,
    }

    /// <summary>
    /// Passed as HttpUtility.HttpRequest's first argument, which is the timeout in seconds.
    /// </summary>
    public static class TYPE_DOMAIN
    {
        public const int PAY_RECORD_COUNT = 3;
    }

    public enum TYPEStatus_CMD
    {
        PACKGE_SUCCESS = 0,
    }
}
