/*
 * Binds a row to the RankManager power stage at an index and claims its rewards. UpdateUI must run
 * before any click, because GetAward reuses the rewards and index it stored. The stage state is
 * read from RankManager on every call, so the row always shows and checks the current state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One row of the endless-mode wave rewards (RankPowerStage): the stage's text, its rewards and
/// its state. A reached stage's get button grants the rewards and marks the stage claimed
/// (RankManager.GetPowerStage).
/// </summary>
public class PowerStageItem : MonoBehaviour
{
    Text m_describeText;
    Button m_getButton;
    GameObject m_gotImage;
    GameObject m_lockImage;
    List<AwardItem> m_awardItems = new List<AwardItem>();
    Transform m_awardGrid;

    GameDefine.ObjectInfo[] m_rewards;
    int m_index;

    void Awake()
    {
        Transform trans = transform;
        m_describeText = trans.Find("describeText").GetComponent<Text>();
        m_getButton = trans.Find("GetButton").GetComponent<Button>();
        m_gotImage = trans.Find("GotImage").gameObject;
        m_lockImage = trans.Find("LockImage").gameObject;
        m_awardGrid = trans.Find("AwardGrid");
        // Inactive items are included so that hidden slots from an earlier refresh are reused.
        m_awardItems.AddRange(m_awardGrid.GetComponentsInChildren<AwardItem>(true));
        m_getButton.onClick.AddListener(GetAward);
    }

    public void UpdateUI(GameDefine.ObjectInfo[] rewards, int index)
    {
        m_rewards = rewards;
        m_index = index;
        ST_POWERSTAGE stage = RankManager.Instance.PowerStages[index];
        m_describeText.text = stage.m_describe;

        // The pool grows by cloning the first slot. Two slots and four rewards add two clones. If
        // the grid has no AwardItem, nothing is cloned.
        while (m_awardItems.Count < rewards.Length && m_awardItems.Count > 0)
        {
            GameObject go = Instantiate(m_awardItems[0].gameObject) as GameObject;
            go.transform.SetParent(m_awardGrid, false);
            m_awardItems.Add(go.GetComponent<AwardItem>());
        }
        for (int i = 0; i < m_awardItems.Count; i++)
        {
            // Slots beyond the reward count are hidden, not destroyed.
            bool used = i < rewards.Length;
            m_awardItems[i].gameObject.SetActive(used);
            if (used)
            {
                m_awardItems[i].UpdateUI(rewards[i]);
            }
        }

        // States are compared as ints, and at most one of the three markers shows.
        int state = (int)stage.m_state;
        m_getButton.gameObject.SetActive(state == (int)EN_AWARDSTATE.e_CanGet);
        m_gotImage.SetActive(state == (int)EN_AWARDSTATE.e_AlreadyGet);
        m_lockImage.SetActive(state == (int)EN_AWARDSTATE.e_CanNotGet);
    }

    void GetAward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        ST_POWERSTAGE stage = RankManager.Instance.PowerStages[m_index];
        // This re-checks the live state so that a repeated click cannot claim twice.
        if ((int)stage.m_state != (int)EN_AWARDSTATE.e_CanGet)
        {
            return;
        }
        // The stage is marked claimed before the rewards are added.
        RankManager.Instance.GetPowerStage((int)stage.m_wave);
        for (int i = 0; i < m_rewards.Length; i++)
        {
            AddObjectManager.Instance.AddObjectByObjectInfo(m_rewards[i], 0);
        }
        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomGet, "领取成功", false);
        // Redrawing swaps the button for the claimed image. PLAYERDATACHANGE lets other views
        // refresh their totals.
        UpdateUI(m_rewards, m_index);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }
}
