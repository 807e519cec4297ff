/*
 * Shows one task of a UDAct by index and claims its reward after a server-time check. Refresh
 * chooses which of the three buttons shows from the task state and looks up the reward list.
 * GetAward asks HttpUtility for the server time and disables the get button until OnRquestTime
 * answers. The reply must match the task's time condition, the local date and the activity window
 * before Finish becomes Got and rewards are granted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One task row of a multi-task activity page (ActModeTwelve): the task's name and state, and its
/// reward group (index + 1), which the get button grants once the server time confirms the
/// activity is running.
/// </summary>
public class UIOneTaskItem : MonoBehaviour
{
    Text m_nameText;
    Button m_gotoButton;
    Button m_getButton;
    Button m_gotButton;

    UDAct m_act;
    int m_index;
    List<GameDefine.ObjectInfo> m_awards = null;

    void Awake()
    {
        Transform trans = transform;
        m_nameText = trans.Find("nameText").GetComponent<Text>();
        m_gotoButton = trans.Find("GotoButton").GetComponent<Button>();
        m_getButton = trans.Find("GetButton").GetComponent<Button>();
        m_gotButton = trans.Find("GotButton").GetComponent<Button>();
        m_getButton.onClick.AddListener(GetAward);
    }

    public void Refresh(UDAct act, int index)
    {
        m_act = act;
        m_index = index;
        // The index must be valid for both the task list and the task states.
        m_nameText.text = act.m_mission.m_tasks[index].m_Name;

        int state = (int)act.m_mission.m_tasksStates[index];
        m_gotoButton.gameObject.SetActive(state == (int)EN_MisState.UnFinish);
        m_getButton.gameObject.SetActive(state == (int)EN_MisState.Finish);
        m_gotButton.gameObject.SetActive(state == (int)EN_MisState.Got);

        // Reward groups are keyed from 1, so task 0 uses group 1. A missing group leaves m_awards
        // null and the claim grants nothing.
        m_act.m_rewards.TryGetValue(index + 1, out m_awards);
        // Every refresh makes the get button clickable again.
        m_getButton.interactable = true;
    }

    void GetAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        HttpUtility.Instance.HttpRequestTime(3, false, true, OnRquestTime);
        // The button stays disabled until the time reply arrives, which blocks a second request.
        m_getButton.interactable = false;
    }

    void OnRquestTime(object obj)
    {
        // Re-enabling comes before the checks, so any failed check still allows a retry.
        m_getButton.interactable = true;
        if (obj == null)
        {
            // A null reply means the time request failed.
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "请联网重新领取", "联网失败");
            return;
        }
        DateTime siNow = HttpUtility.StrToDateTime((string)obj);
        DateTime beginTime = Convert.ToDateTime(m_act.m_beginTime);
        DateTime endTime = Convert.ToDateTime(m_act.m_endTime);
        // The server time must pass the task's condition check and fall on the same calendar day
        // as the local clock.
        if (!UDActMgr.CheckNetTimeByTask(m_act.m_mission.m_tasks[m_index].m_cdtType, siNow) || siNow.Date != DateTime.Now.Date)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "本地时间和服务器时间不同步\n\n请修改本地时间后重试");
            return;
        }
        // The window includes both ends: a server time equal to the begin or end time passes.
        if (DateTime.Compare(siNow, beginTime) < 0 || DateTime.Compare(siNow, endTime) > 0)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "活动已过期");
            return;
        }
        // The state is checked again, so a reply for a task no longer at Finish grants nothing.
        if (m_act.m_mission.m_tasksStates[m_index] == (int)EN_MisState.Finish && m_awards != null)
        {
            // The task is marked Got before any reward is added.
            m_act.m_mission.m_tasksStates[m_index] = (int)EN_MisState.Got;
            for (int i = 0; i < m_awards.Count; i++)
            {
                AddObjectManager.Instance.AddObjectByObjectInfo(m_awards[i], UmaEnvir.UmaResourceDecType.ActiveReward);
            }
            // If weapons are among the rewards, the weapon tip shows instead of the generic popup.
            int[] _idArray = BuyManager.GetInstance().GoodIsHaveWeapon(m_awards);
            if (_idArray.Length > 0)
            {
                PushManager.PushWeaponTip(_idArray, EN_WEAPONTIPTYPE.e_GetSuccess);
            }
            else
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomGet, "领取成功", false);
            }
        }
        // The refresh runs whether or not a reward was granted.
        Refresh(m_act, m_index);
        UDActMgr.Instance.RefreshTaskState();
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }
}
