/*
 * Drives one luck box button. UpdateItem stores the table, the box, the state and the reason, and
 * then Refresh redraws the button for state 0, 1 or 2 and binds one click handler. ShowReward only
 * displays the reward, and ShowGetReward displays it for claiming. While enabled, the item listens
 * for CLOSEAWARDUI; when that event carries this item's own data, the box becomes state 2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LuckBoxItem : MonoBehaviour
{
    public LuckBoxData Data;
    TurnTableData curTableData;
    //0未激活 1已激活 2已经领取
    int getState;
    private Button ShowButton;
    /// <summary>
    /// Passed through unchanged to every RewardManager.ShowReward call.
    /// </summary>
    int curReason;
    private Image oepnImage;

    private Transform m_Particle;
    // Use this for initialization
    void Awake()
    {
        ShowButton = GetComponent<Button>();
        oepnImage = transform.Find("OpenImage").GetComponent<Image>();
        m_Particle = transform.Find("Particle System");
        m_Particle.gameObject.SetActive(false);
    }

    /// <summary>
    /// All four values are stored before Refresh because Refresh reads getState, Data and
    /// curTableData.
    /// </summary>
    public void UpdateItem(TurnTableData tableData, LuckBoxData data, int state, int reason)
    {
        curTableData = tableData;
        curReason = reason;
        Data = data;
        getState = state;
        //control state
        Refresh();
    }

    void OnEnable()
    {
        // Refresh runs with whatever was last stored, so Data and curTableData must already be set
        // whenever the object is enabled.
        Refresh();
        vp_GlobalEvent<LuckBoxData>.Register(EventName.CLOSEAWARDUI, OnClose);
    }
    void Refresh()
    {
        // UpdateItem can reach Refresh before Awake if the object has never been active, so the
        // references are fetched here; the particle is not hidden on this path.
        if (ShowButton ==null)
        {
            ShowButton = GetComponent<Button>();
            oepnImage = transform.Find("OpenImage").GetComponent<Image>();
            m_Particle = transform.Find("Particle System");
        }
        // Clearing first keeps exactly one click listener however often Refresh runs.
        ShowButton.onClick.RemoveAllListeners();
        switch (getState)
        {
            case 0:
                ShowButton.GetComponent<Image>().enabled = true;
                m_Particle.gameObject.SetActive(false);
                ShowButton.interactable = true;
                oepnImage.gameObject.SetActive(false);
                ShowButton.onClick.AddListener(ShowReward);
                break;
            //激活
            case 1:
                ShowButton.GetComponent<Image>().enabled = true;
                m_Particle.gameObject.SetActive(true);
                ShowButton.interactable = true;
                oepnImage.gameObject.SetActive(false);
                ShowButton.onClick.AddListener(ShowGetReward);
                break;
            //已经领取
            case 2:
                ShowButton.GetComponent<Image>().enabled = false;
                m_Particle.gameObject.SetActive(false);
                ShowButton.interactable = false;
                oepnImage.gameObject.SetActive(true);
                ShowButton.onClick.AddListener(ShowReward);
                break;
        }
        // For boxes needing more than 100 points, gun ownership then overrides the switch. On a
        // Type 2 table with IsNoHaveGunById(1209) false, or a Type 1 table with
        // IsNoHaveGunById(1210) false, the button shows the opened look and is disabled; otherwise
        // it is shown and enabled. The particle and the listener stay as the switch set them.
        if (Data.RequestPoint>100)
        {
            if (!WeaponDataManager.instance.IsNoHaveGunById(1209)&&curTableData.Type==2)
            {
                ShowButton.GetComponent<Image>().enabled = false;
                ShowButton.interactable = false;
                oepnImage.gameObject.SetActive(true);
            }
            else if (!WeaponDataManager.instance.IsNoHaveGunById(1210) &&curTableData.Type == 1)
            {
                ShowButton.GetComponent<Image>().enabled = false;
                ShowButton.interactable = false;
                oepnImage.gameObject.SetActive(true);
            }
            else
            {
                ShowButton.GetComponent<Image>().enabled = true;
                ShowButton.interactable = true;
                oepnImage.gameObject.SetActive(false);

            }
        }

    }
    void OnDisable()
    {
        vp_GlobalEvent<LuckBoxData>.Unregister(EventName.CLOSEAWARDUI, OnClose);
    }
  
    void ShowGetReward()
    {
        RewardManager.ShowReward(Data, Data.NickName, EN_REWARDSHOW.e_ShowAndGet, Data.PicName, curReason, null);
        RecordGet();
    }
    void ShowReward()
    {
        if (Data.RequestPoint<=100)
        {
            // For boxes needing 100 points or fewer, the caption puts the required point value
            // before the name.
            RewardManager.ShowReward(Data, "幸运值满" + Data.RequestPoint + "可领取" + Data.NickName, EN_REWARDSHOW.e_ShowNoGet, Data.PicName, curReason, null);       
        }
        else
        {
            RewardManager.ShowReward(Data, Data.NickName, EN_REWARDSHOW.e_ShowNoGet, Data.PicName, curReason, null);
        }
        RecordShow();
    }

    void OnClose(LuckBoxData data)
    {
        // This is a reference comparison, so only the box whose own data object was broadcast
        // reacts.
        if (data == Data)
        {
            TurnTableManager.Instance.RefreshLuckBoxState(Data, 2);
            UpdateItem(curTableData, Data, 2, curReason);
        }
    }
    void RecordShow()
    {
        // IDs above 3 are reported as gold boxes numbered ID-3, so ID 5 gives 2. Other IDs are
        // reported as diamond boxes numbered ID-2, so ID 3 gives 1. int.Parse throws if the ID is
        // not numeric.
        if (int.Parse(Data.ID)>3)
        {
            DataReportManager.instance.RecordFightButton("幸运宝箱金币" + (int.Parse(Data.ID)-3) + "_查看按钮点击");
        }
        else
        {
            DataReportManager.instance.RecordFightButton("幸运宝箱钻石" + (int.Parse(Data.ID) - 3+1) + "_查看按钮点击");
        }
    }
    void RecordGet()
    {
        // Uses the same numbering as RecordShow, with the claim-click label.
        if (int.Parse(Data.ID) > 3)
        {
            DataReportManager.instance.RecordFightButton("幸运宝箱金币" + (int.Parse(Data.ID) - 3) + "_领取按钮点击");
        }
        else
        {
            DataReportManager.instance.RecordFightButton("幸运宝箱钻石" + (int.Parse(Data.ID) - 3+1) + "_领取按钮点击");
        }
    }
}
