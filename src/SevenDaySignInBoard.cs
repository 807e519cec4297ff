/*
 * Runs a seven-day sign-in board. Each time it is enabled, GetData reads the saved sign-in day and
 * date, builds seven SevenDayData entries from the sign_in_award table, and RefreshUI pushes them
 * to the slots and the collect button. Pressing collect fetches the server time, and OnGetNetTime
 * calls Collect only when the device date matches the server date and is later than the saved
 * sign-in date. Collect saves progress, grants the entry for m_curDay and rebuilds the board, so
 * it relies on the m_curDay and m_dataList left by the last GetData.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class SevenDayItem : MonoBehaviour
{
    
    private Text m_nameT;
    private Image m_itemImage;
    private Image m_panelBoard;
    private GameObject m_exchanged;
    
    
    void Awake()
    {
        m_nameT = transform.Find("NumT").GetComponent(typeof(Text)) as Text;
        m_itemImage = transform.Find("Icon").GetComponent(typeof(Image)) as Image;
        m_panelBoard = transform.GetComponent(typeof(Image)) as Image;
        m_exchanged = transform.Find("Collected").gameObject;
    }
    /// <summary>
    /// Awake is called here so the child references exist even if Unity has not yet run Awake on
    /// this slot. Weapon rewards get the highlighted board sprite, and every other type gets the
    /// normal one.
    /// </summary>
    public void RefreshUI(SevenDayData _data, bool _isCurDay = false)
    {
        Awake();
        m_nameT.text = _data.Name;
        m_itemImage.sprite = IconManager.Instance.GetSpriteByImgName(_data.IconName);
        m_itemImage.SetNativeSize();
        m_exchanged.SetActive(_data.Collected);
        if(_data.ItemType != GameDefine.EN_ObjectType.ObjectWeapen)
            m_panelBoard.sprite = IconManager.Instance.GetSpriteByImgName("Activities/SevenDay/SignInBoard");
        else
            m_panelBoard.sprite = IconManager.Instance.GetSpriteByImgName("Activities/SevenDay/SignInBoardCur");
    }
}

/// <summary>
/// One slot's reward. Day holds the table's reward_day, which can come from a later row after the
/// weapon swap in GetData.
/// </summary>
public class SevenDayData
{
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt Day = 0;
    public GameDefine.EN_ObjectType ItemType;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt ItemID = 0;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt Num = 0;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredString IconName = String.Empty;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredString Name = String.Empty;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool Collected = false;
}

public class SevenDaySignInBoard : MonoBehaviour
{
    private Button m_collectButton;
    private Button m_closeButton;
    private Text m_collectT;
    private SevenDayItem[] m_items;
    private SevenDayGetBoard m_getBoard;

    private List<SevenDayData> m_dataList;
    /// <summary>
    /// m_curDay is the saved day plus one on a later date, otherwise the saved day. Collect reads
    /// entry m_curDay - 1.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_curDay = 0;
    /// <summary>
    /// Result of DateTime.CompareTo between today and the saved sign-in date: 1 for a later day, 0
    /// for the same day, -1 for an earlier one.
    /// </summary>
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_dateSpan = 0;
    
    /// <summary>
    /// Reward days on which a weapon was already granted here, parsed by GetWpnCompatibleDay.
    /// </summary>
    private List<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> m_wpnDayList;
    
    // Use this for initialization
    void Awake()
    {
        m_collectButton = transform.Find("PanelBoard/CollectButton").GetComponent(typeof(Button)) as Button;
        m_closeButton = transform.Find("TitleBoard/CloseButton").GetComponent(typeof(Button)) as Button;
        m_collectT = transform.Find("PanelBoard/CollectButton/Text").GetComponent(typeof(Text)) as Text;
        m_getBoard = transform.Find("GetBoard").GetComponent(typeof(SevenDayGetBoard)) as SevenDayGetBoard;
        m_items = new SevenDayItem[7];
        for (int i = 0; i < m_items.Length; i++)
        {
            m_items[i] = transform.Find("PanelBoard/SignInBoard/Item" + (i + 1)).GetComponent(typeof(SevenDayItem)) as SevenDayItem;
        }

        m_dataList = new List<SevenDayData>();

        m_collectButton.onClick.AddListener(
            delegate
            {
                // The button never grants anything directly; OnGetNetTime decides after the server
                // replies.
                NetUtil.Instance.GetNetTime(OnGetNetTime, 2, true);
            });
        
        m_closeButton.onClick.AddListener(
            delegate
            {
                Destroy(transform.parent.gameObject);
            });
    }

    private void OnDestroy()
    {
        m_collectButton.onClick.RemoveAllListeners();
        
        m_closeButton.onClick.RemoveAllListeners();
    }

    void OnEnable()
    {
        // Rebuilding on each enable keeps the slots in step with the saved progress.
        GetData();
    }

    private void GetData()
    {
        if (SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock((int)ModeData.SevenDay))
        {
            GlobalData.m_inGame = true;
        }
        
        GetWpnCompatibleDay();
        // Formatting both dates to year/month/day and parsing them back drops the time of day.
        // Signing in at 23:00 and reopening at 01:00 the next day therefore gives 1.
        m_dateSpan = Convert.ToDateTime(DateTime.Now.ToString("yyyy/MM/dd")).CompareTo(Convert.ToDateTime(SaveManager.Instance.LoadSignInDate().ToString("yyyy/MM/dd")));
        // Example: a saved day of 2 with a later date gives 3, and on the same date it stays 2.
        m_curDay = m_dateSpan >= 1 ? (ObscuredInt)(SaveManager.Instance.LoadSignInDay() + 1) : SaveManager.Instance.LoadSignInDay();

        m_dataList.Clear();

        for (int i = 1; i <= m_items.Length; i++)
        {
            ObscuredInt t_id = i;
            
            SevenDayData t_data = new SevenDayData();
            // Collected uses the slot index, not a swapped row, so slot 3 shows as collected once
            // the saved count reaches 3.
            t_data.Collected = t_id <= SaveManager.Instance.LoadSignInDay();
            t_data.ItemID = sign_in_award.Instance().getIntById(t_id.ToString(), "reward_ID");
            t_data.ItemType = (GameDefine.EN_ObjectType)sign_in_award.Instance().getIntById(t_id.ToString(), "reward_type");
            t_data.Day = sign_in_award.Instance().getIntById(t_id.ToString(), "reward_day");
            // A weapon the player already owns is swapped for a later row with the same
            // reward_day, unless that day is in m_wpnDayList.
            if (t_data.ItemType == GameDefine.EN_ObjectType.ObjectWeapen)
            {
                ObscuredBool t_isGetInDay = false;
                if (m_wpnDayList.Count != 0)
                {
                    for (int j = 0; j < m_wpnDayList.Count; j++)
                    {
                        if (t_data.Day == m_wpnDayList[j])
                        {
                            t_isGetInDay = true;
                            break;
                        }
                    }
                }
                
                if (GunDataManager.Instance.GetSameGun(t_data.ItemID) >= 1 && !t_isGetInDay)
                {
                    // Example: Day 3 with row 9 holding reward_day 3 sets t_id to 9, so Num, the
                    // icon and the name below come from row 9. If no row matches, the weapon
                    // stays.
                    for (int j = t_data.Day + 1; j <= sign_in_award.Instance().num(); j++)
                    {
                        int t_wpnDay = sign_in_award.Instance().getIntById(j.ToString(), "reward_day");

                        if (t_wpnDay == t_data.Day)
                        {
                            t_id = j;
                            t_data.ItemID = sign_in_award.Instance().getIntById(t_id.ToString(), "reward_ID");
                            t_data.ItemType = (GameDefine.EN_ObjectType)sign_in_award.Instance().getIntById(t_id.ToString(), "reward_type");
                            t_data.Day = sign_in_award.Instance().getIntById(t_id.ToString(), "reward_day");
                            break;
                        }
                    }
                }
            }
            
            t_data.Num = sign_in_award.Instance().getIntById(t_id.ToString(), "reward_number");
            t_data.IconName = sign_in_award.Instance().getById(t_id.ToString(), "img");
            t_data.Name = sign_in_award.Instance().getById(t_id.ToString(), "text"); 
            m_dataList.Add(t_data);
        }
        RefreshUI();
    }

    private void RefreshUI()
    {
        // Collecting is open only on a later date than the last sign-in and while fewer than seven
        // days are saved.
        if (m_dateSpan >= 1 && SaveManager.Instance.LoadSignInDay() < 7)
            m_collectButton.interactable = true;
        else
            m_collectButton.interactable = false;

        m_collectT.text = m_collectButton.interactable ? "领取奖励" : "今日已领取";

        for (int i = 0; i < m_dataList.Count; i++)
        {
            m_items[i].RefreshUI(m_dataList[i]);
        }
    }

    void OnGetNetTime(uint cmd, byte[] content)
    {
        // RetCode 0 means success; a null reply is reported as -2 in the else branch.
        bj.GetServerTimeRes gstRes = Network.PackCodec.Deserialize<bj.GetServerTimeRes>(content);
                
        if (gstRes != null && gstRes.RetCode == 0)
        {
            //获得服务器时间
            GlobalData.CurrentTime = HttpUtility.StrToDateTime(gstRes.cur_timestamp_ins.ToString());
            GlobalData.isCurrentTime = true;
                    
            // If the device date differs from the server date, a warning is shown and nothing is
            // granted.
            if (DateTime.Now.Date != GlobalData.CurrentTime.Date)
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "本地时间和服务器时间不同步\n\n请勿修改本地时间！");
            }
            else
            {
                // The new-day check still compares local dates. On the same or an earlier date it
                // warns and reloads the board.
                int dateSpan = Convert.ToDateTime(DateTime.Now.ToString("yyyy/MM/dd")).CompareTo(Convert.ToDateTime(SaveManager.Instance.LoadSignInDate().ToString("yyyy/MM/dd")));
                if (dateSpan >= 1)
                {
                    Collect();
                }
                else
                {
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "今日已领取过奖励\n\n请勿修改本地时间又改回来！");
                    GetData();
                }
            }
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(gstRes == null ? -2 : gstRes.RetCode);
        }
    }

    private void Test()
    {
        int dateSpan = Convert.ToDateTime(DateTime.Now.ToString("yyyy/MM/dd")).CompareTo(Convert.ToDateTime(SaveManager.Instance.LoadSignInDate().ToString("yyyy/MM/dd")));
        if (dateSpan >= 1)
        {
            Collect();
        }
        else
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "今日已领取过奖励\n\n请勿修改本地时间又改回来！");
            GetData();  
        }

    }
    private void Collect()
    {
        
        // Progress is saved before the grant, and m_curDay from the last GetData is unaffected.
        // The stored date is the server time once it has been fetched, otherwise the device time.
        SaveManager.Instance.SaveSignInDay();
        SaveManager.Instance.SaveSignInDate(!GlobalData.isCurrentTime ? DateTime.Now.ToString() : GlobalData.CurrentTime.ToString());
        
        GameDefine.ObjectInfo _obj = new GameDefine.ObjectInfo();
            // Example: day 3 reads m_dataList[2], which may hold a swapped row's reward.
            _obj.objectType = m_dataList[m_curDay - 1].ItemType;
            _obj.objectId = m_dataList[m_curDay - 1].ItemID;
            _obj.objectNum = m_dataList[m_curDay - 1].Num;
            
        DataReportManager.instance.SevenDay(m_curDay, PopGiftManager.SevenDayOpenMode);
            
        AddObjectManager.Instance.AddObjectByObjectInfo(_obj, 38);

        if (_obj.objectType == GameDefine.EN_ObjectType.ObjectWeapen)
        {
            // The new saved count is stored as a weapon day, and GetData later matches it against
            // each weapon slot's Day.
            SaveManager.Instance.SaveSignInWpnDay(SaveManager.Instance.LoadSignInDay());
            int[] t_gunArray = {_obj.objectId};
            PushManager.PushWeaponTip(t_gunArray, EN_WEAPONTIPTYPE.e_GetSuccess);
        }
        else
        {
            // Only non-weapon rewards open the popup; weapons use the push tip above.
            m_getBoard.Init(_obj);
        }

        DataReportManager.instance.MissionComplete(MissionDataManager.EN_MissionType.e_continueSignIn, ("第" + m_curDay.ToString() + "天"));
        
        vp_GlobalEvent.Send(EventName.REFRESH_SEVENDAY);
        
        m_collectButton.interactable = false;
        
        GetData();
    }

    private void GetWpnCompatibleDay()
    {
        m_wpnDayList = new List<ObscuredInt>();
        
        if (!String.IsNullOrEmpty(SaveManager.Instance.GetSignInWpnDay()))
        {
            // Each run of digits becomes one entry, so a string holding 3 and 5 gives [3, 5]. A
            // null or empty string leaves the list empty.
            foreach (Match match in Regex.Matches(SaveManager.Instance.GetSignInWpnDay(), @"\d+"))
            {
                m_wpnDayList.Add(int.Parse(match.Value));
            }
        }
    }
}
