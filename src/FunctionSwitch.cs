/// <summary>
/// Build switches and the device/channel values. The SDK is the channel's own billing SDK; the
/// string values are filled by GlobalData from the Android activity (the defaults stand until
/// then).
/// </summary>
public class FunctionSwitch
{
    /// <summary>Billing SDK kinds, numbered as SdkManager.EN_SdkType (0 free, 4 the channel's SDK).</summary>
    public enum SDKType
    {
        None = 0,
        SdkPay = 4,
    }

    public static SDKType SDK = SDKType.SdkPay;

    /// <summary>The debug switch: on in a development build only.</summary>
    public static bool m_isDebug
    {
        get { return UnityEngine.Debug.isDebugBuild; }
    }

    public static bool m_isGuide = true;

    /// <summary>Operating system number sent in every request head: 1 is Android.</summary>
    public const int PLATFORM = 1;

    /// <summary>Name of the object that carries the audio manager.</summary>
    public const string AUDIOMGR = "AudioMgr";

    public static string UID = string.Empty;
    public static string CHANNEL = "0";
    public static string CHANNEL_NAME = string.Empty;
    public static string MAC_ADDRESS = string.Empty;
    public static string BUGLYID = string.Empty;
    public static string DATAEYEID = string.Empty;
    public static string TALKINGGAMEID = string.Empty;
    public static string VERSION = "1.0.0";
}
