/*
 * Sends encrypted POST requests through BestHTTP and hands each reply to a callback carried on the
 * request. Protobuf commands are wrapped by CmdHandle into a CSPkg envelope and answered by
 * HttpResponse as a command id plus body bytes; form-style key=value strings are answered by
 * JsonHttpResponse as a parsed JSONNode or by ObjHttpResponse as a string. Each reply loses its
 * last byte, is decrypted by the shared Encryption object and, when the request's IsZlib is set,
 * zlib-decompressed. Requests flagged isNeedLoad raise a counter that shows a loading board and
 * are tracked so their response lowers it once. The command path stores its arguments in
 * m_lastRequest so ReHttpRequest can send it again.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text;
using bj;
using BestHTTP;
using Ionic.Zlib;
using Org.BouncyCastle.Utilities.Encoders;
using ProtoBuf;
using SimpleJSON;
using UnityEngine;
using Network;

/// <summary>
/// Arguments of the most recent command-style request, overwritten by each private HttpRequest call
/// and read by ReHttpRequest and by HttpResponse when it reports a failure.
/// </summary>
internal class LastRequest
{
    public string LastAddress = string.Empty;
    public string LastURL = string.Empty;
    public uint LastCMD;
    public IExtensible LastContent;
    public Action<uint, byte[]> LastAction;
    public bool IsZlib;
    /// <summary>
    /// Seconds, applied to both the connect timeout and the overall timeout.
    /// </summary>
    public int outtime;
    public bool IsNeedLoad;
}
public class HttpUtility
{
    private static HttpUtility m_instance;
    /// <summary>
    /// Assigned only by GetTimeHttp.
    /// </summary>
    private HTTPRequest m_request;

    /// <summary>
    /// One Encryption object encrypts every outgoing body and decrypts every reply.
    /// </summary>
    private Encryption encry = new Encryption();
    private LastRequest m_lastRequest = new LastRequest();
    /// <summary>
    /// Requests that incremented the loading counter; removing a request from this set is what
    /// allows its counter decrement, so each one lowers the count at most once.
    /// </summary>
    private HashSet<HTTPRequest> m_loadingRequests = new HashSet<HTTPRequest>();

    /// <summary>
    /// Loading board created when the counter leaves zero and destroyed when it returns to zero.
    /// </summary>
    private GameObject m_loadingGo;
    /// <summary>
    /// 请求数量
    /// </summary>
    private int m_loadNUm;
    public HttpUtility()
    {
    }

    /// <summary>
    /// Created lazily without locking; the constructor is public, so other instances can exist with
    /// their own separate state.
    /// </summary>
    public static HttpUtility Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new HttpUtility();
            }
            return m_instance;
        }
    }
    
    /// <summary>
    /// 获取时间服务器的请求
    /// </summary>
    public HTTPRequest GetTimeHttp()
    {
        // The request is stored in m_request and returned unsent, with no method, callback or body
        // set.
        m_request = new HTTPRequest(new Uri(ServerAdress.TimeServerAddress));
        return m_request;
    }

    /// <summary>
    /// 将字符串转换成时间格式
    /// </summary>
    public static DateTime StrToDateTime(string timeStr)
    {
        // Unix epoch converted to local time; the parsed offset is added to it.
        DateTime converTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by 10^7, turning them into 100-ns ticks:
        // "60" becomes 600000000 ticks, 60 seconds after the local epoch; non-digit text makes
        // long.Parse throw.
        long ticks = long.Parse(timeStr + "0000000");
        TimeSpan toNow = new TimeSpan(ticks);
        return converTime.Add(toNow);
    }



    /// <summary>
    /// 拼接字符串产生完整的请求地址  
    /// </summary>
    /// <param name="sever">服务器的基础URL（注意服务器最后不要包含“/”）</param>
    /// <param name="urlKey">相对地址</param>
    /// <returns></returns>
    private Uri GetFullUrl(string sever, string urlKey)
    {
        var url = string.Format("{0}{1}", sever, urlKey);
        return new Uri(url);
    }

    /// <summary>
    /// 获取http请求
    /// </summary>
    /// <param name="server">服务器前缀</param>
    /// <param name="urlKey">相对地址</param>
    /// <returns></returns>
    public HTTPRequest GetHttp(string server, string urlKey)
    {
        Uri uri = GetFullUrl(server, urlKey);
        // Only builds the request; the caller sets method, callback and body and sends it.
        HTTPRequest request = new HTTPRequest(uri);
        return request;
    }
    /// <summary>
    /// 重发上次请求
    /// </summary>
    public void ReHttpRequest()
    {
        // Nothing is resent until a command request has been recorded.
        if (string.IsNullOrEmpty(m_lastRequest.LastURL))
        {
            return;
        }

        if (m_lastRequest.IsNeedLoad)
        {
            ShowLoading();
        }
        HTTPRequest request = new HTTPRequest(GetFullUrl(m_lastRequest.LastAddress, m_lastRequest.LastURL));
        if (m_lastRequest.IsNeedLoad)
        {
            m_loadingRequests.Add(request);
        }
        request.MethodType = HTTPMethods.Post;
        request.Callback = HttpResponse;
        request.PAction = m_lastRequest.LastAction;
        request.IsZlib = m_lastRequest.IsZlib;
        request.ConnectTimeout = TimeSpan.FromSeconds(m_lastRequest.outtime);
        request.Timeout = TimeSpan.FromSeconds(m_lastRequest.outtime);
        // The envelope is rebuilt, so the resend carries a fresh timestamp and the current uid
        // rather than the bytes sent before.
        byte[] data = CmdHandle(m_lastRequest.LastCMD, m_lastRequest.LastContent);
        request.RawData = encry.Encrypt(data);
        request.Send();
    }
    /// <summary>
    /// 通用http请求  
    /// </summary>
    /// <param name="address">请求服务器的前缀</param>
    /// <param name="methorUrl">相对请求服务器的url</param>
    /// <param name="outtime">请求超时时间</param>
    /// <param name="isZlib">是否需要压缩</param>
    /// <param name="isNeedLoad">是否需要菊花</param>
    /// <param name="cmd">消息码</param>
    /// <param name="pbBuf">请求内容</param>
    /// <param name="action">回调</param>
    private void HttpRequest(string address, string methorUrl, int outtime, bool isZlib, bool isNeedLoad, uint cmd, IExtensible pbBuf, Action< uint, byte[]> action)
    {
        // A non-positive timeout is rejected before m_lastRequest is touched, so the rejected call
        // cannot be resent.
        if (outtime <= 0)
        {
            NetWorkUtil.Log("outtime should > 0");
            return;
        }
        // Recorded before sending so ReHttpRequest can repeat this exact call.
        m_lastRequest.LastAddress = address;
        m_lastRequest.LastURL = methorUrl;
        m_lastRequest.LastCMD = cmd;
        m_lastRequest.LastContent = pbBuf;
        m_lastRequest.LastAction = action;
        m_lastRequest.IsZlib = isZlib;
        m_lastRequest.outtime = outtime;
        m_lastRequest.IsNeedLoad = isNeedLoad;
        //是否需要菊花
        if (isNeedLoad)
        {
            ShowLoading();
        }
        HTTPRequest request = new HTTPRequest(GetFullUrl(address,methorUrl));
        // Registering the request pairs the ShowLoading above with exactly one decrement when its
        // response arrives.
        if (isNeedLoad)
        {
            m_loadingRequests.Add(request);
        }
        request.MethodType = HTTPMethods.Post;
        request.Callback = HttpResponse;
        // The callback travels on the request itself so the shared HttpResponse knows whom to
        // answer.
        request.PAction = action;
        request.IsZlib = isZlib;
        request.Timeout = TimeSpan.FromSeconds(outtime);
        request.ConnectTimeout = TimeSpan.FromSeconds(outtime);
        byte[] data = CmdHandle(cmd, pbBuf);
        request.RawData = encry.Encrypt(data);
        request.Send();
    }

    /// <summary>
    /// 通用http请求
    /// </summary>
    /// <param name="outtime">请求超时时间</param>
    /// <param name="isZlib">是否需要压缩</param>
    /// <param name="isNeedLoad">是否需要菊花</param>
    /// <param name="cmd">消息码</param>
    /// <param name="pbBuf">请求内容</param>
    /// <param name="action">回调</param>
    public void HttpRequest(int outtime, bool isZlib, bool isNeedLoad, uint cmd, IExtensible pbBuf, Action< uint, byte[]> action)
    {
        // The public overload always targets ServerAdress.PVPAddress with the path "fps".
        HttpRequest(ServerAdress.PVPAddress, "fps", outtime, isZlib, isNeedLoad, cmd, pbBuf, action);
    }

    /// <summary>
    /// 界定所有数据包
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="pbBuf"></param>
    /// <returns></returns>
    private byte[] CmdHandle(uint cmd, IExtensible pbBuf)
    {
        // The header is filled from FunctionSwitch and SaveManager; the body is the protobuf bytes
        // as Base64 text, and the whole package is then serialized again.
        CSPkg csPkg = new CSPkg();
        CSPkgHead csPkgHead = new CSPkgHead();
        //压入公共协议头
        csPkgHead.CmdID = cmd;
        csPkgHead.os = FunctionSwitch.PLATFORM;
        csPkgHead.gameversion = FunctionSwitch.VERSION;
        // Int32.Parse throws if CHANNEL is not numeric text.
        csPkgHead.chan_merchant = System.Int32.Parse(FunctionSwitch.CHANNEL);
        // The cast keeps only the low 32 bits of DateTime.Now.Ticks.
        csPkgHead.timestamp = (uint)(DateTime.Now.Ticks); //时间戳
        csPkgHead.device_id = FunctionSwitch.UID;   //设备唯一标识
        csPkgHead.uid = (uint)SaveManager.Instance.GetUID();
        csPkg.Head = csPkgHead;
        //对象序列化 + 关键数据添加。
        byte[] bodyBytes = PackCodec.Serialize(pbBuf); //将请求的数据encode
        // Body is a string field, so the serialized request bytes are stored as Base64.
        string strbodyBytes = Base64.ToBase64String(bodyBytes);
        csPkg.Body = strbodyBytes; //写入包中的Body

        byte[] data = PackCodec.Serialize(csPkg); //将整个包encode
     
        return data;
    }

    /// <summary>
    /// 所有http请求的回调
    /// </summary>
    /// <param name="originalRequest"></param>
    /// <param name="response"></param>

    private void HttpResponse(HTTPRequest originalRequest, HTTPResponse response)
    {
        try
        {
            // On an unsuccessful response the callback gets the command id stored in m_lastRequest
            // and null data.
            if (!response.IsSuccess)
            {
                originalRequest.PAction(m_lastRequest.LastCMD, null);
                RemoveLoading(originalRequest);
                return;
            }
            byte[] decryData;

            // Both branches drop the final byte before decrypting: a 101-byte reply becomes 100
            // bytes; only the zlib branch decompresses afterwards.
            if (originalRequest.IsZlib)
            {
                //去除最后一位(CSPkg协议末位标识)
                var tempbyte = new byte[response.Data.Length - 1];
                for (int i = 0; i < response.Data.Length - 1; i++)
                {
                    tempbyte[i] = response.Data[i];
                }
                //首先我们输入我们加密数组将数组解密
                byte[] reDecryByte = encry.Decrypt(tempbyte);
                //然后我们再把解密数组进行解压缩
                byte[] reZlibByte = ZlibStream.UncompressBuffer(reDecryByte);
                decryData = reZlibByte;
            }
            else
            {
                //不需要解压缩的使用的不是zlib流，所以只执行解密就行了
                var tempbyte = new byte[response.Data.Length - 1];
                for (int i = 0; i < response.Data.Length - 1; i++)
                {
                    tempbyte[i] = response.Data[i];
                }
                var temp = encry.Decrypt(tempbyte);
                decryData = temp;
            }
            
            // The decrypted bytes are a serialized CSPkg whose Body must be Base64-decoded before
            // use.
            CSPkg csPkg = PackCodec.Deserialize<CSPkg>(decryData);  //反序列化出数据包
            string strBody = csPkg.Body;    //Body 是经过base64处理的string，所以要先处理成byte[] 数组
            byte[] bytes = Decode(strBody);
            // The command id passed on comes from the reply header, not from the request.
            originalRequest.PAction(csPkg.Head.CmdID, bytes); //将请求的CMD和序列化的body返回，剩下的处理由具体的类负责
        }
        catch
        {
            // Any exception while decoding lands here; the warning is logged only in the Windows
            // editor, and the callback gets the recorded command id with null.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                Debugger.LogWarning(m_lastRequest.LastCMD);
            }
            originalRequest.PAction(m_lastRequest.LastCMD, null);
        }
        // Each response that showed the overlay removes its count; the failure branch above returns after its own
        // removal, so no path removes twice.
        RemoveLoading(originalRequest);
    }

    public byte[] Decode(string body)
    {
        return Base64.Decode(body);
    }

    /// <summary>
    /// Public form of the zlib decompression step the response handlers use.
    /// </summary>
    public byte[] UncompressBuffer(byte[] buff)
    {
        byte[] reZlibByte = ZlibStream.UncompressBuffer(buff);
        return reZlibByte;
    }


    #region 请求返回Json的
    /// <summary>
    /// 请求返回Json的
    /// </summary>
    /// <param name="address">服务器地址</param>
    /// <param name="methorUrl">方法Url</param>
    /// <param name="appid">appid(此字段为第三方使用字段，与Uid没关系，如果确定没有使用的话，就传空字符串，或者null</param>
    /// <param name="outtime">超时时间</param>
    /// <param name="isZlib">是否使用Zlib压缩</param>
    /// <param name="isNeedLoad">是否开启菊花动画</param>
    /// <param name="action">回调事件</param>
    /// <param name="pairs">键值对，表示要上传的请求字段</param>
    public void HttpRequestReturnJson(string address, string methorUrl, string appid, int outtime, bool isZlib, bool isNeedLoad, Action<JSONNode> action, params KeyValuePair<string, object>[] pairs)
    {
        // 前台传过来的数组
        var parameters = new List<KeyValuePair<string, object>>(pairs);

        // 可能存在的附加参数
        //附加参数：uid
        parameters.Add(new KeyValuePair<string, object>("uid", SaveManager.Instance.GetUID()));

        //附加参数：appid
        parameters.Add(new KeyValuePair<string, object>("appid", appid));

        //附加参数：平台信息
        parameters.Add(new KeyValuePair<string, object>("os", FunctionSwitch.PLATFORM));
        // The caller's pairs come first, followed by uid, appid, os, gameversion and
        // chan_merchant.
        parameters.Add(new KeyValuePair<string, object>("gameversion", FunctionSwitch.VERSION));
        parameters.Add(new KeyValuePair<string, object>("chan_merchant", FunctionSwitch.CHANNEL));

        // 拼接Sring 
        var sb = new StringBuilder();
        // Pairs whose value is null are skipped; the others become Key=Value joined by '&' in list
        // order, without escaping.
        for (int i = 0; i < parameters.Count; i++)
        {
            var par = parameters[i];
            var value = par.Value == null ? null : par.Value.ToString();
            if (value != null)
            {
                sb.Append(parameters[i].Key);
                sb.Append('=');
                sb.Append(parameters[i].Value);

                if (i != parameters.Count - 1)
                {
                    sb.Append('&');
                }
            }

        }
        //是否需要菊花
        if (isNeedLoad)
        {
            ShowLoading();
        }

        HTTPRequest request = new HTTPRequest(GetFullUrl(address, methorUrl));
        if (isNeedLoad)
        {
            m_loadingRequests.Add(request);
        }
        request.MethodType = HTTPMethods.Post;
        request.Callback = JsonHttpResponse;
        request.Action = action;
        request.IsZlib = isZlib;
        request.Timeout = TimeSpan.FromSeconds(outtime);
        request.ConnectTimeout = TimeSpan.FromSeconds(outtime);
        // The UTF-8 bytes of the joined string are encrypted with no CSPkg envelope, and nothing
        // is recorded in m_lastRequest, so ReHttpRequest cannot resend this call.
        request.RawData = encry.Encrypt(Encoding.UTF8.GetBytes(sb.ToString()));
        request.Send();
    }

    /// <summary>
    /// Json回调
    /// </summary>
    /// <param name="originalRequest"></param>
    /// <param name="response"></param>
    private void JsonHttpResponse(HTTPRequest originalRequest, HTTPResponse response)
    {
        JSONNode n = null;
        try
        {
            // Unlike HttpResponse, IsSuccess is not checked; any exception while stripping,
            // decrypting, decompressing or parsing sends null to the callback.
            if (originalRequest.IsZlib)
            {
                //去除最后一位(CSPkg协议末位标识)
                var tempbyte = new byte[response.Data.Length - 1];
                for (int i = 0; i < response.Data.Length - 1; i++)
                {
                    tempbyte[i] = response.Data[i];
                }
                //首先我们输入我们加密数组将数组解密
                byte[] reDecryByte = encry.Decrypt(tempbyte);
                //然后我们再把解密数组进行解压缩
                var reZlibByte = ZlibStream.UncompressBuffer(reDecryByte);
                //最后我们再把解压后的数组解析为我们所需要的json对象
                var reZlibStr = Encoding.UTF8.GetString(reZlibByte);
                n = JSONNode.Parse(reZlibStr);
            }
            else
            {
                //不需要解压缩的使用的不是zlib流，所以只执行解密就行了
                var tempbyte = new byte[response.Data.Length - 1];
                for (int i = 0; i < response.Data.Length - 1; i++)
                {
                    tempbyte[i] = response.Data[i];
                }
                var temp = encry.Decrypt(tempbyte);
                var tempStr = Encoding.UTF8.GetString(temp);
                n = JSONNode.Parse(tempStr);
            }

            originalRequest.Action(n);
        }
        catch
        {
            n = null;
            originalRequest.Action(n);
        }

        // Runs after both the success and catch paths, lowering the loading count if this request
        // raised it.
        RemoveLoading(originalRequest);
    }

    #endregion

    public void HttpRequestTime(int outtime, bool isZlib, bool isNeedLoad, Action<object> action, params KeyValuePair<string, object>[] pairs)
    {
        // The time server is addressed with an empty path, so the URL is the server address
        // itself, and the reply arrives as a string through ObjHttpResponse.
        HttpRequestReturnObj(ServerAdress.TimeServerAddress, string.Empty, outtime, isZlib, isNeedLoad,  action, pairs);
    }

    #region 请求返回object

    /// <summary>
    /// 请求返回object的
    /// </summary>
    /// <param name="address">服务器地址</param>
    /// <param name="methorUrl">方法Url</param>
    /// <param name="outtime">超时时间</param>
    /// <param name="isZlib">是否使用Zlib压缩</param>
    /// <param name="isNeedLoad">是否开启菊花动画</param>
    /// <param name="action">回调事件</param>
    /// <param name="pairs">键值对，表示要上传的请求字段</param>
    private void HttpRequestReturnObj(string address, string methorUrl, int outtime, bool isZlib, bool isNeedLoad, Action<object> action, params KeyValuePair<string, object>[] pairs)
    {
        // 拼接Sring 
        StringBuilder sb = new StringBuilder();
        // Same joining rule without the extra fields: [("a",1),("b",null),("c","x")] gives
        // "a=1&c=x".
        for (int i = 0; i < pairs.Length; i++)
        {
            var par = pairs[i];
            var value = par.Value == null ? null : par.Value.ToString();
            if (value != null)
            {
                sb.Append(pairs[i].Key);
                sb.Append('=');
                sb.Append(pairs[i].Value);

                if (i != pairs.Length - 1)
                {
                    sb.Append('&');
                }
            }

        }
        //是否需要菊花
        if (isNeedLoad)
        {
            ShowLoading();
        }

        HTTPRequest request = new HTTPRequest(GetFullUrl(address, methorUrl));
        if (isNeedLoad)
        {
            m_loadingRequests.Add(request);
        }
        request.MethodType = HTTPMethods.Post;
        request.Callback = ObjHttpResponse;
        request.ObjAction = action;
        request.IsZlib = isZlib;
        request.Timeout = TimeSpan.FromSeconds(outtime);
        request.ConnectTimeout = TimeSpan.FromSeconds(outtime);
        request.RawData = encry.Encrypt(Encoding.UTF8.GetBytes(sb.ToString()));
        request.Send();
    }

    /// <summary>
    /// Object回调
    /// </summary>
    /// <param name="originalRequest"></param>
    /// <param name="response"></param>
    private void ObjHttpResponse(HTTPRequest originalRequest, HTTPResponse response)
    {
        object n = null;
        try
        {
            if (originalRequest.IsZlib)
            {
                //去除最后一位(CSPkg协议末位标识)
                var tempbyte = new byte[response.Data.Length - 1];
                for (int i = 0; i < response.Data.Length - 1; i++)
                {
                    tempbyte[i] = response.Data[i];
                }
                //首先我们输入我们加密数组将数组解密
                byte[] reDecryByte = encry.Decrypt(tempbyte);
                //然后我们再把解密数组进行解压缩
                var reZlibByte = ZlibStream.UncompressBuffer(reDecryByte);
                //最后我们再把解压后的数组转换为字符串
                var reZlibStr = Encoding.UTF8.GetString(reZlibByte);
                n = reZlibStr;
            }
            else
            {
                //不需要解压缩的使用的不是zlib流，所以只执行解密就行了
                var tempbyte = new byte[response.Data.Length - 1];
                for (int i = 0; i < response.Data.Length - 1; i++)
                {
                    tempbyte[i] = response.Data[i];
                }
                var temp = encry.Decrypt(tempbyte);
                var tempStr = string.Empty;
                // When decryption yields null, the response's raw text is used undecrypted; this
                // fallback exists only in the non-zlib branch.
                if (temp != null)
                {
                    tempStr= Encoding.UTF8.GetString(temp);
                }
                else
                {
                    tempStr = response.DataAsText;
                }
                n = tempStr;
            }

            originalRequest.ObjAction(n);
        }
        catch
        {
            n = null;
            originalRequest.ObjAction(n);
        }

        RemoveLoading(originalRequest);
    }

    /// <summary>
    /// Only a request registered in the set lowers the counter, so requests made without loading,
    /// or a repeated removal, leave it unchanged.
    /// </summary>
    private void RemoveLoading(HTTPRequest request)
    {
        if (m_loadingRequests.Remove(request))
        {
            RemoveLoading();
        }
    }

    public void ShowLoading()
    {
        // The board prefab is instantiated only on the zero-to-one step: two requests give count 2
        // and one board; the first reply leaves 1, the second reaches 0 and destroys it.
        if (m_loadNUm == 0)
        {
            m_loadingGo = UnityEngine.Object.Instantiate(Resources.Load("common/LoadingBoard")) as GameObject;
        }
        m_loadNUm++;
    }

    public void RemoveLoading()
    {
        // Also callable directly; the count is clamped back to zero and DestroyImmediate runs each
        // time it is at or below zero.
        m_loadNUm--;
        if (m_loadNUm <= 0)
        {
            UnityEngine.Object.DestroyImmediate(m_loadingGo);
            m_loadNUm = 0;
        }
    }
    #endregion
}
