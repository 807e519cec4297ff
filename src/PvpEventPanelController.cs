/*
 * Fills the panel with the player's PVP rank and score and the activity's reward list, both
 * fetched through PvpRankActivityManager callbacks. Init first resets the texts to defaults so a
 * reopened panel does not keep old values. Each reply then updates only its own part of the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using bj;

/// <summary>
/// The PVP rank activity panel ("common/PvpActivityPanel", opened by
/// PvpRankActivityManager.ShowActivityPanel): Init asks the server for the player's rank and the
/// activity's rewards and shows them; the close button hides RootObj.
/// </summary>
public class PvpEventPanelController : MonoBehaviour
{
    public GameObject RootObj;

    private Text m_rankText;
    private Text m_scoreText;
    private Transform m_grid;
    private List<AwardItem> m_items = new List<AwardItem>();

    void Awake()
    {
        // Without an assigned root, closing hides this object's whole top-level hierarchy.
        if (RootObj == null)
        {
            RootObj = transform.root.gameObject;
        }
        m_rankText = transform.Find("RankText").GetComponent<Text>();
        m_scoreText = transform.Find("ScoreText").GetComponent<Text>();
        m_grid = transform.Find("Grid");
        m_items.AddRange(m_grid.GetComponentsInChildren<AwardItem>(true));
        transform.Find("CloseButton").GetComponent<Button>().onClick.AddListener(Close);
    }

    public void Init()
    {
        m_rankText.text = "无排名";
        m_scoreText.text = "0";
        PvpRankActivityManager.RequestPlayerRank(OnPlayerRank, OnError);
        PvpRankActivityManager.RequestActivityRewards(PvpRankActivityManager.PvpActivityType, PvpRankActivityManager.PvpActivityId, OnRewards, OnError);
    }

    private void OnPlayerRank(RankInfo _info)
    {
        // A rank of 0 or below gets the same no-rank text that Init sets.
        m_rankText.text = _info.rank > 0 ? _info.rank.ToString() : "无排名";
        m_scoreText.text = _info.score.ToString();
    }

    private void OnRewards(List<GoodsInfo> _goods, int _rank)
    {
        // A null reward list becomes an empty one before it is converted and shown.
        GameDefine.ObjectInfo[] infos = PvpEventRewardController.ToObjectInfos(_goods == null ? new List<GoodsInfo>() : _goods);
        PvpEventRewardController.ShowItems(m_grid, m_items, infos);
    }

    private void OnError(int _code)
    {
        // Each failing request reports its own error code.
        PopUiManager.GetInstance().ShowNetError(_code);
    }

    private void Close()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        RootObj.SetActive(false);
    }
}
