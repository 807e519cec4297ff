/*
 * Builds the wheel data from three CSV tables in Start, then shows one wheel at a time through
 * m_curData. ShowTable switches the tabs, prize slots and luck boxes. Draw charges the cost, picks
 * prizes, raises the lucky value, refreshes the boxes and passes the results to RewardManager. Box
 * states load from PlayerPrefs with the tables and are written back by the public
 * RefreshLuckBoxState.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using static GameDefine;

/// <summary>
/// The turntable screen (MainCanvas/TurnCanvas): the wheels of the turntable table, each with its
/// prizes (lottery table) and luck boxes (luck_box table). A draw spends the wheel's NeedObjs
/// (0: one draw, 1: ten draws), picks prizes by Weight (a final reward already won gives its spare
/// reward), adds the wheel's luck to the lucky value and shows the award board, which grants.
/// A luck box opens (state 1) once the lucky value reaches its points; its state (0 locked,
/// 1 ready, 2 taken) is kept in the save under its id.
/// </summary>
public class TurnTableManager : MonoBehaviour
{
    public static TurnTableManager Instance;

    private const string STATE_KEY = "LuckBoxState_";

    private List<TurnTableData> m_tables = new List<TurnTableData>();
    private TurnTableData m_curData;
    private TurnTableItem[] m_tabs;
    private LotteryItem[] m_lotteries;
    private LuckBoxItem[] m_boxes;
    private Text m_luckText;

    void Awake()
    {
        // The last instance to wake wins. OnDestroy clears it only if it still points here.
        Instance = this;
    }

    void Start()
    {
        m_tabs = transform.Find("Tabs").GetComponentsInChildren<TurnTableItem>(true);
        m_lotteries = transform.Find("Lotteries").GetComponentsInChildren<LotteryItem>(true);
        m_boxes = transform.Find("LuckBoxes").GetComponentsInChildren<LuckBoxItem>(true);
        m_luckText = transform.Find("LuckText").GetComponent<Text>();
        // The argument indexes NeedObjs: 0 costs need_once, 1 costs need_ten.
        transform.Find("OnceButton").GetComponent<Button>().onClick.AddListener(() => Draw(0));
        transform.Find("TenButton").GetComponent<Button>().onClick.AddListener(() => Draw(1));
        LoadTables();
        // Tabs pair with wheels by position, and extras on either side are skipped. Each tab
        // handler captures its own local data.
        for (int i = 0; i < m_tabs.Length && i < m_tables.Count; i++)
        {
            TurnTableData data = m_tables[i];
            m_tabs[i].UpdateItem(data);
            m_tabs[i].GetComponent<Button>().onClick.AddListener(() => ShowTable(data));
        }
        // Start needs at least one turntable row.
        ShowTable(m_tables[0]);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    private void LoadTables()
    {
        CSVReader tables = turntable.Instance();
        for (int i = 0; i < tables.num(); i++)
        {
            TurnTableData data = new TurnTableData();
            data.ID = tables.get(i, "id");
            data.Type = tables.getInt(i, "type");
            data.NickName = tables.get(i, "name");
            data.NeedObjs = new ObjectInfo[2];
            for (int n = 0; n < 2; n++)
            {
                // The cost type is the wheel's type column cast to EN_ObjectType. Index 0 holds
                // the single-draw cost and index 1 the ten-draw cost.
                data.NeedObjs[n].objectType = (EN_ObjectType)data.Type;
                data.NeedObjs[n].objectNum = tables.getInt(i, n == 0 ? "need_once" : "need_ten");
            }
            m_tables.Add(data);
        }
        CSVReader lotteries = lottery.Instance();
        for (int i = 0; i < lotteries.num(); i++)
        {
            LotteryData item = new LotteryData();
            item.ID = lotteries.get(i, "id");
            item.PicName = lotteries.get(i, "pic");
            item.FrameName = lotteries.get(i, "frame");
            item.NickName = lotteries.get(i, "name");
            item.Weight = lotteries.getFloat(i, "weight");
            item.FinalReward = lotteries.getInt(i, "final") == 1;
            item.RewardID = lotteries.get(i, "reward_ID");
            item.SpareRewardID = lotteries.get(i, "spare_ID");
            // Every prize row must name an existing wheel id, since GetTable returns null for an
            // unknown id.
            GetTable(lotteries.get(i, "turntable")).Lotteries.Add(item);
        }
        CSVReader boxes = luck_box.Instance();
        for (int i = 0; i < boxes.num(); i++)
        {
            LuckBoxData box = new LuckBoxData();
            box.ID = boxes.get(i, "id");
            box.RequestPoint = boxes.getInt(i, "point");
            box.NickName = boxes.get(i, "name");
            box.DesName = boxes.get(i, "des");
            box.RewardID = boxes.get(i, "reward_ID");
            box.PicName = boxes.get(i, "pic");
            // A box never saved starts locked, at state 0.
            box.State = PlayerPrefs.GetInt(STATE_KEY + box.ID, 0);
            GetTable(boxes.get(i, "turntable")).LuckBoxs.Add(box);
        }
    }

    private TurnTableData GetTable(string id)
    {
        // Returns the first wheel with that id, or null.
        return m_tables.Find(t => t.ID == id);
    }

    private void ShowTable(TurnTableData data)
    {
        m_curData = data;
        for (int i = 0; i < m_tabs.Length && i < m_tables.Count; i++)
        {
            if (m_tables[i] == data)
            {
                m_tabs[i].Select();
            }
            else
            {
                m_tabs[i].CancelSelect();
            }
        }
        for (int i = 0; i < m_lotteries.Length; i++)
        {
            // Slots beyond the prize count are hidden, and prizes beyond the slot count are not
            // shown.
            m_lotteries[i].gameObject.SetActive(i < data.Lotteries.Count);
            if (i < data.Lotteries.Count)
            {
                m_lotteries[i].UpdateItem(data.Lotteries[i]);
            }
        }
        RefreshBoxes();
    }

    private void RefreshBoxes()
    {
        // The lucky value is kept per wheel Type, so wheels of the same type share it.
        float luck = SaveManager.Instance.GetLuckyValue(m_curData.Type);
        m_luckText.text = luck.ToString();
        // Type 1 reports the diamond lucky source, and any other type the gold one.
        int reason = (int)(m_curData.Type == 1 ? DataReportManager.EN_ITEMSOURCE.ITEM_DIAMONDLUCKY : DataReportManager.EN_ITEMSOURCE.ITEM_GOLDLUCKY);
        for (int i = 0; i < m_boxes.Length; i++)
        {
            if (i < m_curData.LuckBoxs.Count)
            {
                LuckBoxData box = m_curData.LuckBoxs[i];
                // Only a locked box becomes ready here. A taken box, state 2, never goes back.
                if (box.State == 0 && luck >= box.RequestPoint)
                {
                    RefreshLuckBoxState(box, 1);
                }
                m_boxes[i].UpdateItem(m_curData, box, box.State, reason);
            }
            // A box shows only once it has its data (its OnEnable reads it).
            m_boxes[i].gameObject.SetActive(i < m_curData.LuckBoxs.Count);
        }
    }

    private void Draw(int kind)
    {
        ObjectInfo need = m_curData.NeedObjs[kind];
        // Diamond-cost wheels spend diamonds and all others spend money. When the change returns
        // false, no draw happens.
        bool paid = need.objectType == EN_ObjectType.ObjectDiamond
            ? PlayerDataManager.GetInstance().DiamondsChange(-need.objectNum)
            : PlayerDataManager.GetInstance().MoneyChange(-need.objectNum);
        if (!paid)
        {
            return;
        }
        // Any kind other than 0 draws ten.
        int count = kind == 0 ? 1 : 10;
        List<LotteryData> draws = new List<LotteryData>();
        for (int i = 0; i < count; i++)
        {
            draws.Add(Pick());
        }
        // The gain is the wheel's luck column times the draw count: luck 5 over ten draws gives
        // 50.
        SaveManager.Instance.SaveLuckyValue(m_curData.Type, turntable.Instance().getIntById(m_curData.ID, "luck") * count);
        RefreshBoxes();
        // Gold wheels always report the gold ten-draw source, even for single draws. Diamond
        // wheels report by kind.
        DataReportManager.EN_ITEMSOURCE reason = m_curData.Type != 1 ? DataReportManager.EN_ITEMSOURCE.ITEM_GOLDLOTTERYTEN
            : kind == 0 ? DataReportManager.EN_ITEMSOURCE.ITEM_DIAMONDLOTTERYONCE : DataReportManager.EN_ITEMSOURCE.ITEM_DIAMONDLOTTERYTEN;
        RewardManager.ShowTenReward(draws, m_curData.NickName, (int)reason);
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
    }

    /// <summary>
    /// A prize by Weight; a final reward is won once per lucky-value round (ResetLuckValue clears
    /// it), after that its spare reward is given.
    /// </summary>
    private LotteryData Pick()
    {
        float total = 0;
        m_curData.Lotteries.ForEach(l => total += l.Weight);
        // Weighted pick: with weights 1 and 3 the total is 4. A roll of 2.5 fails the first item,
        // leaves 1.5, and 1.5 < 3 picks the second. The last prize is the default when no item
        // matches.
        float roll = Random.Range(0f, total);
        LotteryData picked = m_curData.Lotteries[m_curData.Lotteries.Count - 1];
        foreach (LotteryData item in m_curData.Lotteries)
        {
            if (roll < item.Weight)
            {
                picked = item;
                break;
            }
            roll -= item.Weight;
        }
        if (!picked.FinalReward)
        {
            return picked;
        }
        // The won flag is kept per wheel Type in DefaultSave and set on the first win.
        if (DefaultSave.Inst.AppendKey("GetFinalReward").AppendKey(m_curData.Type).GetInt(0) == 0)
        {
            DefaultSave.Inst.AppendKey("GetFinalReward").AppendKey(m_curData.Type).SaveInt(1);
            return picked;
        }
        // The spare copy carries only ID, NickName and the spare reward id. Picture, frame and
        // weight stay unset.
        LotteryData spare = new LotteryData();
        spare.ID = picked.ID;
        spare.NickName = picked.NickName;
        spare.RewardID = picked.SpareRewardID;
        return spare;
    }

    public void RefreshLuckBoxState(LuckBoxData data, int state)
    {
        data.State = state;
        // The state is written to PlayerPrefs at once, keyed by the box id.
        PlayerPrefs.SetInt(STATE_KEY + data.ID, state);
    }
}
