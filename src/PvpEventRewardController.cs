using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using bj;

/// <summary>
/// The board of an ended PVP rank activity ("common/PvpActiveRewardBoard", from MainPopGift): the
/// player's final rank and the rewards for it. The get button grants them once and records the
/// activity as rewarded.
/// </summary>
public class PvpEventRewardController : MonoBehaviour
{
    private Text m_rankText;
    private Button m_getButton;
    private List<AwardItem> m_items = new List<AwardItem>();
    private Transform m_grid;
    private List<GoodsInfo> m_goods;
    private int m_activityId;

    void Awake()
    {
        m_rankText = transform.Find("Board/RankText").GetComponent<Text>();
        m_getButton = transform.Find("Board/GetButton").GetComponent<Button>();
        m_grid = transform.Find("Board/Grid");
        m_items.AddRange(m_grid.GetComponentsInChildren<AwardItem>(true));
        m_getButton.onClick.AddListener(GetReward);
    }

    public void Init(List<GoodsInfo> _goods, int _rank, int _activityId)
    {
        m_goods = _goods == null ? new List<GoodsInfo>() : _goods;
        m_activityId = _activityId;
        m_rankText.text = _rank.ToString();
        ShowItems(m_grid, m_items, ToObjectInfos(m_goods));
    }

    /// <summary>
    /// Shows one AwardItem of the grid per reward (the first item is copied when there are more
    /// rewards than items) and hides the rest.
    /// </summary>
    public static void ShowItems(Transform _grid, List<AwardItem> _items, GameDefine.ObjectInfo[] _infos)
    {
        while (_items.Count < _infos.Length && _items.Count > 0)
        {
            GameObject go = Instantiate(_items[0].gameObject) as GameObject;
            go.transform.SetParent(_grid, false);
            _items.Add(go.GetComponent<AwardItem>());
        }
        for (int i = 0; i < _items.Count; i++)
        {
            _items[i].gameObject.SetActive(i < _infos.Length);
            if (i < _infos.Length)
            {
                _items[i].UpdateUI(_infos[i]);
            }
        }
    }

    public static GameDefine.ObjectInfo[] ToObjectInfos(List<GoodsInfo> _goods)
    {
        GameDefine.ObjectInfo[] infos = new GameDefine.ObjectInfo[_goods.Count];
        for (int i = 0; i < _goods.Count; i++)
        {
            infos[i].objectType = (GameDefine.EN_ObjectType)_goods[i].type;
            infos[i].objectId = _goods[i].id;
            infos[i].objectNum = _goods[i].num;
        }
        return infos;
    }

    private void GetReward()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        if (!SaveManager.Instance.HasGetPvpActivityReward(m_activityId))
        {
            GameDefine.ObjectInfo[] infos = ToObjectInfos(m_goods);
            for (int i = 0; i < infos.Length; i++)
            {
                AddObjectManager.Instance.AddObjectByObjectInfo(infos[i], 0);
            }
            SaveManager.Instance.SaveGetPvpActivityReward(m_activityId);
            vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        }
        Destroy(gameObject);
    }
}
