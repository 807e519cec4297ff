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
        m_rankText.text = _info.rank > 0 ? _info.rank.ToString() : "无排名";
        m_scoreText.text = _info.score.ToString();
    }

    private void OnRewards(List<GoodsInfo> _goods, int _rank)
    {
        GameDefine.ObjectInfo[] infos = PvpEventRewardController.ToObjectInfos(_goods == null ? new List<GoodsInfo>() : _goods);
        while (m_items.Count < infos.Length && m_items.Count > 0)
        {
            GameObject go = Instantiate(m_items[0].gameObject) as GameObject;
            go.transform.SetParent(m_grid, false);
            m_items.Add(go.GetComponent<AwardItem>());
        }
        for (int i = 0; i < m_items.Count; i++)
        {
            m_items[i].gameObject.SetActive(i < infos.Length);
            if (i < infos.Length)
            {
                m_items[i].UpdateUI(infos[i]);
            }
        }
    }

    private void OnError(int _code)
    {
        PopUiManager.GetInstance().ShowNetError(_code);
    }

    private void Close()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        RootObj.SetActive(false);
    }
}
