/*
 * Drives one activity card whose award depends on the first task of the activity's mission.
 * Refresh copies the activity's name, task name, description and picture into the card, shows the
 * button that matches the task state and caches the reward list for the current reward number.
 * GetAward asks the server for the current time, and OnRquestTime grants the cached rewards only
 * if the task-specific time check passes, the server's date equals the device's date and the
 * server time lies inside the activity window. After a grant the card refreshes itself and tells
 * UDActMgr to recompute task states.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ActModeTen : UIActMode
{
    Text nameText;
    Text taskNameText;
    Image picImage;
    Text tagText;
    Button m_gotoButton;
    Button m_getButton;
    Button m_gotButton;

    /// <summary>
    /// Activity last passed to Refresh; OnRquestTime reads and changes it, so Refresh must run
    /// before the get button can be used.
    /// </summary>
    UDAct m_act;
    /// <summary>
    /// Filled from m_act.m_rewards by Refresh using m_rewardNum as the key; TryGetValue leaves it
    /// null when the key is absent.
    /// </summary>
    List<GameDefine.ObjectInfo> m_awards = null;


    public override void Awake()
    {
        base.Awake();
        m_modeID = 10;
        nameText = m_trans.Find("nameText").GetComponent<Text>();
        taskNameText = m_trans.Find("taskNameText").GetComponent<Text>();

        tagText = m_trans.Find("tagText").GetComponent<Text>();
        picImage = m_trans.Find("PicImage").GetComponent<Image>();
        m_gotoButton = m_trans.Find("GotoButton").GetComponent<Button>();
        m_getButton = m_trans.Find("GetButton").GetComponent<Button>();
        m_gotButton = m_trans.Find("GotButton").GetComponent<Button>();

        m_getButton.onClick.AddListener(GetAward);
    }

    public void Refresh(UDAct act)
    {
        m_act = act;
        nameText.text = act.m_name;
        // Only the first task of the mission is shown and checked anywhere in this card.
        taskNameText.text = act.m_mission.m_tasks[0].m_Name;
        tagText.text = act.m_description;

        if (!string.IsNullOrEmpty(act.m_pic))
        {
            picImage.sprite = IconManager.Instance.GetSpriteByImgName(act.m_pic);
            picImage.SetNativeSize();
        }

        // At most one of the three buttons is visible: to-do, claimable or already claimed; any
        // other state value hides all three.
        m_gotoButton.gameObject.SetActive((int)act.m_mission.m_tasksStates[0] == (int)EN_MisState.UnFinish);
        m_getButton.gameObject.SetActive((int)act.m_mission.m_tasksStates[0] == (int)EN_MisState.Finish);
        m_gotButton.gameObject.SetActive((int)act.m_mission.m_tasksStates[0] == (int)EN_MisState.Got);

        m_act.m_rewards.TryGetValue(m_act.m_rewardNum, out m_awards);
        // Refresh is also called after a claim, so this re-enables the button that GetAward
        // disabled.
        m_getButton.interactable = true;
    }

    public void GetAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        HttpUtility.Instance.HttpRequestTime(3, false, true, OnRquestTime);
        // Disabled while the time request is pending so repeated taps send one request; every
        // callback path re-enables it.
        m_getButton.interactable = false;
    }

    void OnRquestTime(object obj)
    {
        // A non-null result is the server time as a string; null means the request failed and only
        // the reconnect dialog is shown.
        if (obj != null)
        {
            m_getButton.interactable = true;
            DateTime siNow = HttpUtility.StrToDateTime((string)obj);
            DateTime beginTime = Convert.ToDateTime(m_act.m_beginTime);
            DateTime endTime = Convert.ToDateTime(m_act.m_endTime);
            if (UDActMgr.CheckNetTimeByTask(m_act.m_mission.m_tasks[0].m_cdtType, siNow))
            {
                // Both the task-specific check and a same-calendar-day match between server and
                // device are required; failing either falls through to the clock-out-of-sync
                // dialog.
                if (siNow.Date == DateTime.Now.Date)
                {
                    // Both ends are inclusive: a server time exactly equal to m_endTime gives
                    // Compare 0 and still counts as inside the window.
                    if (DateTime.Compare(siNow, beginTime) >= 0 && DateTime.Compare(siNow, endTime) <= 0)
                    {
                        if (m_act.m_mission.m_tasksStates[0] == (int)EN_MisState.Finish)
                        {
                            // The state becomes Got before rewards are added, so the Refresh below
                            // shows the claimed button.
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
                    // Returning here keeps the success and expired paths from also reaching the
                    // clock-out-of-sync dialog below.
                    return;
                }
            }
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "本地时间和服务器时间不同步\n\n请修改本地时间后重试");
        }
        else
        {
            m_getButton.interactable = true;
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "请联网重新领取", "联网失败");
        }
    }
}
