/*
 * Decides which paid offer to show and when. GetConfig loads push modes, each mapping mission IDs
 * to a trigger rate and candidate pay points, plus a push limit. PushPointByData rolls the rate,
 * drops pay points already owned or on the close list, and picks one by position weight. It then
 * shows the pick through Push or, for offers flagged as networked, starts a server chain. That
 * chain syncs any pending local order, asks the server for the offer's buy count and shows the
 * offer only while it is under its buy limit. Each shown offer adds one to the saved push count,
 * which is checked against the limit.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using bj;
using pvp;
using Network;

public class PushData
{
    public string missionID;

    public float Rate;

    /// <summary>
    /// Goods IDs in weighting order; only the first five positions get a weight in RandomPayPoint.
    /// </summary>
    public List<int> PayPoint = new List<int>();
}

public class PushMode
{
    public string ModeID = string.Empty;

    public Dictionary<string, PushData> DataDict = new Dictionary<string, PushData>();
}

public class PushManager
{
    /// <summary>
    /// Created on first access through Instance; no locking is done.
    /// </summary>
    static PushManager instance;

    private int pushLimit;//计费点每日推送上限 由服务器配置提供

    private int[] pushWeights;

    private List<PushMode> modeList = new List<PushMode>();

    /// <summary>
    /// Null until GetClosePointConfig runs; IsNeedClose relies on it existing.
    /// </summary>
    public List<int> NeedClosePoint;

    public int ShowType ;

    public static PushManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PushManager();
            }
            return instance;
        }
    }

    public void GetClosePointConfig(string data)
    {
        NeedClosePoint = new List<int>();
        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        
        // Input is an '&'-separated list of integers, so "12&40" gives [12, 40]. An empty or null
        // string leaves the list empty, and a non-numeric part makes int.Parse throw.
        string[] date = data.Split('&');
        for (int i = 0; i < date.Length; i++)
        {
            NeedClosePoint.Add(int.Parse(date[i]));
        }
    }

    public bool IsNeedClose(int goodsID)
    {
        return NeedClosePoint.Contains(goodsID);
    }

    public void GetShowType(string data)
    {
        // int.Parse throws on non-numeric text, leaving ShowType unchanged.
        ShowType = int.Parse(data);
    }

    #region 配置相关
    /// <summary>
    /// 推送配置解析
    /// </summary>
    public void GetConfig(JSONNode Node)
    {
        if (Node == null)
        {
            return;
        }
        // Reloading replaces all previously loaded modes.
        modeList.Clear();
        // Weights go by position in a candidate list, not by goods ID: the first remaining pay
        // point weighs 100, the second 60, and so on through five positions.
        pushWeights = new int[] { 100, 60, 40, 20, 10 };

        // Node[0] maps each mode ID to an array of entries with missionid, rate and payPoint;
        // Node[1] carries pushLimit. A repeated missionid within one mode makes Dictionary.Add
        // throw.
        foreach (var item in Node[0].ChildrenDict)
        {
            PushMode mode = new PushMode();
            mode.ModeID = item.Key;
            JSONNode statsNode = item.Value;
            for (int i = 0; i < statsNode.Count; i++)
            {
                PushData data = new PushData();
                data.missionID = statsNode[i]["missionid"];
                data.Rate = statsNode[i]["rate"].AsFloat;
                data.PayPoint.Clear();
                for (int j = 0; j < statsNode[i]["payPoint"].Count; j++)
                {
                    data.PayPoint.Add(statsNode[i]["payPoint"][j].AsInt);
                }
                mode.DataDict.Add(data.missionID, data);
            }
            modeList.Add(mode);
        }
        pushLimit = Node[1]["pushLimit"].AsInt;
    }
    #endregion

    public GameObject ShowPoint(BuyManager.EN_KindType type, bool isPause=false)
    {
        // Pauses only when a board was actually created.
        var go= PresentModel.ShowAndCreate(type);
        if (isPause&&go!=null)
            PauseGameManager.Instance().PauseGame();//计费弹出暂停游戏
        return go;
    }

    public GameObject ShowPoint(BuyManager.EN_KindType type, DataReportManager.EN_ITEMSOURCE from, bool isPause = false)
    {
        var go = PresentModel.ShowAndCreate(type);
        if (isPause && go != null)
            PauseGameManager.Instance().PauseGame();//弹出暂停游戏
        return go;
    }

    public static GameObject PushWeaponTip(int[] weaponsID, EN_WEAPONTIPTYPE type)
    {
        List<int> pushlist=new List<int>();
        for (int i = 0; i < weaponsID.Length; i++)
        {
            // Only IDs for which GetSameGun returns 1 are kept. If none remain, a success-buy
            // toast is shown instead and null is returned.
            if (GunDataManager.Instance.GetSameGun(weaponsID[i]) == 1)
            {//已拥有的武器不推送
                pushlist.Add(weaponsID[i]);
            }
        }
        if (pushlist.Count > 0)
        {
            GameObject go = PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NewWeaponTip, null);
            NewWeaponBoard board = go.GetComponent<NewWeaponBoard>();
            board.SetWeaponID(pushlist, type);
            return go;
        }
        else
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_SuccessBuyBoard, false);//没买到道具给一个toast
            return null;
        }
    }

    public static GameObject PushGiftTip(BuyManager.EN_KindType type, bool isPause,string posID)
    {
        BuyManager.KindsInfo info = BuyManager.GetInstance().GetKindsById(type);
        // The board is loaded from Resources and instantiated, without a parent, on every call.
        GameObject go = Object.Instantiate(Resources.Load("common/GiftTipBoard")) as GameObject;
        GiftTipBoard board = go.GetComponent<GiftTipBoard>();
        board.SetKindInfo(info,posID);
        if(isPause)
            PauseGameManager.Instance().PauseGame();
        return go;
    }

    public void PushPoint(string ModeID, string levelID)
    {
        PushPoint(ModeID, levelID, false);
    }

    public void PushPoint(string ModeID, string levelID,bool isPause)
    {
        string data = BuyManager.GetInstance().GetALLBoughtSdkPoints();
        // Does nothing outside Android. The native call passes all bought SDK points, plus "1"
        // when the payment SDK is EXCEED and "0" otherwise.
        if (Application.platform == RuntimePlatform.Android)
        {
            Record(ModeID);
            if (NewPayManager.Instance.GetSdkName() == EN_PAYMENT.EXCEED)
                GlobalData.Instance.jaro.Call("xlcwPU", ModeID, levelID, data, "1");
            else
                GlobalData.Instance.jaro.Call("xlcwPU", ModeID, levelID, data, "0");
            if(isPause)
                PauseGameManager.Instance().PauseGame();
        }
    }

    /// <summary>
    /// 给sdk推点
    /// </summary>
    public void PushSDKPoint(string pointid, string position, string level, int type)
    {
        if (position == "0")
        {
            if (Debug.isDebugBuild)
                Debug.Log("-----------未知位置 计费点" + type);
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            GlobalData.Instance.jaro.Call("xlcwShow",pointid, position, level, type);
        }
        // In the Windows editor the purchase is simulated by calling the buy callback directly
        // with the goods price.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            BuyManager.EN_KindType kind = BuyManager.GetInstance().GetKindIdByBuyId(pointid);
            BuyManager.KindsInfo info = BuyManager.GetInstance().GetKindsById(kind);
            SdkManager.GetInstance().BuyCallBack(pointid, "1", info.goodPrice.ToString(), "free", string.Empty);
        }
    }

    //pvp前开始计费
    public BuyManager.KindsInfo curPayInfo;

    //pvp前弹点是否暂停游戏
    private bool server_IsPause;

    /// <summary>
    /// Buy count from the server's last reply, set only when the offer is still under its limit.
    /// </summary>
    public uint CurInfoBuyNum;

    /// <summary>
    /// Holds the push in progress across the asynchronous server calls.
    /// </summary>
    private PushMode server_Mode;
    private PushData server_Data;

    private PushMode GetPushMode(string ModeID)
    {
        PushMode mode = null;
        // Linear search by mode ID; returns null when no mode matches.
        for (int i = 0; i < modeList.Count; i++)
        {
            if (modeList[i].ModeID.Equals(ModeID))
            {
                mode = modeList[i];
                break;
            }
        }
        return mode;
    }

    private void PushPointByData(PushMode mode, PushData data, bool isPause = false)
    {
        // Unity's float Random.Range includes both ends, so a rate of 1 always fires and a rate of
        // 0.3 fires on about 30% of calls.
        if (Random.Range(0f, 1f) <= data.Rate)
        {//触发概率
            List<int> pushList = new List<int>();
            pushList.Clear();
            int n = data.PayPoint.Count;
            for (int i = 0; i < n; i++)
            {
                // A pay point missing from the goods config aborts the whole push, not just that
                // entry.
                if (goods.Instance().getIntById(data.PayPoint[i] + "", "goods_ID") == -1)
                {
                    Debug.LogError("No Pay Point: " + data.PayPoint[i]);
                    return;
                }
                if (BuyManager.GetInstance().IsHavedByKindId((BuyManager.EN_KindType)(data.PayPoint[i])) || IsNeedClose(data.PayPoint[i]))
                    continue;

                pushList.Add(data.PayPoint[i]);
            }
            if (pushList.Count == 0)
            {
                return;
            }
            int randomWeight = RandomPayPoint(pushList);
            // A result of 0 is treated as no pick and nothing is shown.
            if (randomWeight == 0)
            {
                return;
            }
            BuyManager.KindsInfo info = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)randomWeight);
            SGood good = SaveManager.Instance.LoadSGoodById(randomWeight);
            // A growth gift with a saved count above 0 is not pushed again.
            if (info.kindId == BuyManager.EN_KindType.e_GrowUpGift && good.m_count > 0)
            {
                return;
            }
            if (info.isNet > 0)
            {
                PushByServer(mode, data, info, isPause);
            }
            else
            {
                Push(mode, data, randomWeight, isPause);
            }
        }
    }

    private int RandomPayPoint(List<int> payList)
    {
        // For three candidates, count = 100 + 60 + 40 = 200. A roll of 90 picks the first. A roll
        // of 130 fails the first check, drops to 30 and picks the second. Candidates beyond the
        // fifth are never chosen.
        float count = 0;
        for (int i = 0; i < payList.Count; i++)
        {
            if (i >= pushWeights.Length)
            {
                break;
            }
            count += pushWeights[i];
        }
        float rd = Random.value * count;
        int r = 0;
        for (int i = 0; i < payList.Count; i++)
        {
            if (i >= pushWeights.Length)
            {
                break;
            }
            if (rd <= pushWeights[i])
            {
                r = payList[i];
                break;
            }
            rd -= pushWeights[i];
        }
        return r;
    }

    private void Push(PushMode mode, PushData data, int payID, bool isPause = false)
    {
        int count = SaveManager.Instance.LoadGiftPushTotalCount();
        if (count < pushLimit)
        {
            // At unlock level 3 or lower only the listed result and bounty modes can push; above 3
            // any mode can.
            if (SaveManager.Instance.ModeGroup[1].GetUnlockLevel() <= 3 && (mode.ModeID == "successPush" || mode.ModeID == "failPush" || mode.ModeID == "bounty1Push" || mode.ModeID == "bounty2Push" || mode.ModeID == "bounty3Push"))
            {
                SaveManager.Instance.SaveGiftPushTotalCount(1);
                Record(mode, data);
                ShowPoint((BuyManager.EN_KindType)payID, isPause);
                DataReportManager.instance.DataEyeForView((BuyManager.EN_KindType)(payID));
            }
            else if (SaveManager.Instance.ModeGroup[1].GetUnlockLevel() > 3)
            {

                SaveManager.Instance.SaveGiftPushTotalCount(1);
                Record(mode, data);
                ShowPoint((BuyManager.EN_KindType)payID, isPause);
                DataReportManager.instance.DataEyeForView((BuyManager.EN_KindType)(payID));
            }
        }
    }

    private void Record(PushMode mode, PushData data)
    {
    }

    private void Record(string modeID)
    {
    }

    private void PushByServer(PushMode mode, PushData data, BuyManager.KindsInfo kindInfo, bool isPause = false)
    {
        int count = SaveManager.Instance.LoadGiftPushTotalCount();
        if (count < pushLimit)
        {
            // Only the two PvP result modes start the server chain; other modes with networked
            // offers show nothing.
            if (mode.ModeID == "pvpagainst_successPush" || mode.ModeID == "pvpagainst_failPush")
            {
                // Stored so the callbacks know what to record and show, and whether to pause.
                server_Mode = mode;
                server_Data = data;
                curPayInfo = kindInfo;
                server_IsPause = isPause;
                CheckSMSPAY();
            }
        }
    }

    #region PVP前请求判断是否成功购买
    //扣费前判断有没有完成的订单
    private void CheckSMSPAY()
    {
        uint cmd = 100008;
        // A local order still waiting for upload is synced first. Either way the chain continues
        // to GetGoodNum, unless the sync reply cannot be deserialized, which ends it.
        RMBSynPackgeReq req = SaveManager.Instance.GetUnUploadOrder() as RMBSynPackgeReq;
        if (req != null)
            HttpUtility.Instance.HttpRequest(3, false, true, cmd, req, OnCheckSMSPAY);
        else
        {
            GetGoodNum();
        }
    }

    //扣费前返回有没有购买成功订单
    private void OnCheckSMSPAY(uint cmd, byte[] content)
    {
        RMBSynPackgeRes res = PackCodec.Deserialize<RMBSynPackgeRes>(content);
        if (res != null)
        {
            if (res.status == 0)//success
            {
                Record(server_Mode, server_Data);//购买成功扣信息
                // A successful sync grants the synced package's items before the local order is
                // deleted.
                BuyManager.KindsInfo info = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)(int)res.packge_info.packge_ID);
                BuyManager.GetInstance().AddItem(info, DataReportManager.instance.POP_PLACE);
                SaveManager.Instance.DeleteLocalOrder();
                GetGoodNum();
            }
            else//order ignore
            {
                SaveManager.Instance.DeleteLocalOrder();
                GetGoodNum();
            }
        }
    }

    private void GetGoodNum()
    {
        uint cmd = 100026;
        QueryPackgeBuyNumReq req = new QueryPackgeBuyNumReq();
        // Uses curPayInfo as set by PushByServer before the chain started.
        req.packge_id = (int)curPayInfo.kindId;
        HttpUtility.Instance.HttpRequest(3, false, true, cmd, req, OnGetGoodNum);
    }

    private void OnGetGoodNum(uint cmd, byte[] content)
    {
        QueryPackgeBuyNumRes res = PackCodec.Deserialize<QueryPackgeBuyNumRes>(content);
        if (res == null || res.status != 0)
            return;
        // Only the first package in the reply is checked. With buyLimit 3, a cur_buy_num of 2
        // shows the offer and 3 does not.
        BuyManager.KindsInfo info = BuyManager.GetInstance().GetKindsById((BuyManager.EN_KindType)(int)res.packge_info_list[0].packge_ID);
        if (res.packge_info_list[0].cur_buy_num < info.buyLimit)
        {
            CurInfoBuyNum = res.packge_info_list[0].cur_buy_num;
            SaveManager.Instance.SaveGiftPushTotalCount(1);
            Record(server_Mode, server_Data);//购买成功扣信息
            ShowPoint(curPayInfo.kindId, server_IsPause);
            DataReportManager.instance.DataEyeForView(curPayInfo.kindId);
        }
    }
    #endregion
}
