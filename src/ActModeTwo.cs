/*
 * Runs an activity card that rewards a finished task only after a specific gun is owned. Refresh
 * fills the date range, tips, description and picture, caches the rewards for the current reward
 * number and chooses one button: the shop shortcut if the gun is missing, otherwise get or got
 * from the first task's state. GotoShop sends the player to the weapon shop and hides the activity
 * menu. GetAward requests the server time, and OnRquestTime grants rewards only inside the
 * activity window and only from the Finish state, then refreshes this card and the manager's task
 * states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ActModeTwo : UIActMode
{
    Text m_timeText;
    Text m_describeText;
    Text m_tipText;
    Image m_picImage;
    Button m_gotoButton;

    Button m_getButton;
    Button m_gotButton;

    /// <summary>
    /// Stored by Refresh and changed by the claim callbacks, so Refresh has to run before a claim.
    /// </summary>
    UDAct m_act;
    /// <summary>
    /// Keyed by m_act.m_rewardNum; TryGetValue leaves it null when that key has no entry.
    /// </summary>
    List<GameDefine.ObjectInfo> m_awards = null;


    public override void Awake()
    {
        base.Awake();

        m_modeID = 2;
        m_timeText = m_trans.Find("TimeText").GetComponent<Text>();
        m_describeText = m_trans.Find("DescribeText").GetComponent<Text>();
        m_tipText = m_trans.Find("TipsText").GetComponent<Text>();
        m_picImage = m_trans.Find("PicImage").GetComponent<Image>();
        m_gotoButton = m_trans.Find("GotoButton").GetComponent<Button>();

        m_getButton = m_trans.Find("GetButton").GetComponent<Button>();
        m_gotButton = m_trans.Find("GotButton").GetComponent<Button>();

        m_gotoButton.onClick.AddListener(GotoShop);
        m_getButton.onClick.AddListener(GetAward);
    }

    public void Refresh(UDAct act)
    {
        m_act = act;
        // Begin and end are parsed with Convert.ToDateTime and shown as year-month-day separated
        // by a spaced hyphen.
        m_timeText.text = string.Format("{0:yyyy-MM-dd} - {1:yyyy-MM-dd}", Convert.ToDateTime(act.m_beginTime), Convert.ToDateTime(act.m_endTime));
        m_tipText.text = act.m_tips;
        m_describeText.text = act.m_description;
        if (!string.IsNullOrEmpty(act.m_pic))
        {
            m_picImage.sprite = IconManager.Instance.GetSpriteByImgName(act.m_pic);
        }

        // Every button is hidden first; the checks below turn on at most one.
        m_gotoButton.gameObject.SetActive(false);
        m_getButton.gameObject.SetActive(false);
        m_gotButton.gameObject.SetActive(false);
        m_act.m_rewards.TryGetValue(m_act.m_rewardNum, out m_awards);

        // Missing this gun overrides the task state, so a finished task still shows only the shop
        // shortcut.
        if (WeaponDataManager.instance.IsNoHaveGunById(1304))
        {
            m_gotoButton.gameObject.SetActive(true);
        }
        else
        {
            // Any state other than Finish or Got keeps all three buttons hidden.
            if ((int)act.m_mission.m_tasksStates[0] == (int)EN_MisState.Finish)
            {
                m_getButton.gameObject.SetActive(true);
            }
            else if ((int)act.m_mission.m_tasksStates[0] == (int)EN_MisState.Got)
            {
                m_gotButton.gameObject.SetActive(true);
            }
        }

        m_getButton.interactable = true;
    }

    public void GotoShop()
    {
        // Opens the weapon shop on the kind tied to this card's gun before closing the activity
        // menu.
        MainFunc.GotoShopGood(GameDefine.EN_GoodType.GoodWeapen, BuyManager.EN_KindType.e_XingHang95);
        MainFunc.m_activityMenu.gameObject.SetActive(false);
    }

    public void GetAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        HttpUtility.Instance.HttpRequestTime(3, false, true, OnRquestTime);
        // Prevents double claims while the request is in flight; the callback and Refresh
        // re-enable it.
        m_getButton.interactable = false;
    }

    void OnRquestTime(object obj)
    {
        // Non-null means the server time as a string; null means the request failed.
        if (obj != null)
        {
            m_getButton.interactable = true;
            DateTime siNow = HttpUtility.StrToDateTime((string)obj);
            DateTime beginTime = Convert.ToDateTime(m_act.m_beginTime);
            DateTime endTime = Convert.ToDateTime(m_act.m_endTime);
            // Inclusive on both ends: a server time equal to either bound makes Compare return 0
            // and passes.
            if (DateTime.Compare(siNow, beginTime) >= 0 && DateTime.Compare(siNow, endTime) <= 0)
            {
                // Only a Finish state grants rewards, so a repeated callback after the state
                // became Got adds nothing.
                if (m_act.m_mission.m_tasksStates[0] == (int)EN_MisState.Finish)
                {
                    // Setting Got before adding rewards makes the following Refresh show the got
                    // button.
                    m_act.m_mission.m_tasksStates[0] = (int)EN_MisState.Got;
                    for (int i = 0; i < m_awards.Count; i++)
                    {
                        AddObjectManager.Instance.AddObjectByObjectInfo(m_awards[i], UmaEnvir.UmaResourceDecType.ActiveReward);
                    }

                    // Rewards containing weapons trigger the weapon tip; otherwise the generic
                    // success popup is shown.
                    int[] _idArray = BuyManager.GetInstance().GoodIsHaveWeapon(m_awards);
                    if (_idArray.Length > 0)
                    {
                        PushManager.PushWeaponTip(_idArray, EN_WEAPONTIPTYPE.e_GetSuccess);
                    }
                    else
                    {
                        //领取成功
                        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomGet, "领取成功", false);
                    }

                    DataReportManager.instance.RecordFightButton(m_act.m_name + "_" + m_act.m_description +"领取");
                }
                Refresh(m_act);
                UDActMgr.Instance.RefreshTaskState();
            }
            else
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "活动已过期");
            }
            // Sent after both the claimed and expired outcomes, never after a failed request.
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        }
        else
        {
            m_getButton.interactable = true;
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "请联网重新领取", "联网失败");
        }
    }

    /// <summary>
    /// Repeats the OnRquestTime claim using the text of a BestHTTP response; a null response only
    /// re-enables the button, with no dialog.
    /// </summary>
    void CanGetAward(BestHTTP.HTTPRequest originalRequest, BestHTTP.HTTPResponse response)
    {
        if (response != null)
        {
            m_getButton.interactable = true;
            DateTime siNow = HttpUtility.StrToDateTime(response.DataAsText);
            DateTime beginTime = Convert.ToDateTime(m_act.m_beginTime);
            DateTime endTime = Convert.ToDateTime(m_act.m_endTime);
            if (DateTime.Compare(siNow, beginTime) >= 0 && DateTime.Compare(siNow, endTime) <= 0)
            {
                if (m_act.m_mission.m_tasksStates[0] == (int)EN_MisState.Finish)
                {
                    m_act.m_mission.m_tasksStates[0] = (int)EN_MisState.Got;
                    for (int i = 0; i < m_awards.Count; i++)
                    {
                        AddObjectManager.Instance.AddObjectByObjectInfo(m_awards[i], UmaEnvir.UmaResourceDecType.ActiveReward);
                    }

                    //推送武器提示
                    int[] _idArray = BuyManager.GetInstance().GoodIsHaveWeapon(m_awards);
                    if (_idArray.Length > 0)
                    {
                        PushManager.PushWeaponTip(_idArray, EN_WEAPONTIPTYPE.e_GetSuccess);
                    }
                    else
                    {
                        //领取成功
                        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomGet, "领取成功", false);
                    }

                    DataReportManager.instance.RecordFightButton(m_act.m_name + "_" + m_act.m_description + "领取");
                }
                Refresh(m_act);
                UDActMgr.Instance.RefreshTaskState();
            }
            else
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "活动已过期");
            }
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        }
        else
        {
            m_getButton.interactable = true;
        }
    }
}
