/*
 * Runs the daily sign-in reward panel. Each open or claim first asks the server for the current
 * time, and a null reply shows a network error. The first open reads the sign_in_award_general
 * table, builds the panel from a prefab and hooks the claim button. Claim count and last claim
 * time persist in PlayerPrefs. Refresh methods choose which rows fill the cells, mark claimed days
 * and swap the yellow and gray buttons. A claim grants the next day's reward only when nothing was
 * claimed on the server's current date.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class ValentineMgr : SingletonCS<ValentineMgr>
{
    private string prefabPath;
    private UIValentine valentine;
    private List<ValentineData> configDataList;         //从表格中读出的配置数据
    private List<ValentineData> dataList;               //根据礼物id筛选出来的当前礼物数据

    private int totalFinishDay;                         //领取的天数
    private DateTime getTime;                           //领取的时间
    /// <summary>
    /// True when the stored claim date is on or after the server's date; it blocks claims and
    /// selects the gray button.
    /// </summary>
    private bool isGetToday;

	public void ShowUI()
    {
        HttpUtility.Instance.HttpRequestTime(3, false, true, OnShowUI);
        //参数【3】是情人节
    }
    

    private void OnShowUI(object obj)
    {
        if (obj == null)
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NetError, true);
            return;
        }
        DateTime currentTime = HttpUtility.StrToDateTime((string)obj);
        // A null panel reference means a panel must be built; the configuration itself is read
        // only once, since InitConfigData returns early after the first call.
        if (valentine == null)
        {
            InitConfigData();
            this.prefabPath = "PreLoadUI/valentine_ui";
            GameObject ui = Object.Instantiate(Resources.Load(this.prefabPath)) as GameObject;                                          
            this.valentine = ui.GetComponent<UIValentine>();                           
            valentine.btnGetAwardYellow.onClick.AddListener(this.GetAward);
            valentine.OnUIDestroy += CloseUI;
        }
        totalFinishDay = PlayerPrefs.GetInt("Valentine_Get_Count", 0);
        // A missing time key falls back to an early default date, so a new player can claim at
        // once; the string is parsed with the same culture-dependent format ToString used to save
        // it.
        getTime = Convert.ToDateTime(PlayerPrefs.GetString("Valentine_Get_Time", new DateTime(1970, 1, 1).ToString()));
        var time1 = getTime.ToString("yyyyMMdd");
        var time2 = currentTime.ToString("yyyyMMdd");
        // Compares eight-digit yyyyMMdd day numbers, which ignores time of day; a stored claim
        // dated later than the server date also counts as claimed.
        isGetToday = int.Parse(time1) >= int.Parse(time2);
        RefreshAllAwardInfo();
        RefreshAllAwardState();
        RefreshGetState();
        valentine.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs from the panel's destroy event; clearing the reference makes the next ShowUI build a
    /// new panel.
    /// </summary>
    private void CloseUI()
    {
        valentine.btnGetAwardYellow.onClick.RemoveAllListeners();
        valentine = null;
    }

    //发送领取奖励的请求,请求成功再领取奖励
    private void GetAward()
    {
        HttpUtility.Instance.HttpRequestTime(3, false, true, OnGetAward);
        //参数【3】是情人节
    }

    private void OnGetAward(object obj)
    {
        if (obj == null)
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NetError, true);
            return;
        }
        DateTime currentTime = HttpUtility.StrToDateTime((string)obj);
        // Checks the state computed when the panel opened, not the fresh server time; claims stop
        // once every listed day is taken.
        if (isGetToday || totalFinishDay >= dataList.Count)
        {
            return;
        }
        // The claimed-day count doubles as the index of the next reward, e.g. after two claims
        // dataList[2] is granted and the count becomes 3.
        AddObjectManager.Instance.AddObjectByObjectInfo(dataList[totalFinishDay].RewardObj, 0);
        totalFinishDay += 1;
        getTime = currentTime;
        isGetToday = true;
        PlayerPrefs.SetInt("Valentine_Get_Count", totalFinishDay);
        PlayerPrefs.SetString("Valentine_Get_Time", getTime.ToString());
        RefreshAllAwardState();
        RefreshGetState();
        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomGet, "领取成功");
        DataReportManager.instance.MissionComplete(MissionDataManager.EN_MissionType.e_activeSignIn,
            "第" + totalFinishDay.ToString() + "天");
    }

    //符合条件会替换的奖励id
    public int GetAwardId(int id)
    {
        // Substitutes another row ID when the player already owns the item tied to that reward;
        // every other ID is returned unchanged.
        if (id == 3 && SaveManager.Instance.HaveDrone(201))
            return 9;
        if (id == 7 && BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_Gaosi))
            return 8;
        return id;
    }

    public void InitConfigData()
    {
        if (configDataList == null)
        {
            configDataList = new List<ValentineData>();
            dataList = new List<ValentineData>();

            CSVReader reader = sign_in_award_general.Instance();
            for (int i = 0; i < reader.num(); i++)
            {
                ValentineData data = new ValentineData();
                data.ID = reader.getInt(i, "ID");
                data.RewardDay = reader.getInt(i, "reward_day");
                data.RewardObj = new GameDefine.ObjectInfo();
                data.RewardObj.objectType = (GameDefine.EN_ObjectType)reader.getInt(i, "reward_type");
                data.RewardObj.objectId = reader.getInt(i, "reward_ID");
                data.RewardObj.objectNum = reader.getInt(i, "reward_number");
                data.PicName = reader.get(i, "img");
                data.RewardName = reader.get(i, "text");
                configDataList.Add(data);
            }
        }
    }

    public void RefreshAllAwardInfo()
    {
        // Walks the configuration in order. A row whose ID is not substituted is kept, while a
        // substituted row is replaced by every row carrying the new ID. Filling stops at the
        // panel's cell count, but the inner break leaves only the inner loop.
        dataList.Clear();
        for (int i = 0; i < configDataList.Count; i++)
        {
            int id = GetAwardId(configDataList[i].ID);
            if (configDataList[i].ID == id)
            {
                dataList.Add(configDataList[i]);
                if (dataList.Count >= valentine.GetItemCount())
                {
                    break;
                }                
            }
            else
            {
                for (int j = 0; j < configDataList.Count; j++)
                {
                    if (id == configDataList[j].ID)
                    {
                        dataList.Add(configDataList[j]);
                        if (dataList.Count >= valentine.GetItemCount())
                        {
                            break;
                        } 
                    }
                }
            }
        }
        // Every cell is filled by index, so dataList must hold at least GetItemCount entries.
        for (int i = 0; i < valentine.GetItemCount(); i++)
        {
            valentine.SetAwardByDay
                 ((UIValentine.EN_VALENTINEDAY)i, dataList[i].PicName, dataList[i].RewardName);
        }
    }
    public void RefreshAllAwardState()
    {
        // Only switches claimed days on; cells are never reset to unclaimed here.
        for (int i = 0; i < totalFinishDay; i++)
        {
            valentine.SetAwardState((UIValentine.EN_VALENTINEDAY)i, true);
        }
    }

    public void RefreshGetState()
    {
        // Exactly one button shows: gray once today's claim is used, yellow otherwise.
        valentine.btnGetAwardGray.gameObject.SetActive(isGetToday);
        valentine.btnGetAwardYellow.gameObject.SetActive(!isGetToday);
    }
}
