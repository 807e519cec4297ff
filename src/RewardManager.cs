/*
 * Reads reward lists from the reward config table and opens the boards that show them. GetReward
 * turns a config id into an array of entries, each with an object type, id and count. ShowReward
 * and ShowTenReward instantiate a board prefab from Resources and parent it under the given
 * transform, or under the canvas of the main turn canvas. They then reset its local transform,
 * hand the data to the board's component and return that component.
 */
using UnityEngine;
using System.Collections.Generic;
using Debugger = Base.Debug.Debugger;
using CodeStage.AntiCheat.ObscuredTypes;

public class RewardManager {

    public static GameDefine.ObjectInfo[] GetReward(int confID) {
        // reward_nub gives the entry count. Entry i is read from the columns ending in i, counting
        // from 1, into slot i - 1. Example: a count of 2 reads reward_type1, reward_ID1 and
        // reward_number1, then the same columns ending in 2.
        int rewardNum = reward.Instance().getIntById(confID.ToString(), "reward_nub");
        // A count of 0 yields an empty array; a negative count makes the array allocation throw.
        GameDefine.ObjectInfo[] infoList = new GameDefine.ObjectInfo[rewardNum];
        for (int i = 1; i <= rewardNum; i++) {
            infoList[i - 1].objectType = (GameDefine.EN_ObjectType)reward.Instance().getIntById(confID.ToString(), string.Format("reward_type{0}", i));
            infoList[i - 1].objectId = reward.Instance().getIntById(confID.ToString(), string.Format("reward_ID{0}", i));
            infoList[i - 1].objectNum = reward.Instance().getIntById(confID.ToString(), string.Format("reward_number{0}", i));
        }
        return infoList;
    }
    public static GameDefine.ObjectInfo[] GetReward(string confID) {
        // Same lookup as the int overload, but it takes the id text directly.
        int rewardNum = reward.Instance().getIntById(confID, "reward_nub");
        GameDefine.ObjectInfo[] infoList = new GameDefine.ObjectInfo[rewardNum];
        for (int i = 1; i <= rewardNum; i++) {
            infoList[i - 1].objectType = (GameDefine.EN_ObjectType)reward.Instance().getIntById(confID.ToString(), string.Format("reward_type{0}", i));
            infoList[i - 1].objectId = reward.Instance().getIntById(confID.ToString(), string.Format("reward_ID{0}", i));
            infoList[i - 1].objectNum = reward.Instance().getIntById(confID.ToString(), string.Format("reward_number{0}", i));
        }
        return infoList;
    }


    /// <summary>
    /// 界面奖励
    /// </summary>
    /// <param name="showType">0：显示并领取 1：显示并拿到奖励 2：适配手机的图片显示并拿到奖励</param>
    public static AwardUI ShowReward(GameDefine.ObjectInfo[] rewards, string rewardName, EN_REWARDSHOW showType, string picName, int reason, Transform parent = null) {
        GameObject award = (GameObject)GameObject.Instantiate(Resources.Load("common/AwardBoard"));

        if (parent == null)
            parent = MainFunc.TurnCanvas.GetComponentInChildren<Canvas>().transform;

        // SetParent keeps the world transform by default, so the local position, rotation and
        // scale are reset afterwards to put the board at the parent's origin at unit scale.
        award.transform.SetParent(parent);
        award.transform.localPosition = Vector3.zero;
        award.transform.localEulerAngles = Vector3.zero;
        award.transform.localScale = Vector3.one;

        AwardUI table = award.GetComponent<AwardUI>();
        table.ShowAward(rewards, rewardName, picName, reason);
        // The board is filled by ShowAward first; showType then selects which of Get, Show or
        // ShowPhone is called, and any other value leaves the board as ShowAward set it.
        switch (showType) {
            case EN_REWARDSHOW.e_ShowAndGet:
                table.Get();
                break;
            case EN_REWARDSHOW.e_ShowNoGet:
                table.Show();
                break;
            case EN_REWARDSHOW.e_ShowPhone:
                table.ShowPhone();
                break;
        }
        return table;
    }

    /// <summary>
    /// 界面奖励
    /// </summary>
    /// <param name="showType">0：显示并领取 1：显示并拿到奖励</param>
    public static AwardUI ShowReward(LuckBoxData data, string rewardName, EN_REWARDSHOW showType, string picName, int reason, Transform parent = null) {
        GameObject award = (GameObject)GameObject.Instantiate(Resources.Load("common/AwardBoard"));

        if (parent == null)
            parent = MainFunc.TurnCanvas.GetComponentInChildren<Canvas>().transform;

        award.transform.SetParent(parent);
        award.transform.localPosition = Vector3.zero;
        award.transform.localEulerAngles = Vector3.zero;
        award.transform.localScale = Vector3.one;

        AwardUI table = award.GetComponent<AwardUI>();
        table.ShowAward(data, rewardName, picName, reason);
        // This overload has no ShowPhone case, so e_ShowPhone leaves the board as ShowAward set
        // it.
        switch (showType) {
            case EN_REWARDSHOW.e_ShowAndGet:
                table.Get();
                break;
            case EN_REWARDSHOW.e_ShowNoGet:
                table.Show();
                break;
        }
        return table;
    }

    public static TenAwardUI ShowTenReward(List<LotteryData> dataList, string rewardName, int reason, Transform parent = null) {
        GameObject award = (GameObject)GameObject.Instantiate(Resources.Load("common/TenAwardBoard"));

        if (parent == null)
            parent = MainFunc.TurnCanvas.GetComponentInChildren<Canvas>().transform;

        award.transform.SetParent(parent);
        award.transform.localPosition = Vector3.zero;
        award.transform.localEulerAngles = Vector3.zero;
        award.transform.localScale = Vector3.one;

        TenAwardUI table = award.GetComponent<TenAwardUI>();
        // TenAwardUI.ShowAward grants the rewards right away, before the player presses the
        // board's button.
        table.ShowAward(dataList, rewardName, reason);

        return table;
    }
}
