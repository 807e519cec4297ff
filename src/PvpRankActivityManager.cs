/*
 * Wraps the server calls and static state for a PvP ranking activity. Each request method builds a
 * request object, sends it through HttpUtility with a fixed command number and deserializes the
 * reply with PackCodec, then calls the success handler with the reply's fields or the failure
 * handler with an error code. PvpActivity, PvpActivityId and PvpActivityType are static fields for
 * callers to fill; HasActiveEvent and ShowActivityPanel read PvpActivity, so it must be assigned
 * before either gives a positive result. ShowActivityPanel creates the panel on first use and
 * reuses the cached controller afterwards.
 */
using UnityEngine;
using Network;
using System.Collections.Generic;

public class PvpRankActivityManager  {

    public static bj.PvpRankActiveInfo PvpActivity;
    public static int PvpActivityId;
    public static int PvpActivityType;

    /// <summary>
    /// Cached after the first panel creation so later calls reactivate it instead of instantiating
    /// a second panel.
    /// </summary>
    private static PvpEventPanelController _uiController;

    public static void RequestActivePvpActivity(System.Action<bj.PvpRankActiveInfo, int, int> successHandler, System.Action<int> failHandler)
    {
        uint cmd = 1019;
        bj.CSGetActiveInfoReq req = new bj.CSGetActiveInfoReq
        {
            active_type = (int)EN_WEEK_ACTIVE_TYPE.PVP, //pvp
        };
        HttpUtility.Instance.HttpRequest(RequestPageType.NetUserInfo, false, false, cmd, req, (uint command, byte[] content) =>
        {
            bj.CSGetActiveInfoRes res = PackCodec.Deserialize<bj.CSGetActiveInfoRes>(content);
            if (res != null && res.RetCode == 0)
            {
                bj.PvpRankActiveInfo _info = res.pvp_rank_info;
                // Passes the activity info plus the reply's newest activity id and type; callers
                // decide what to store.
                successHandler(_info,res.newest_active_id,res.active_type);
            }
            else
            {
                // The code is -2 when the reply could not be deserialized, otherwise the server's
                // nonzero RetCode.
                int error = res == null ? -2 : res.RetCode;
                failHandler(error);
            }
        });
    }

    //查询某个活动的奖励
    public static void RequestActivityRewards(int aType, int aId, System.Action<List<bj.GoodsInfo>,int> successHandler, System.Action<int> failHandler)
    {
        uint cmd = 1025;
        bj.CSGetActiveRewardReq req = new bj.CSGetActiveRewardReq
        {
            active_type = aType,
            active_id = aId
        };
        HttpUtility.Instance.HttpRequest(RequestPageType.NetUserInfo, false, false, cmd, req, (uint command, byte[] content) =>
        {
            bj.CSGetActiveRewardRes res = PackCodec.Deserialize<bj.CSGetActiveRewardRes>(content);
            if (res != null && res.RetCode == 0)
            {
                List<bj.GoodsInfo> _info = res.reward_list;
                // The reward list is returned with the reply's rank number for the requested
                // activity.
                successHandler(_info, res.rank_num);
            }
            else
            {
                int error = res == null ? -2 : res.RetCode;
                failHandler(error);
            }
        });
    }

    //查询玩家自己玩成品
    public static void RequestPlayerRank(System.Action<bj.RankInfo> successHandler, System.Action<int> failHandler)
    {
        uint cmd = 1007;
        bj.CSQueryRankReq req = new bj.CSQueryRankReq
        {
            rank_type = 1000,
            start = 1,
            end = 1
        };
        HttpUtility.Instance.HttpRequest(RequestPageType.NetUserInfo, false, false, cmd, req, (uint command, byte[] content) =>
        {
            bj.CSQueryRankRes res = PackCodec.Deserialize<bj.CSQueryRankRes>(content);
            if (res != null && res.RetCode == 0)
            {
                bj.RankInfo _info = res.my_rank;
                // When the reply succeeds but carries no own-rank entry, neither handler is
                // called.
                if(_info != null)
                    successHandler(_info);
            }
            else
            {
                int error = res == null ? -2 : res.RetCode;
                failHandler(error);
            }
        });
    }

    // 判断是否有pvp的活动
    public static bool HasActiveEvent()
    {
        // False when no activity has been assigned, and also when its state is anything other than
        // START.
        bool res = PvpActivity != null && PvpActivity.state == (int) EN_ACTIVE_STATE.START;
        return res;

    }

    // 展示活动界面
    public static void ShowActivityPanel()
    {
        // Unity's overloaded null check also treats a destroyed controller as null, so a destroyed
        // panel is created again here.
        if (_uiController == null) {
            // 第一次 创建界面
            if (PvpActivity != null && SaveManager.Instance.GetUIDBool())
            {                
                GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("common/PvpActivityPanel")) as GameObject;
                _uiController = obj.GetComponentInChildren<PvpEventPanelController>();
                // Init runs on both the first creation and every reopen, so the panel is rebuilt
                // from the current static data each time.
                _uiController.Init();
            }
        }else{
            if (PvpActivity != null && SaveManager.Instance.GetUIDBool())
            {
                _uiController.RootObj.SetActive(true);
                _uiController.Init();
            }
        }
    }


    
}
