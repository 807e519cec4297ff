using System;
using bj;

/// <summary>
/// The game's common server requests, sent as protobuf commands through HttpUtility.
/// </summary>
public class NetUtil
{
    private const uint CMD_GET_SERVER_TIME = 1015;
    private const uint CMD_GET_ACTIVE_INFO = 1019;
    private const uint CMD_ACTIVE_CONTROL = 1021;

    private static NetUtil m_instance;

    public static NetUtil Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new NetUtil();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Asks for the server time; the reply is a GetServerTimeRes.
    /// </summary>
    public void GetNetTime(Action<uint, byte[]> action, int outtime, bool isNeedLoad = false)
    {
        GetServerTimeReq req = new GetServerTimeReq();
        HttpUtility.Instance.HttpRequest(outtime, false, isNeedLoad, CMD_GET_SERVER_TIME, req, action);
    }

    /// <summary>
    /// Asks for the state of an activity; the reply is a CSGetActiveInfoRes.
    /// </summary>
    public void GetActivityState(Action<uint, byte[]> action, EnmActiveType type, int outtime, bool isNeedLoad)
    {
        CSGetActiveInfoReq req = new CSGetActiveInfoReq();
        req.active_type = (int)type;
        HttpUtility.Instance.HttpRequest(outtime, false, isNeedLoad, CMD_GET_ACTIVE_INFO, req, action);
    }

    /// <summary>
    /// Asks whether the spring activity runs; the reply is a CSActiveControlRes.
    /// </summary>
    public void GetActivityTimeState(Action<uint, byte[]> action, int outtime, bool isNeedLoad)
    {
        CSActiveControlReq req = new CSActiveControlReq();
        HttpUtility.Instance.HttpRequest(outtime, false, isNeedLoad, CMD_ACTIVE_CONTROL, req, action);
    }
}
