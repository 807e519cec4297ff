/*
 * An event panel with four offers. Awake wires a daily sign-in, a gun bundle, a diamond gift and a
 * jump to PVP, plus a payment callback that refreshes the panel after a gold bundle purchase;
 * OnDestroy undoes all of this. Refresh enables sign-in only when today is a later day than the
 * saved sign-in date. It enables the gun button only while neither gun 1104 nor gun 1204 is owned.
 * Sign-in fetches server time first and grants the reward only when the local and server dates
 * match.
 */
using UnityEngine;
using UnityEngine.UI;
using bj;
using Network;
using System;

public class SpringActivity : MonoBehaviour
{
    Button m_signInButton;
    Button m_gunButton;
    Button m_diamondButton;
    Button m_pvpButton;
    Button m_closeButton;

    Text m_signInText;
    Text m_gunText;
    static TimerUtil.Callback me;

    void Awake()
    {
        m_signInButton = transform.Find("AwardScroll/grid/Award1/ExchangeButton").GetComponent<Button>();
        m_gunButton = transform.Find("AwardScroll/grid/Award2/ExchangeButton").GetComponent<Button>();
        m_diamondButton = transform.Find("AwardScroll/grid/Award3/ExchangeButton").GetComponent<Button>();
        m_pvpButton = transform.Find("AwardScroll/grid/Award4/ExchangeButton").GetComponent<Button>();
        m_closeButton = transform.Find("CloseButton").GetComponent<Button>();

        m_signInText = transform.Find("AwardScroll/grid/Award1/ExchangeButton/Text").GetComponent<Text>();
        m_gunText = transform.Find("AwardScroll/grid/Award2/ExchangeButton/Text").GetComponent<Text>();

        m_signInButton.onClick.AddListener(SignIn);
        m_gunButton.onClick.AddListener(BuyGun);
        m_diamondButton.onClick.AddListener(BuyDiamond);
        m_pvpButton.onClick.AddListener(GotoPvp);
        m_closeButton.onClick.AddListener(Close);

        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnPayCallBack);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnPayCallBack);
        m_signInButton.onClick.RemoveAllListeners();
        m_gunButton.onClick.RemoveAllListeners();
        m_diamondButton.onClick.RemoveAllListeners();
        m_pvpButton.onClick.RemoveAllListeners();
        m_closeButton.onClick.RemoveAllListeners();
    }

    void OnEnable()
    {
        Refresh();
    }

    /// <summary>
    /// Both dates are cut to the day by formatting and reparsing, so time of day is ignored.
    /// CompareTo gives a positive result only when today is a later day than the saved one.
    /// </summary>
    void Refresh()
    {
        int signInRes; 

        DateTime time = System.DateTime.Now;
        DateTime TodayTime = Convert.ToDateTime(time.ToString("yyyy/MM/dd"));
        signInRes = TodayTime.CompareTo(Convert.ToDateTime(SaveManager.Instance.LoadSpringSignInDate().ToString("yyyy/MM/dd")));

        m_signInButton.interactable = signInRes >= 1;
        m_signInText.text = m_signInButton.interactable ? "领取" : "已领取";

        m_gunButton.interactable = GunDataManager.Instance.GetSameGun(1104)<= 0 && GunDataManager.Instance.GetSameGun(1204) <= 0;
        m_gunText.text = m_gunButton.interactable ? "购买" : "已拥有";
    }

    /// <summary>
    /// Server time is requested before anything is granted; the reply is handled in OnGetNetTime.
    /// </summary>
    void SignIn() // 活动-签到
    {
        DataReportManager.instance.RecordButton("春节活动-春季补给包按钮点击");
        NetUtil.Instance.GetNetTime(OnGetNetTime, 2);
    }

    /// <summary>
    /// Local date is checked against server date first, so the later local comparison can be
    /// trusted for the day. The value saved is the server time string, which Refresh reads back. A
    /// null response is reported as error -2; otherwise its RetCode is reported.
    /// </summary>
    void OnGetNetTime(uint cmd, byte[] content)
    {
        GetServerTimeRes res = Network.PackCodec.Deserialize<GetServerTimeRes>(content);
        if (null != res && res.RetCode == 0) // 成功
        {
            DateTime NetTime = HttpUtility.StrToDateTime(res.cur_timestamp_ins.ToString());

            DateTime time = System.DateTime.Now;
            if (time.Date != NetTime.Date)
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "本地时间和服务器时间不同步\n\n请勿修改本地时间！", false);
                return;
            }

            DateTime NowTime = System.DateTime.Now;
            DateTime TodayTime = Convert.ToDateTime(NowTime.ToString("yyyy/MM/dd"));
            int SignIn = TodayTime.CompareTo(Convert.ToDateTime(SaveManager.Instance.LoadSpringSignInDate().ToString("yyyy/MM/dd")));
            if(SignIn >= 1)
            {
                SaveManager.Instance.SaveSpringSignInDate(NetTime.ToString());
                GetEveryDayReward();
            }
            else
            {
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "今日已领取过奖励\n\n请勿修改本地时间又改回来！", false);
                Refresh();
            }
        }
        else// 失败
        {
            PopUiManager.GetInstance().ShowNetError(res == null ? -2 : res.RetCode);
        }
    }

    /// <summary>
    /// Grants 28 diamonds and 8888 gold. Refresh then disables sign-in, because the saved date is
    /// now today.
    /// </summary>
    void GetEveryDayReward()
    {
        GameDefine.ObjectInfo Diamond = default(GameDefine.ObjectInfo);
        Diamond.objectType = GameDefine.EN_ObjectType.ObjectDiamond;
        Diamond.objectNum = 28;
        AddObjectManager.Instance.AddObjectByObjectInfo(Diamond, 72);

        GameDefine.ObjectInfo Gold = default(GameDefine.ObjectInfo);
        Gold.objectType = GameDefine.EN_ObjectType.ObjectGold;
        Gold.objectNum = 8888;
        AddObjectManager.Instance.AddObjectByObjectInfo(Gold, 72);

        Refresh();
        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "领取奖励成功！", false);
    }

    void BuyGun()
    {
        DataReportManager.instance.RecordButton("春节活动-黄金枪礼包按钮点击");
        if (GunDataManager.Instance.GetSameGun(1104) <= 0 && GunDataManager.Instance.GetSameGun(1204) <= 0)
        {
        }
    }

    /// <summary>
    /// Only a successful gold bundle purchase triggers a refresh, which updates the gun button's
    /// owned state.
    /// </summary>
    void OnPayCallBack(BuyManager.EN_KindType kindID, EN_PAYSTATE state)
    {
        if (kindID == BuyManager.EN_KindType.e_goldBundle && state == EN_PAYSTATE.e_success)
        {
            Refresh();
        }
    }

    void BuyDiamond()
    {
        DataReportManager.instance.RecordButton("春节活动-435钻石按钮点击");
        PopUiManager.GetInstance().ShowDiamondGift(0);
    }

    /// <summary>
    /// PVP opens when the debug flag is set or when level 10 of mode group 1 is unlocked. The panel
    /// is hidden at once. The menu animation runs only if mode group 202 is unlocked. The activity
    /// panel then opens after 0.2 seconds, and the parent is destroyed after 0.4 seconds.
    /// </summary>
    void GotoPvp()
    {
        DataReportManager.instance.RecordButton("春节活动-跳转PVP天梯按钮点击");
        bool isTrue = false;

        if (FunctionSwitch.m_isDebug)
        {
            isTrue = true;
        }
        else if (SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock(10))
        {
            isTrue = true;
        }
        else
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "通关4-5关卡后解锁对战模式", false);
        }
        
        if(isTrue)
        {
            gameObject.SetActive(false);

            if (SaveManager.Instance.ModeGroup[202].LockState != -1)
            {
                GlobalData.m_ExitToFrom = 1;
                AudioMusicManager.PlayEffectByID("UI_button");
                vp_GlobalEvent<EN_MODETYPE>.Send(EventName.MAINUI_ANIM, EN_MODETYPE.E_PVP);
                vp_GlobalEvent<int>.Send(EventName.CHANGEBUTTONTOBACK, 0);
            }
            TimerUtil.In(0.2f, delegate () {
                PvpRankActivityManager.ShowActivityPanel();
            });

            TimerUtil.In(0.4f, delegate () {
                Close();
            });


        }
    }

    /// <summary>
    /// Destroys the parent, which removes this panel with it and runs OnDestroy's unregistering.
    /// </summary>
    void Close()
    {
        Destroy(transform.parent.gameObject);
    }
}
