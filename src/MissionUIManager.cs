/*
 * Builds and runs a two-tab mission panel for daily and main-line missions. Awake caches each
 * tab's content root, selection marker, scroll rect and red dot, then creates one prefab row per
 * mission in MissionManager. RefreshMissionUI fills the rows by index, so row and mission counts
 * must match. A claim arrives as a MISSIONRECEIVEAWARD target event: most missions pay at once,
 * while VIP, daily login and energy missions first fetch server time and pass date and time-slot
 * checks before ReceiveAward. countAmplification tracks the single row shown enlarged through
 * CHANGEWINDOWSIZEND events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using static GameDefine;
using DG.Tweening;
using System;

public class MissionUIManager : MonoBehaviour
{
    public GameObject m_missionPrefab;
    /// <summary>
    /// Rows for each tab, in the same order as MissionManager's lists. The four lists below are
    /// indexed 0 for daily and 1 for main line.
    /// </summary>
    private List<GameObject> m_dailyTaskList;
    private List<GameObject> m_mainTaskList;
    private List<Transform> m_contents;
    private List<GameObject> m_selects;
    private List<ScrollRect> m_scrolls;
    private List<GameObject> m_redPoints;

    /// <summary>
    /// Tab now shown. ClickButton compares against it to skip re-showing the same tab.
    /// </summary>
    private MissionDataManager.EN_MissionType m_currentType = MissionDataManager.EN_MissionType.e_daily;
    /// <summary>
    /// Row that last got the enlarged (true) CHANGEWINDOWSIZEND; setPanelWeaponsSize sends it false
    /// when another row takes over.
    /// </summary>
    private GameObject countAmplification;
    /// <summary>
    /// Base tween step: row i scales in over duration / 2 * (i + 1) seconds.
    /// </summary>
    public float duration = 0.33f;

    private GameObject m_awardPop;
    /// <summary>
    /// Set by AcceptReceiveAwardMsg and read by the asynchronous time handlers, so a reply acts on
    /// the mission and row stored at that moment.
    /// </summary>
    private MissionDataManager.STR_MissionContent m_currentContent;
    private MissionModel m_selectModel;

    void Awake()
    {
        m_awardPop = transform.Find("AwardPop").gameObject;

        m_contents = new List<Transform>();
        for (int i = 0; i < 2; i++)
        {
            // Builds the paths MissionScoll/Scoll1/Content and Scoll2/Content. Index 0 is daily
            // and 1 is main line, which matches the EN_MissionType value minus one used elsewhere.
            m_contents.Add(transform.Find(string.Format("{0}{1}{2}", "MissionScoll/Scoll", i+1, "/Content")));
        }

        m_selects = new List<GameObject>();
        for (int i = 0; i < 2; i++ )
        {
            m_selects.Add(transform.Find(string.Format("{0}{1}{2}", "BottomBoard/Mission", i + 1, "/SelectImg")).gameObject);
        }

        m_scrolls = new List<ScrollRect>();
        for (int i = 0; i < 2; i++)
        {
            m_scrolls.Add(transform.Find(string.Format("{0}{1}", "MissionScoll/Scoll", i + 1)).GetComponent<ScrollRect>());
        }

        m_redPoints = new List<GameObject>();
        for (int i = 0; i < 2; i++ )
        {
            m_redPoints.Add(transform.Find(string.Format("{0}{1}{2}", "BottomBoard/Mission", i + 1, "/NewMess")).gameObject);
        }

        // Row counts are fixed here from the mission lists at Awake time. Later refreshes assume
        // each list still has at least that many entries.
        CreateMissionUI();
    }

    // Use this for initialization
    void Start()
    {
        HideAwardPop();
    }

    void OnEnable()
    {
        // Every enable opens on the daily tab and replays its scale-in.
        DisPlayMissionByType(MissionDataManager.EN_MissionType.e_daily);

        RefreshAll();

        // All four handlers are registered on enable and removed on disable, so a hidden panel
        // does not react to claims or net time.
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, backFromMissionUI);
        vp_TargetEvent<MissionDataManager.STR_MissionContent, MissionModel>.Register(transform, EventName.MISSIONRECEIVEAWARD, AcceptReceiveAwardMsg);
        vp_GlobalEvent<bool>.Register(EventName.GETNETTIMERESULT, AcceptNetTimeMsg);
        vp_TargetEvent<GameObject>.Register(transform, EventName.CHANGEWINDOWSIZ, setPanelWeaponsSize);
    }

    void OnDisable()
    {
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, backFromMissionUI);
        vp_TargetEvent<MissionDataManager.STR_MissionContent, MissionModel>.Unregister(transform, EventName.MISSIONRECEIVEAWARD, AcceptReceiveAwardMsg);
        vp_GlobalEvent<bool>.Unregister(EventName.GETNETTIMERESULT, AcceptNetTimeMsg);
        vp_TargetEvent<GameObject>.Unregister(transform, EventName.CHANGEWINDOWSIZ, setPanelWeaponsSize);
    }

    private void CreateMissionUI()
    {
        float spaceY = 102;
        float startY = -43;
        #region dailyMission
        m_dailyTaskList = new List<GameObject>();

        List<MissionDataManager.STR_MissionContent> dailyMissionList = MissionManager.Instance.m_dailyMissionList;

        for(int i = 0; i < dailyMissionList.Count ; i++)
        {
            // Rows stack downward: row i sits at y = -43 - 102 * i, so row 0 is at -43 and row 2
            // at -247.
            Vector3 pos = new Vector3(0, startY + (-spaceY) * i, 0); 
            GameObject go = Instantiate(m_missionPrefab, pos, Quaternion.identity) as GameObject;
            go.transform.SetParent(m_contents[0], false);

            m_dailyTaskList.Add(go);
            if(i == 0)
            {
                // The first daily row starts as the enlarged one. Since it already equals
                // countAmplification, setPanelWeaponsSize only sends it true.
                countAmplification = go;
                setPanelWeaponsSize(countAmplification);
            }
        }
        #endregion


        #region mainMission
        m_mainTaskList = new List<GameObject>();

        List<MissionDataManager.STR_MissionContent> mainMissionList = MissionManager.Instance.m_mainMissionList;

        for (int i = 0; i < mainMissionList.Count; i++)
        {
            Vector3 pos = new Vector3(0, startY + (-spaceY) * i, 0); 
            GameObject go = Instantiate(m_missionPrefab, pos, Quaternion.identity) as GameObject;
            go.transform.SetParent(m_contents[1], false);

            m_mainTaskList.Add(go);
        }
        #endregion

        RectTransform contentRect = m_contents[0].GetComponent<RectTransform>();
        // Height is -43 + 102 * (count + 0.5); for 5 missions that is -43 + 561 = 518.
        contentRect.sizeDelta = new Vector2(935, startY + spaceY * ((float)dailyMissionList.Count + 0.5f));

        contentRect = m_contents[1].GetComponent<RectTransform>();
        contentRect.sizeDelta = new Vector2(935, startY + spaceY * ((float)mainMissionList.Count + 0.5f));
    }

    private void RefreshAll()
    {
        RefreshMissionUI(MissionDataManager.EN_MissionType.e_null);
        RefreshRedPoint();
    }

    private void RefreshMissionUI(MissionDataManager.EN_MissionType type = MissionDataManager.EN_MissionType.e_null)
    {
        // MissionManager is asked to refresh every mission type, whichever type this call redraws.
        MissionManager.Instance.RefreshCurrentMission(MissionDataManager.EN_MissionType.e_null);

        if (type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_daily)
        {
            //刷新每日任务
            List<MissionDataManager.STR_MissionContent> dailymissionList = MissionManager.Instance.m_dailyMissionList;

              
            for (int i = 0;i < m_dailyTaskList.Count ; i ++ )
            {
                MissionModel model = m_dailyTaskList[i].GetComponent<MissionModel>();
                // Row i shows mission i of the current list, so the list must be at least as long
                // as the row list.
                model.RefreshSingleMission(dailymissionList[i]);
            }
        }
        if (type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_mainLine)
        {
            //刷新主线任务
            List<MissionDataManager.STR_MissionContent> mainMissionList = MissionManager.Instance.m_mainMissionList;

            for(int i = 0  ; i < m_mainTaskList.Count ; i++)
            {
                MissionModel model = m_mainTaskList[i].GetComponent<MissionModel>();
                model.RefreshSingleMission(mainMissionList[i]);
            }
        }
    }

    private void RefreshRedPoint()
    {
        //刷新红点
        for (int i = 0; i < 2; i++ )
        {
            // i + 1 turns the index back into the enum: 1 checks daily and 2 checks main line.
            if (MissionManager.Instance.IsAnyMissionCompleteNotGetByType((MissionDataManager.EN_MissionType)(i + 1)))
            {
                m_redPoints[i].SetActive(true);
            }
            else
            {
                m_redPoints[i].SetActive(false);
            }
        }
    }

    private void DisPlayMissionByType(MissionDataManager.EN_MissionType type)
    {
        m_currentType = type;
        for (int i = 0; i < 2; i++)
        {
            // The tab whose value minus one equals i is shown. Its content goes back to y 214 so
            // it opens at the top of its list.
            if (((int)type - 1) == i)
            {
                m_contents[i].localPosition = new Vector3(0, 214, 0);
                m_contents[i].parent.gameObject.SetActive(true);
                m_selects[i].gameObject.SetActive(true);
            }
            else
            {
                m_contents[i].parent.gameObject.SetActive(false);
                m_selects[i].gameObject.SetActive(false);
            }

            // Both scroll rects stop, so leftover inertia does not move a list when it is next
            // shown.
            m_scrolls[i].StopMovement();
        }

        PlayAnimation(m_currentType);
    }

    private void ShowAwardPop(List<ObjectInfo> objList)
    {
        m_awardPop.SetActive(true);

        #region sureButton
        List<GameObject> iconList = new List<GameObject>();

        // Always reads three entries, so objList must hold at least three. Entries with objectNum
        // -1 hide their slot.
        for (int i = 0; i < 3 ; i ++)
        {
            GameObject iconObj = m_awardPop.transform.Find(("AwardPanel/Award" + (i+1).ToString())).gameObject;
            
            ObjectInfo info = objList[i];

            if(info.objectNum == -1)
            {
                iconObj.SetActive(false);
                continue;
            }
            iconList.Add(iconObj);
            //icon
            Image icon = iconObj.transform.Find("Icon").GetComponent<Image>();
            icon.sprite = IconManager.Instance.GetSpriteOfItemByItemId(objList[i].objectId);
            icon.SetNativeSize();
            //num
            Text num = iconObj.transform.Find("Num").GetComponent<Text>();
            num.text = string.Format("x{0}", objList[i].objectNum);
            //board
            Image image = iconObj.transform.Find("Board").GetComponent<Image>();
            // The board frame depends on both the item's goods type and its id.
            image.sprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId((EN_GoodType)objList[i].objectType, objList[i].objectId);

            iconObj.SetActive(true);

        }

        #endregion
    }

    public void HideAwardPop()
    {
        m_awardPop.SetActive(false);
    }

    public void ClickButton(int index)
    {
        // index uses EN_MissionType values (1 daily, 2 main line). Clicking the current tab does
        // nothing, not even a sound.
        if(index != (int)m_currentType)
        {
            DisPlayMissionByType((MissionDataManager.EN_MissionType)index);
            AudioMusicManager.PlayEffectByID("UI_button");
        }
    }

    public void AcceptReceiveAwardMsg(MissionDataManager.STR_MissionContent content, MissionModel  model)
    {
        m_selectModel = model;
        m_currentContent = content; 
        // These five conditions are gated by server time. Their claim button is disabled until
        // OnRquestTime runs and re-enables it on every path.
        if(m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_buyVip
            || m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy1
            || m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy2
            || m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy3
            || m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyLogin)
        {
            HttpUtility.Instance.HttpRequestTime(3,false, true,OnRquestTime);
         
            m_selectModel.GetButtonDisClick();
        }
        else
        {
            // Any other condition pays out with no time check.
            ReceiveAward();
        }
    }

    void OnRquestTime(object obj)
    {
        // A null reply means the time request failed: the button is re-enabled and a network error
        // pop is shown.
        if (obj == null)
        {
            m_selectModel.GetButtonCanClick();
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NetError, true);
            return;
        }
        
        m_selectModel.GetButtonCanClick();

        DateTime time = HttpUtility.StrToDateTime(obj as string);

        // A server date earlier than the local date stops the claim with a dialog, whatever the
        // condition.
        if (time.Date < DateTime.Now.Date)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "本地时间和服务器时间不同步\n\n请修改本地时间后重试", false);
            return;
        }

        if (m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_buyVip)
        {
            // VIP pays once per server day. For example, if the last claim was on the 5th and the
            // server says the 6th, it pays and saves the 6th. The same day shows a dialog, and an
            // earlier date does nothing.
            if (time.Date > SaveManager.Instance.getLastGetVipAwardDate().Date)
            {
                ReceiveAward();
                SaveManager.Instance.saveLastGetVipAwardDate(time);
            }
            else if (time.Date == SaveManager.Instance.getLastGetVipAwardDate().Date)
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "您已经领取过该任务奖励\n\n请明日再来领取", false);
                return;
            }
        }
        else if (m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyLogin)
        {
            // Daily login also needs the server and local dates to be equal, then refuses a second
            // claim on the date already saved.
            if (time.Date != DateTime.Now.Date)
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "本地时间和服务器时间不同步\n\n请修改本地时间后重试", false);
                return;
            }

            if (time.Date == SaveManager.Instance.GetLastLogin1AwardDate().Date)
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "您已经领取过该任务奖励\n\n请明日再来领取", false);
                return;
            }

            // Pays only if GameDefine.CheckActive accepts the server time, then saves that date;
            // otherwise a dialog is shown.
            if(GameDefine.CheckActive(time))
            {
                ReceiveAward();
                SaveManager.Instance.SaveLastLogin1AwardDate(time);
            }
            else
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "活动未开启", false);
            }
        }
        else if (m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy1
            || m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy2
            || m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy3)
        {
            // Energy claims need matching server and local dates, because the windows below are
            // built from today's local date.
            if(time.Date != DateTime.Now.Date)
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "本地时间和服务器时间不同步\n\n请修改本地时间后重试", false);
                return;
            }

            // DateTime.Parse of a bare time gives today at that hour, so the windows 12:00-14:00,
            // 18:00-20:00 and 21:00-23:00 include both ends. A slot pays only while its
            // m_timeOverArray value is 1. It is set to 2 before paying and then saved, so 13:30
            // with slot 0 at 1 pays once.
            if ( time >= DateTime.Parse("12:00") &&  time <= DateTime.Parse("14:00") && EnergyMgr.Instance.m_timeOverArray[0] == 1)
            {
                EnergyMgr.Instance.m_timeOverArray[0] = 2;
                ReceiveAward();
                EnergyMgr.Instance.SaveEnergyTask();
                return;              
            }
            else if ( time >= DateTime.Parse("18:00") && time <= DateTime.Parse("20:00") && EnergyMgr.Instance.m_timeOverArray[1] == 1)
            {
                EnergyMgr.Instance.m_timeOverArray[1] = 2;
                ReceiveAward();
                EnergyMgr.Instance.SaveEnergyTask();
                return;              
            }
            else if (time >= DateTime.Parse("21:00") && time <= DateTime.Parse("23:00") && EnergyMgr.Instance.m_timeOverArray[2] == 1)
            {
                EnergyMgr.Instance.m_timeOverArray[2] = 2;
                ReceiveAward();
                EnergyMgr.Instance.SaveEnergyTask();
                return;                
            }
            else
            {
                // Reached outside all windows, or when the matching slot is not 1.
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "任务未开始，请稍后再试", false);
                return;
            }
        }
    }

    /// <summary>
    /// Same checks as OnRquestTime, reading server time from a BestHTTP response body. It has no
    /// daily-login branch.
    /// </summary>
    void OnRequestTimeCallBack( BestHTTP.HTTPRequest originalRequest,BestHTTP.HTTPResponse response)
    {
        if (response == null)
        {
            m_selectModel.GetButtonCanClick();
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NetError, true);
            return;
        }

        m_selectModel.GetButtonCanClick();

        // response.DataAsText holds the time string given to StrToDateTime.
        DateTime time = HttpUtility.StrToDateTime(response.DataAsText);

        if (time.Date < DateTime.Now.Date)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "本地时间和服务器时间不同步\n\n请修改本地时间后重试", false);
            return;
        }

        if (m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_buyVip)
        {
            if (time.Date > SaveManager.Instance.getLastGetVipAwardDate().Date)
            {
                ReceiveAward();
                SaveManager.Instance.saveLastGetVipAwardDate(time);
            }
            else if (time.Date == SaveManager.Instance.getLastGetVipAwardDate().Date)
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "您已经领取过该任务奖励\n\n请明日再来领取", false);
                return;
            }
        }
        else if (m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy1
            || m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy2
            || m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy3)
        {
            if (time.Date != DateTime.Now.Date)
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "本地时间和服务器时间不同步\n\n请修改本地时间后重试", false);
                return;
            }

            if (time >= DateTime.Parse("12:00") && time <= DateTime.Parse("14:00") && EnergyMgr.Instance.m_timeOverArray[0] == 1)
            {
                EnergyMgr.Instance.m_timeOverArray[0] = 2;
                ReceiveAward();
                EnergyMgr.Instance.SaveEnergyTask();
                return;
            }
            else if (time >= DateTime.Parse("18:00") && time <= DateTime.Parse("20:00") && EnergyMgr.Instance.m_timeOverArray[1] == 1)
            {
                EnergyMgr.Instance.m_timeOverArray[1] = 2;
                ReceiveAward();
                EnergyMgr.Instance.SaveEnergyTask();
                return;
            }
            else if (time >= DateTime.Parse("21:00") && time <= DateTime.Parse("23:00") && EnergyMgr.Instance.m_timeOverArray[2] == 1)
            {
                EnergyMgr.Instance.m_timeOverArray[2] = 2;
                ReceiveAward();
                EnergyMgr.Instance.SaveEnergyTask();
                return;
            }
            else
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "任务未开始，请稍后再试", false);
                return;
            }
        }
        
    }

    private void ReceiveAward()
    {
        // The manager records the claim first, so RefreshAll then draws the claimed state and
        // up-to-date red dots before the award pop appears.
        MissionManager.Instance.ReceiveAward(m_currentContent);
        RefreshAll();
        ShowAwardPop(m_currentContent.objList);

        // Reported with the e_daily type and the mission name, whichever tab the mission is on.
        DataReportManager.instance.MissionComplete(MissionDataManager.EN_MissionType.e_daily, m_currentContent.name);
    }

    /// <summary>
    /// Uses the time cached in NetTimeManager, announced by the global GETNETTIMERESULT event,
    /// instead of a fresh request.
    /// </summary>
    private void AcceptNetTimeMsg(bool isSuc)
    {
        if (!isSuc)
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_NetError, true);
        }
        else
        {
            if (m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_buyVip)
            {
                // VIP pays only on a server date later than the saved one; otherwise it does
                // nothing and shows no dialog.
                if (NetTimeManager.Instance.m_netTime.Date > SaveManager.Instance.getLastGetVipAwardDate().Date)
                {
                    ReceiveAward();
                    SaveManager.Instance.saveLastGetVipAwardDate(NetTimeManager.Instance.m_netTime);
                }
            }
            else if (m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy1
            || m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy2
            || m_currentContent.condition.conditionId == MissionDataManager.EN_missionConditionId.e_dailyAddEnergy3)
            {
                // A server date that differs from the local date stops energy claims with a
                // dialog.
                if (NetTimeManager.Instance.m_netTime.Date != System.DateTime.Now.Date)
                {
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "请联网同步本机时间", false);
                    return;
                }

                DateTime time = NetTimeManager.Instance.m_netTime;
                // Like the reply handlers, this path checks that the slot is still claimable
                // and saves the energy slots.
                if (time >= DateTime.Parse("12:00") && time <= DateTime.Parse("14:00") && EnergyMgr.Instance.m_timeOverArray[0] == 1)
                {
                    EnergyMgr.Instance.m_timeOverArray[0] = 2;
                    ReceiveAward();
                    EnergyMgr.Instance.SaveEnergyTask();
                    return;
                }
                else if (time >= DateTime.Parse("18:00") && time <= DateTime.Parse("20:00") && EnergyMgr.Instance.m_timeOverArray[1] == 1)
                {
                    EnergyMgr.Instance.m_timeOverArray[1] = 2;
                    ReceiveAward();
                    EnergyMgr.Instance.SaveEnergyTask();
                    return;
                }
                else if (time >= DateTime.Parse("21:00") && time <= DateTime.Parse("23:00") && EnergyMgr.Instance.m_timeOverArray[2] == 1)
                {
                    EnergyMgr.Instance.m_timeOverArray[2] = 2;
                    ReceiveAward();
                    EnergyMgr.Instance.SaveEnergyTask();
                    return;
                }
                else
                {
                    // Reached outside all windows, or when the matching slot is not 1.
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "请联网同步本机时间", false);
                    return;
                }
            }
        }
    }

    private void backFromMissionUI()
    {
        MainFunc.back(); 
    }

    void PlayAnimation(MissionDataManager.EN_MissionType type)
    {
        // e_null animates both lists; a single type animates only its own rows.
        if(type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_daily)
        {
            for (int i = 0; i < m_dailyTaskList.Count; i++)
            {
                // Each row restarts from scale zero. With duration 0.33, row 0 takes 0.165 s and
                // row 2 takes 0.495 s, so rows appear one after another.
                m_dailyTaskList[i].transform.localScale = Vector3.zero;
                if (i == 0)
                {
                    //防止第一个因为有放大效果变得css不仔细
                    m_dailyTaskList[i].transform.DOScale(Vector3.one, (duration / 2) * (i + 1)).OnComplete(delegate()
                    {
                        // Once the first row's tween ends, it is made the enlarged row and the
                        // previous holder is sent false.
                        setPanelWeaponsSize(m_dailyTaskList[0]);
                    });
                }
                else
                {
                    m_dailyTaskList[i].transform.DOScale(Vector3.one, (duration / 2) * (i + 1));
                }
            }
        }
        if(type == MissionDataManager.EN_MissionType.e_null || type == MissionDataManager.EN_MissionType.e_mainLine)
        {
            for (int i = 0; i < m_mainTaskList.Count; i++)
            {
                m_mainTaskList[i].transform.localScale = Vector3.zero;
                if (i == 0)
                {
                    //防止第一个因为有放大效果变得css不仔细
                    m_mainTaskList[i].transform.DOScale(Vector3.one, (duration / 2) * (i + 1)).OnComplete(delegate()
                    {
                        setPanelWeaponsSize(m_mainTaskList[0]);
                    });
                }
                else
                {
                    m_mainTaskList[i].transform.DOScale(Vector3.one, (duration / 2) * (i + 1));
                }
            }
        }
    }

    private void setPanelWeaponsSize(GameObject rectTransform)
    {
        // When another row takes over, the old row gets false, the new one gets true, and it
        // becomes countAmplification. Passing the current row again just resends true.
        // DontRequireReceiver lets rows without a handler ignore it.
        if (rectTransform != countAmplification)
        {
            vp_TargetEvent<bool>.Send(countAmplification, EventName.CHANGEWINDOWSIZEND, false, vp_TargetEventOptions.DontRequireReceiver);
            vp_TargetEvent<bool>.Send(rectTransform, EventName.CHANGEWINDOWSIZEND, true, vp_TargetEventOptions.DontRequireReceiver);
            countAmplification = rectTransform;
        }
        else
        {
            vp_TargetEvent<bool>.Send(rectTransform, EventName.CHANGEWINDOWSIZEND, true, vp_TargetEventOptions.DontRequireReceiver);
        }
    }

}
