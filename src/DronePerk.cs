/*
 * Shows one perk slot of a drone and lets the player re-roll it for diamonds. getData stores the
 * drone ID, level and slot number. RefreshUI then either shows a lock message, when the drone
 * level is below the slot's pupils_lock value in uac, or loads the perk ID saved in PlayerPrefs,
 * rolling a B-level perk the first time. The reset button either asks for confirmation in a popup,
 * whose answer returns on the CUSTOM_CONFIRM event, or calls ConfirmReset directly. RefreshCost
 * recolors the cost whenever player data changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DronePerk : MonoBehaviour {

    private Text   m_name;                                  //名称
    private Text   m_des;                                   //描述
    private Text   m_costNum;                               //重置消耗钻石数
    private Text   m_levelText;                             //描述等级颜色
    private Text   m_lockText;                              //描述影响重置状态文本
    private GameObject m_lock;                              //锁
    private Button m_resetButton;                           //重置按钮
    private string m_perkID;                                //珍珠ID
    private int    m_cost;                                  //重置消耗量
    private int    m_droneID;                               //无人机ID
    private int    m_droneLevel;                            //无人机等级
    private int    m_perkNum;                               //无人机珍珠编号

	void Awake () {
        m_name = transform.Find("Name").GetComponent<Text>();
        m_des = transform.Find("Des").GetComponent<Text>();
        m_costNum = transform.Find("ResetButton/ResetNum").GetComponent<Text>();
        m_levelText = transform.Find("Level").GetComponent<Text>();
        m_lockText= transform.Find("Lock/LockText").GetComponent<Text>();
        m_lock = transform.Find("Lock").gameObject;
        m_resetButton = transform.Find("ResetButton").GetComponent<Button>();
	}

    void OnEnable()
    {
        // Every enabled slot listens to CUSTOM_CONFIRM, so ConfirmReset filters on the slot number
        // it receives.
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, RefreshCost);
        vp_GlobalEvent<int>.Register(EventName.CUSTOM_CONFIRM, ConfirmReset);
        m_resetButton.onClick.AddListener(OnReset);
    }

    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, RefreshCost);
        vp_GlobalEvent<int>.Unregister(EventName.CUSTOM_CONFIRM, ConfirmReset);
        m_resetButton.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// 传入引导参数
    /// </summary>
    /// <param name="_droneID"></param>
    /// <param name="_droneLevel"></param>
    /// <param name="_perkNum"></param>
    public void getData(int _droneID, int _droneLevel, int _perkNum)
    {
        m_droneID = _droneID;
        m_droneLevel = _droneLevel;
        m_perkNum = _perkNum;
        
        RefreshUI();
    }
    /// <summary>
    /// 刷新UI
    /// </summary>
    public void RefreshUI()
    {
        // getData can arrive before Unity has run Awake, so the widget lookup runs here while the
        // fields are still empty.
        if (m_resetButton == null)
        {
            Awake();
        }
        int levelRequest = uac.Instance().getIntById(m_droneID.ToString(), string.Format("pupils_lock_{0}", m_perkNum));
        if (m_droneLevel < levelRequest)
        {
            ShowDes(false);
            m_lockText.text = string.Format("需要无人机达到{0}级解锁",levelRequest);
        }
        else
        {
            ShowDes(true);
            // The key joins the drone ID and slot number, e.g. drone 3 with slot 2 gives
            // "DronePerk32"; an empty result means no perk has been stored yet.
            m_perkID = PlayerPrefs.GetString("DronePerk" + m_droneID.ToString() + m_perkNum.ToString());
            if(string.IsNullOrEmpty(m_perkID))
            {
                RandomPerk(true);
                PlayerPrefs.SetString("DronePerk" + m_droneID.ToString() + m_perkNum.ToString(), m_perkID);
            }
            Reset(m_perkID);
            RefreshCost();
        }
    }

    private void OnReset()
    {
        // The balance is only checked here; IsDiamondEnough takes m_cost in ConfirmReset, after
        // the confirm popup is answered.
        if (m_cost <= PlayerDataManager.GetInstance().Diamonds)
        {
            // IDs 11 to 15 are the top group, so re-rolling them goes through the confirm popup,
            // which carries m_perkNum back to ConfirmReset.
            if(int.Parse(m_perkID) > 10 && int.Parse(m_perkID) <= 15)
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomConfirm, "您已获得最高级'S级'潜能，确定重置吗？", false, m_perkNum);

            }
            else
            {
                ConfirmReset(m_perkNum);
            }
        }
        else
        {
            PopUiManager.GetInstance().ShowDiamondGift(m_cost);
        }
        RefreshCost();
    }

    private void ConfirmReset(int _id)
    {
        if (_id != m_perkNum) return;
        // If IsDiamondEnough returns false, the gift popup opens and the current perk is kept.
        if (!DroneLevelManager.Instance.IsDiamondEnough(m_cost))
        {
            PopUiManager.GetInstance().ShowDiamondGift(m_cost);
            return;
        }
        // The re-roll draws from every row, and its result is stored under the same key that
        // RefreshUI reads.
        RandomPerk(false);
        PlayerPrefs.SetString("DronePerk" + m_droneID.ToString() + m_perkNum.ToString(), m_perkID);
        #region 数据统计
        DataReportManager.instance.useDiamond(BuyManager.EN_KindType.e_DroneRefreshPerk, m_cost, PlayerDataManager.GetInstance().GoldMoney - m_cost);       //花费钻石至数据统计
        #endregion
        Reset(m_perkID);
    }

    private void Reset(string _perkID)
    {
        string pearlColor = string.Empty;
        // IDs 1 to 5 are green, 6 to 10 blue and any higher ID purple; the chosen format wraps
        // both the level and the description.
        if (int.Parse(_perkID) <= 5)
        {
            pearlColor = "<color=#00FF00>{0}</color>";
        }else if (int.Parse(_perkID) <= 10)
        {
            pearlColor = "<color=#02B9F6>{0}</color>";
        }
        else
        {
            pearlColor = "<color=#DC51FF>{0}</color>";
        }
        string levelColor = uac_pupils.Instance().getById(_perkID, "pupils_lv");
        m_levelText.text = string.Format(pearlColor, levelColor);
        // The description ends with pupils_nub as a percentage, e.g. 0.5 becomes "50%".
        string perkDes = uac_pupils.Instance().getById(_perkID, "pupils_describe") + (uac_pupils.Instance().getFloatById(_perkID, "pupils_nub") * 100).ToString() + "%";
        m_des.text = string.Format(pearlColor, perkDes);
        m_costNum.text = uac_pupils.Instance().getById(_perkID, "pupils_cost");
        // m_cost comes from the same pupils_cost column shown in the label, and it is the value
        // that OnReset, ConfirmReset and RefreshCost compare against.
        m_cost = uac_pupils.Instance().getIntById(_perkID, "pupils_cost");
    }

    private void ShowDes(bool _show)
    {
        // The lock and the perk widgets are shown in turn: whichever side is not shown is hidden.
        m_lock.gameObject.SetActive(!_show);
        m_levelText.gameObject.SetActive(_show);
        m_des.gameObject.SetActive(_show);
        m_resetButton.gameObject.SetActive(_show);
    }

    private void RandomPerk(bool _firstPerk)
    {
        string randomPerk = null;
        // The first pass sums weights, counting only B-level rows on a first roll; Random.Range
        // with ints excludes the upper bound, so the roll falls in 0 to totalWeight - 1.
        int totalWeight = 0;
        for (int i = 0; i < uac_pupils.Instance().num(); i++)
        {
            if (_firstPerk)
            {
                if(uac_pupils.Instance().get(i, "pupils_lv") == "B")
                {
                    totalWeight+= uac_pupils.Instance().getInt(i, "pupils_weight");
                }
            }
            else
            {
                totalWeight += uac_pupils.Instance().getInt(i, "pupils_weight");
            }
        }
        int random = Random.Range(0, totalWeight);
        int totalWeightIndex = 0;
        int curTotalWeight = 0;
        for (int i = 0; i < uac_pupils.Instance().num(); i++)
        {
            // Each counted row takes up its own bucket in the second pass; a first roll skips
            // non-B rows. Weights 3,5,2 give buckets [0,3), [3,8), [8,10).
            if (_firstPerk && uac_pupils.Instance().get(i, "pupils_lv") != "B") continue;
            curTotalWeight = totalWeightIndex + uac_pupils.Instance().getInt(i, "pupils_weight");
            if(random >= totalWeightIndex && random < curTotalWeight)
            {
                // Perk IDs are one-based row positions: row 0 is perk "1".
                randomPerk = (i + 1).ToString();
                break ;
            }
            totalWeightIndex += uac_pupils.Instance().getInt(i, "pupils_weight");
        }
        // If the roll repeats the current perk, it rolls again over all rows until the result
        // differs.
        if (m_perkID == randomPerk)
            RandomPerk(false);
        else
            m_perkID = randomPerk;
    }

    private void RefreshCost()
    {
        // The cost is red when it exceeds the diamond balance and white otherwise.
        if (m_cost > PlayerDataManager.GetInstance().Diamonds)
        {
            m_costNum.text = string.Format("<color=#ff0000>{0}</color>", m_cost);
        }
        else
        {
            m_costNum.text = string.Format("<color=#ffffff>{0}</color>", m_cost);
        }
    }
}
