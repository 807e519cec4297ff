/*
 * Talks to the endless ranking server over HTTP through one lazily created shared instance. Public
 * calls go through Call, which appends player and build fields. HttpRequest then joins the fields
 * into a key=value body, encrypts it, posts it and stores it so ReHttpRequest can resend it.
 * HttpResponse strips, decrypts, optionally inflates and parses the reply, then hands the JSON
 * node to the caller's action, or null on any error. A counted loading board stays up while
 * requests that asked for it are in flight.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System.Text;
using System;
using BestHTTP;
using Ionic.Zlib;

public class PVP_RankManager{

    #region 常量
    public const string Ranks_URL = "fps_rank_list";

    #endregion

    #region 全局变量

    private static PVP_RankManager m_instance;
    private GameObject m_loadingGo = null;
    /// <summary>
    /// Counts the loading-board requests in flight; the board exists only while this is above zero.
    /// </summary>
    private int m_loadNUm = 0;
    public List<RankData> m_ranksData;
    public bool m_notFirstConnect = true;
    private class STR_LastRequest
    {
        public string LastURL = string.Empty;
        public string LastContent = string.Empty;
        public Action<SimpleJSON.JSONNode> LastAction = null;
        public bool IsZlib = false;
        public int outtime;
        public bool IsNeedLoad = false;
    }

    Encryption encry = new Encryption();
    STR_LastRequest m_lastRequest = new STR_LastRequest();
    /// <summary>
    /// Being in this set is what ties a reply to an earlier ShowLoading call; ReHttpRequest adds
    /// its requests here as well.
    /// </summary>
    private HashSet<HTTPRequest> m_loadingRequests = new HashSet<HTTPRequest>();
    int[] zjy = new int[] { 14, 3, 8, 20 };

    #endregion
    #region 赛马规则
    public bool m_canUpload = true;
    public string m_marchRule = string.Empty;
    public string m_id_ranking = string.Empty;
    #endregion

    #region 单例
    private static readonly object lockHelper = new object();

    public static PVP_RankManager Instance
    {
        get
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads that both passed the outer test from creating two
            // instances.
            if (m_instance == null)
            {
                lock (lockHelper)
                {
                    if (m_instance == null)
                        m_instance = new PVP_RankManager();
                }
            }
            return m_instance;
        }

    }
    #endregion


    #region Loading
    void ShowLoading()
    {
        // Only the first of several overlapping requests loads and instantiates the board; later
        // ones only raise the count, so two calls give count 2 and one board.
        if (m_loadNUm == 0)
        {
            m_loadingGo = Resources.Load("common/LoadingBoard") as GameObject;
            m_loadingGo = GameObject.Instantiate(m_loadingGo) as GameObject;
        }
        m_loadNUm++;
    }
    void RemoveLoading()
    {
        m_loadNUm--;
        // The board is destroyed when the last request finishes, and the count is clamped to 0 so
        // an extra call cannot push it below zero.
        if (m_loadNUm <= 0)
        {
            GameObject.DestroyImmediate(m_loadingGo);
            m_loadNUm = 0;
        }
    }
    #endregion
    
    public void CallRanks(Action<JSONNode> action, bool isNeedLoad)
    {
        // All three public requests post to the same key with a two-second timeout and zlib
        // replies. They differ in callback, in whether the loading board is shown, and in whether
        // the endless result is sent.
        Call(Ranks_URL, 2, action, true, isNeedLoad);
    }

    /// <summary>
    /// Posts the player's endless result as SaveManager.SaveMaxScrollLevelScore keeps it and asks
    /// the ranking server for the current race: a reply with a "rule" field sets the rules that
    /// RankCanvas shows, its "list" (name, score) is the endless leaderboard.
    /// </summary>
    public void GetMarchInfo()
    {
        Call(Ranks_URL, 2, OnGetMarchInfo, true, false, EndlessResult());
    }

    /// <summary>
    /// The rank commit at the end of an endless run (RankManager.CommitScore): as GetMarchInfo,
    /// under the loading board; a failure offers the resend board (CommitScore).
    /// </summary>
    public void CommitMarchScore()
    {
        Call(Ranks_URL, 2, OnCommitMarchScore, true, true, EndlessResult());
    }

    private KeyValuePair<string, object>[] EndlessResult()
    {
        // Reads the values saved under maxInfinite_onescore, _wave, _startlevel and _endtime; a
        // missing key sends 0.
        const string key = "maxInfinite";
        return new KeyValuePair<string, object>[]
        {
            new KeyValuePair<string, object>("score", PlayerPrefs.GetInt(key + "_onescore", 0)),
            new KeyValuePair<string, object>("wave", PlayerPrefs.GetInt(key + "_wave", 0)),
            new KeyValuePair<string, object>("startlevel", PlayerPrefs.GetInt(key + "_startlevel", 0)),
            new KeyValuePair<string, object>("endtime", PlayerPrefs.GetInt(key + "_endtime", 0)),
        };
    }

    private void OnCommitMarchScore(JSONNode node)
    {
        // The reply is applied first, so a failed commit still passes through OnGetMarchInfo,
        // which ignores it, before the resend board opens.
        OnGetMarchInfo(node);
        if (!IsHttpSucess(node))
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CommitScore);
        }
    }

    private void OnGetMarchInfo(JSONNode node)
    {
        // Replies without status 0, including the null passed on any receive error, change
        // nothing.
        if (!IsHttpSucess(node))
        {
            return;
        }
        if (node["rule"] != null)
        {
            m_marchRule = node["rule"].Value;
        }
        if (node["list"] != null)
        {
            // The shared InfiniteRankData list is cleared and refilled in place, so every holder
            // of it sees the new rows; an empty list in the reply leaves it empty.
            List<RankData> ranks = NoticeBoardData.Instance.InfiniteRankData;
            ranks.Clear();
            for (int i = 0; i < node["list"].Count; i++)
            {
                RankData rank = new RankData();
                rank.m_nikeName = node["list"][i]["name"].Value;
                rank.m_netScore = node["list"][i]["score"].AsInt;
                ranks.Add(rank);
            }
            NoticeBoardData.Instance.RefreshInfiniteRank();
        }
    }
    #region 底层处理
    private void Call(string methodUrl, int outtime, Action<JSONNode> action, bool isZlib, bool isNeedLoad, params KeyValuePair<string, object>[] parameters)
    {
        List<KeyValuePair<string, object>> list = new List<KeyValuePair<string, object>>(parameters);
        // These fields come after the caller's parameters. FunctionSwitch.CHANNEL must parse as an
        // int, or this throws before any request is sent.
        list.Add(new KeyValuePair<string, object>("uid", SaveManager.Instance.GetUID()));
        list.Add(new KeyValuePair<string, object>("name", SaveManager.Instance.GetPlayerNetName()));
        list.Add(new KeyValuePair<string, object>("appid", 2));
        list.Add(new KeyValuePair<string, object>("os", FunctionSwitch.PLATFORM));
        list.Add(new KeyValuePair<string, object>("gameversion", FunctionSwitch.VERSION));
        list.Add(new KeyValuePair<string, object>("chan_merchant", int.Parse(FunctionSwitch.CHANNEL)));
        HttpRequest(methodUrl, outtime, action, isZlib, isNeedLoad, list);
    }

    public bool IsHttpSucess(JSONNode node)
    {

        // Success needs a non-null node whose status field equals 0; any other status counts as
        // failure.
        if (node != null && node["status"] != null && node["status"].AsInt == 0)
        {
            return true;
        }

        return false;
    }

    private void HttpRequest(string methorUrl, int outtime, Action<SimpleJSON.JSONNode> action, bool isZlib, bool isNeedLoad, List<KeyValuePair<string, object>> listParameters)
    {

        string strUrlStr = string.Empty;
        int i = 0;
        foreach (KeyValuePair<string, object> parameter in listParameters)
        {
            // Parameters with a null value are left out; the others become key=value pairs joined
            // by &, such as score=120&wave=5.
            string value = parameter.Value == null ? null : parameter.Value.ToString();
            if (value != null)
            {
                strUrlStr += string.Format("{0}={1}", parameter.Key.ToString(), value);
                if (i != listParameters.Count - 1)
                {
                    strUrlStr += "&";
                }
            }
            i++;
        }
        // The body and settings are stored before sending, so ReHttpRequest can repeat the request
        // with the same callback and loading choice.
        m_lastRequest.LastURL = methorUrl;
        m_lastRequest.LastContent = strUrlStr;
        m_lastRequest.LastAction = action;
        m_lastRequest.IsZlib = isZlib;
        m_lastRequest.outtime = outtime;
        m_lastRequest.IsNeedLoad = isNeedLoad;
        if (isNeedLoad)
        {
            ShowLoading();
        }
        HTTPRequest request = new HTTPRequest(GetFullUrl(ServerAdress.EndlessMarchAddress, methorUrl));
        if (isNeedLoad)
        {
            m_loadingRequests.Add(request);
        }
        request.MethodType = HTTPMethods.Post;
        request.Callback = HttpResponse;
        request.Action = action;
        request.IsZlib = isZlib;
        request.Timeout = TimeSpan.FromSeconds(outtime);
        request.ConnectTimeout = TimeSpan.FromSeconds(outtime);
        request.RawData = encry.Encrypt(Encoding.UTF8.GetBytes(strUrlStr));
        request.Send();
    }

    public void ReHttpRequest()
    {
        // Does nothing until a first request has been made; after that it re-encrypts and posts
        // the stored body under the stored settings.
        if (string.IsNullOrEmpty(m_lastRequest.LastURL))
        {
            return;
        }

        if (m_lastRequest.IsNeedLoad)
        {
            ShowLoading();
        }
        HTTPRequest request = new HTTPRequest(GetFullUrl(ServerAdress.EndlessMarchAddress, m_lastRequest.LastURL));
        if (m_lastRequest.IsNeedLoad)
        {
            m_loadingRequests.Add(request);
        }
        request.MethodType = HTTPMethods.Post;
        request.Callback = HttpResponse;
        request.Action = m_lastRequest.LastAction;
        request.IsZlib = m_lastRequest.IsZlib;
        request.ConnectTimeout = TimeSpan.FromSeconds(m_lastRequest.outtime);
        request.Timeout = TimeSpan.FromSeconds(m_lastRequest.outtime);
        request.RawData = encry.Encrypt(Encoding.UTF8.GetBytes(m_lastRequest.LastContent));
        request.Send();
    }

    /// <summary>
    /// RemoveLoading runs only for the replies of requests that showed the loading board.
    /// </summary>
    private void HttpResponse(HTTPRequest originalRequest, HTTPResponse response)
    {
        JSONNode node = null;
        try
        {
            if (originalRequest.IsZlib)
            {
                // Both branches drop the last byte of the reply before decryption, so a 33-byte
                // reply decrypts 32 bytes.
                byte[] originalData = new byte[response.Data.Length - 1];
                for (int i = 0; i < response.Data.Length - 1; i++)
                {
                    originalData[i] = response.Data[i];
                }
                byte[] tempBuffer = encry.Decrypt(originalData);
                byte[] decompressed = ZlibStream.UncompressBuffer(tempBuffer);
                string decompressedString = Encoding.UTF8.GetString(decompressed);
                node = JSONNode.Parse(decompressedString);
            }
            else
            {

                byte[] originalData = new byte[response.Data.Length - 1];
                for (int i = 0; i < response.Data.Length - 1; i++)
                {
                    originalData[i] = response.Data[i];
                }
                byte[] tempBuffer = encry.Decrypt(originalData);
                string tempString = Encoding.UTF8.GetString(tempBuffer);
                node = JSONNode.Parse(tempString);
            }
            originalRequest.Action(node);
        }
        catch
        {
            // Any exception while reading, decrypting or parsing, including a null response, sends
            // null to the action; IsHttpSucess treats that as failure.
            node = null;
            originalRequest.Action(node);
        }
        if (m_loadingRequests.Remove(originalRequest))
        {
            RemoveLoading();
        }
    }

    private Uri GetFullUrl(string sever, string urlKey)
    {
        // This is plain concatenation, so the address must already end with whatever separator the
        // key needs; an invalid result makes the Uri constructor throw.
        string fullUrl = string.Format("{0}{1}", sever, urlKey);
        return new Uri(fullUrl);
    }
    #endregion
}
