/*
 * Runs a revive popup with a countdown in real time; when the countdown ends or the player
 * declines, it removes the popup root and sends the failure event for the current mode. Choosing
 * to buy starts an SDK purchase, and while m_isBuyIng is true the countdown is frozen. The
 * BUYSTATE event clears it through SetBuyState. Update also polls PopUiManager.m_isReborn to close
 * the popup and send RESURGENCE.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 恢复管理器
/// </summary>
public class ReBornManager : MonoBehaviour {
	/// <summary>
	/// 倒计时
	/// </summary>
	private  Text m_rebornTime;
	/// <summary>
	/// 复活时间
	/// </summary>
	private int m_duringTime = 9;
	/// <summary>
	/// 计时
	/// </summary>
	private float m_exeTime;
	/// <summary>
	/// 是否是购买中
	/// </summary>
	public bool m_isBuyIng = false;
	/// <summary>
	/// reborn按钮
	/// </summary>
	private Button m_button;
	private Button m_firstButton;
    private Text m_desText;
	/// <summary>
	/// 是否是第一次复活
	/// </summary>
	private	bool m_first = false;
	void Awake() {
		vp_GlobalEvent.Register(EventName.BUYSTATE, SetBuyState);
		m_rebornTime = transform.Find ("PanelBg/ImageBg/rebornClock/clockTime").GetComponent<Text> ();
		m_button = transform.Find("PanelBg/ImageBg/ButtonReborn").GetComponent<Button>();
		m_firstButton = transform.Find("PanelBg/ImageBg/ButtonFirstReborn").GetComponent<Button>();
		// First revive means the "GameFirstReBorn" pref is still 0, its default when the key is
		// missing.
		m_first = (PlayerPrefs.GetInt ("GameFirstReBorn", 0) == 0)?true:false;
        m_desText = transform.Find("PanelBg/ImageBg/curebag/TextIntro").GetComponent<Text>();
    }

    /// <summary>
    /// Both buttons are hidden and then only the regular revive button is shown again, with the
    /// fixed offer text.
    /// </summary>
    private void OnEnable()
    {
        #region 复活
        m_button.gameObject.SetActive(false);
        m_firstButton.gameObject.SetActive(false);
        m_desText.text = "2元复活一次，额外赠送二个医疗包";
        m_button.gameObject.SetActive(true);
        #endregion
    }

    void OnDestroy() {
		vp_GlobalEvent.Unregister(EventName.BUYSTATE, SetBuyState);
	}
	// Use this for initialization
	void Start () {
		m_rebornTime.text = "0 0 : 0 " + m_duringTime.ToString () + " 自动关闭";
		// Real time is used so the countdown keeps running while game time is paused or scaled.
		m_exeTime = Time.realtimeSinceStartup;
        BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
	}
	
	// Update is called once per frame
	void Update () {
        // The flag is cleared right after closing so RESURGENCE is sent only once.
        if (PopUiManager.GetInstance().m_isReborn)
        {
            RemoveSelf();
            PopUiManager.GetInstance().m_isReborn = false;
            vp_GlobalEvent.Send(EventName.RESURGENCE);
            return;
        }
        float curTime = Time.realtimeSinceStartup;
		// Ticks at most once per second. For example, with m_exeTime 10.0 and curTime 11.02, the
		// count goes from 9 to 8 and the label reads "0 0 : 0 8 自动关闭".
		if (curTime - 1.0f >= m_exeTime) {
			if(m_duringTime <= 0){
				return;
			}
			// While buying, m_exeTime is not advanced, so the first frame after the purchase ends
			// ticks at once.
			if(m_isBuyIng){
				return;
			}
			m_exeTime = curTime;
			m_duringTime--;
			m_rebornTime.text = "0 0 : 0 " + m_duringTime.ToString ()+ " 自动关闭";
			if(m_duringTime <= 0){
				RemoveSelf();
                AfterReborn();

            }
		}
    }

    /// <summary>
    /// Sends the result board for the current mode, with the checks in this order: adventure also
    /// counts a failure and pushes "failPush" with the level number, and the golden check runs only
    /// after adventure and infinite. Other modes send nothing.
    /// </summary>
    public void AfterReborn()
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            GlobalData.m_totalBattleFaile++;
            PushManager.Instance.PushPoint("failPush", GlobalLevelData.Instance.levelNum.ToString(), true);
            vp_GlobalEvent.Send(EventName.POPFAILBOARD);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite) {
            vp_GlobalEvent.Send(EventName.ENDLESS_BOARD);
        }
        else if (GlobalLevelData.Instance.IsGolden())
        {
            vp_GlobalEvent.Send(EventName.GOLDEN_BOARD);
        }
        else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            vp_GlobalEvent.Send(EventName.POPFAILBOARD);
        }
    }

	/// <summary>
	/// 0 declines the revive, 18 starts the revive purchase, and any other value only plays the
	/// click sound.
	/// </summary>
	public void ClickButton(int isBuy)
	{
		switch (isBuy) {
		case 0:
			BuyManager.GetInstance().m_payWay = DataReportManager.EN_PAY_WAY.POPUP_RESURGENCE;
			DataReportManager.instance.DataEyeForClose(BuyManager.EN_KindType.e_ReBornPre, (int)DataReportManager.EN_PAY_WAY.POPUP_RESURGENCE);
			if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
			{
				DataReportManager.instance.Levelcrop();
				DataReportManager.instance.Gunchange();
			}
			PlayerDataManager.GetInstance().BattleOver();
			RemoveSelf();
			AfterReborn();
			PlayerDataManager.GetInstance().m_IsGameOver = true;
			break;
		case 18:
            BuyManager.GetInstance().m_payWay = DataReportManager.EN_PAY_WAY.POPUP_RESURGENCE;
            DataReportManager.instance.DataEyeForView (BuyManager.EN_KindType.e_ReBornPre, (int)DataReportManager.EN_PAY_WAY.POPUP_RESURGENCE);			
			// The countdown is frozen only when FunctionSwitch.SDK is not 0.
			if (FunctionSwitch.SDK != 0) {
				m_isBuyIng = true;
			}
			PlayerDataManager.GetInstance().m_IsGameOver = false;
			DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_FIGHT;
			BuyManager.GetInstance ().ShopBuy (BuyManager.EN_KindType.e_ReBornPre, SdkDataManager.pos_zhanDou, EN_PAYMENT.SDK);
            // The revive button stays disabled until SetBuyState re-enables it.
            m_button.enabled = false;
			BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);
			break;
		}
		
		AudioMusicManager.PlayEffectByID("UI_button");
	}

	public void RemoveSelf()
    {

        // The popup root is the parent of this object, so this component must sit on a direct
        // child of it.
        PopUiManager.GetInstance().RemovePopUI(this.transform.parent.gameObject);
    }

	/// <summary>
	/// Called on BUYSTATE whatever the purchase result; it re-enables both buttons, lets the
	/// countdown resume and increases PlayerRebornCount.
	/// </summary>
	public void SetBuyState()
	{
        m_isBuyIng = false;
        m_button.enabled = true;
		m_firstButton.enabled = true;
		GameStatistics.PlayerRebornCount++;
	}
}
