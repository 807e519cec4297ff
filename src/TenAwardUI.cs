/*
 * Shows the result of a multi-draw lottery. ShowAward looks up each drawn reward, fills one grid
 * slot per draw and grants all rewards at once. The get button later only announces newly gained
 * weapons, broadcasts a player data change and destroys the board.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using System.Collections.Generic;

public class TenAwardUI : MonoBehaviour
{
    Button getButton;
    Text titleText;
    TenAwardItem[] TenAwardArray;
    GameDefine.ObjectInfo[] curRewards;
    List<LotteryData> curDataList = new List<LotteryData>(); //当前抽到的奖励
    int curReason;
    Transform trans;


    void Awake()
    {
        trans = transform;
        getButton = trans.Find("Board/Background/info/GetButton").GetComponent<Button>();
        titleText = trans.Find("Board/Background/info/TitleText").GetComponent<Text>();
        // Inactive slots are included; there must be at least as many slots as draws, or ShowAward
        // indexes past the array.
        TenAwardArray = trans.Find("Board/Background/info/Grid").GetComponentsInChildren<TenAwardItem>(true);
        getButton.onClick.AddListener(GetReward);
    }

    void GetReward()
    {
        int[] weaponIdList = BuyManager.GetInstance().GoodIsHaveWeapon(curRewards);
        if (weaponIdList.Length > 0)
        {
            PushManager.PushWeaponTip(weaponIdList , EN_WEAPONTIPTYPE.e_GetSuccess);
        }
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        Destroy(gameObject);
    }

    public void ShowAward(List<LotteryData> dataList, string rewardName, int reason)
    {
        titleText.text = rewardName;

        curDataList = dataList;
        curReason = reason;
        curRewards = new GameDefine.ObjectInfo[curDataList.Count];
        for (int i = 0; i < curDataList.Count; i++)
        {
            GameDefine.ObjectInfo[] reward = RewardManager.GetReward(curDataList[i].RewardID);
            // Only the first entry of each reward config is kept, both for display and for
            // granting.
            curRewards[i] = reward[0];

            // Without braces, the first else pairs with the weapon check and the second with
            // FinalReward. A final draw that is not a weapon is refreshed with the extra name
            // z_diamond2; every other draw is refreshed plainly.
            if (curDataList[i].FinalReward)
                if (reward[0].objectType == GameDefine.EN_ObjectType.ObjectWeapen)
                    TenAwardArray[i].Refresh(reward[0]);
                else
                    TenAwardArray[i].Refresh(reward[0], "z_diamond2");
            else
                TenAwardArray[i].Refresh(reward[0]);
        }

        for (int i = 0; i < curRewards.Length; i++)
        {
            AddObjectManager.Instance.AddObjectByObjectInfo(curRewards[i], curReason);
        }
    }



}
