/*
 * Shows the online-time reward list, with one cloned item per saved online state, each showing its
 * reward, remaining time and claim state. Awake builds every item once. OnEnable wires the close
 * button and paints the current states. Update then refreshes every item about once per second
 * from SaveManager's online time, so the counters keep running while the panel is open.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using static GameDefine;
using bj;
using pvp;

public class OnlineUI : MonoBehaviour
{
    private ActivityItem m_item;

    private Button m_closeButton;

    private int[] m_rewardsArray;

    private GridLayoutGroup m_grid;

    private ActivityItem[] m_itemArray;
    private GameObject go;

    private float m_beginTime;

    private float m_intervalTime = 0.99f;

    void Awake()
    {
        // The current online data is saved before it is loaded, so the load that follows reads
        // back what was just written.
        SaveManager.Instance.SaveOnlineData();
        SaveManager.Instance.LoadOnlineData();

        m_item = transform.Find("ActivityItem").GetComponent<ActivityItem>();
        m_item.gameObject.SetActive(false);
        m_grid = transform.Find("scrollrect/grid").GetComponent<GridLayoutGroup>();
        m_closeButton = transform.Find("CloseBtn").GetComponent<Button>();

        m_rewardsArray = new int[online_time_reward.Instance().num()];
        // Config rows are keyed by 1-based id strings, so row "1" fills slot 0, row "2" fills slot
        // 1, and so on.
        for (int i = 1; i <= m_rewardsArray.Length;++i )
        {
            m_rewardsArray[i - 1] = online_time_reward.Instance().getIntById(i.ToString(), "reward_ID");
        }
        m_itemArray = new ActivityItem[SaveManager.Instance.OnlineStates.Length];
        for (int i = 0; i < m_itemArray.Length;++i)
        {
            m_itemArray[i] = CreateItem();
            m_itemArray[i].CreateAward(m_rewardsArray[i]);
        }
    }

    /// <summary>
    /// Clones the hidden template under the grid and resets its local transform, so the layout
    /// group alone decides where the item sits.
    /// </summary>
    private ActivityItem CreateItem()
    {
        go = Instantiate(m_item.gameObject) as GameObject;
        go.SetActive(true);
        go.transform.SetParent(m_grid.transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;

        ActivityItem goActivityItem = go.GetComponent<ActivityItem>();
        return goActivityItem;
    }

    //从未领取――>可领取――>已领取
    void OnEnable()
    {
        // Starting from the main UI's timer keeps the one-second tick in phase instead of
        // restarting it on every open.
        m_beginTime = MainUiControl.m_beginTime;
        // OnDisable removes all listeners, so reopening the panel does not stack duplicate close
        // handlers.
        m_closeButton.onClick.AddListener(CloseUI);

        for (int i = 0; i < m_itemArray.Length;++i )
        {
            m_itemArray[i].UpdateUI((int)SaveManager.Instance.OnlineStates[i], i);
        }
    }

    void OnDisable()
    {
        m_closeButton.onClick.RemoveAllListeners();
    }

    private void CloseUI()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        gameObject.SetActive(false);
    }

    void Update()
    {
        m_beginTime += Time.deltaTime;
        // The timer is reset to zero rather than reduced by the interval, so each refresh waits at
        // least 0.99 s. Remaining time is the item's condition minus total online time; for
        // example 600 − 450 gives 150.
        if (m_beginTime > m_intervalTime)
        {
            m_beginTime = 0.0f;
            for (int i = 0; i < m_itemArray.Length; ++i)
            {
               
                m_itemArray[i].UpdateTime(SaveManager.Instance.m_onlineCondition[i] - SaveManager.Instance.OnlineTime);
                m_itemArray[i].UpdateUI((int)SaveManager.Instance.OnlineStates[i], i);
            }
        }
    }
}
