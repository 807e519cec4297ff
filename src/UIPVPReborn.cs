/*
 * Runs a reborn offer popup with a countdown that starts at nine seconds. The countdown reads
 * Time.realtimeSinceStartup, so Time.timeScale does not slow it. Buy starts a purchase through
 * BuyManager and, when an SDK is configured, freezes the countdown until the BUYSTATE event calls
 * SetBuyState. When PopUiManager's m_isReborn flag is set, Update closes the popup, clears the
 * flag and sends RESURGENCE. When the countdown reaches zero or the close button is pressed, the
 * popup closes and AfterReborn sends the result screen event for the current mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPVPReborn : MonoBehaviour {	
	private Text m_rebornTime;
	private int m_duringTime = 9;
	private float m_exeTime;
	private Button m_buyButton;
	private Button m_closeButton;
	
	public bool m_isBuyIng = false;		// 是否正在购买中
	
	// Use this for initialization
	void Awake () {
		// Registered in Awake and removed in OnDestroy, so the handler stays active while the
		// object exists, even while it is disabled.
		vp_GlobalEvent.Register(EventName.BUYSTATE, SetBuyState);
		m_rebornTime = transform.Find("PanelBg/ImageBg/rebornClock/clockTime").GetComponent<Text>();
		m_buyButton = transform.Find ("PanelBg/ImageBg/ButtonReborn").GetComponent<Button>();
		m_closeButton = transform.Find ("PanelBg/ImageBg/ButtonEnd").GetComponent<Button>();
		
		m_buyButton.onClick.AddListener (Buy);
		m_closeButton.onClick.AddListener (CloseWindow);
	}
	
	void OnDestroy ()
	{
		vp_GlobalEvent.Unregister(EventName.BUYSTATE, SetBuyState);
	}

	// Use this for initialization
	void Start () {
		
		m_rebornTime.text = "0 0 : 0 " + m_duringTime.ToString () + " 自动关闭";
		m_exeTime = Time.realtimeSinceStartup;
		BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
	}
	
	// Update is called once per frame
	void Update () {
		
		// 关闭界面
		if (PopUiManager.GetInstance ().m_isReborn) {
			
			RemoveSelf ();
			
			PopUiManager.GetInstance ().m_isReborn = false;
			
			vp_GlobalEvent.Send (EventName.RESURGENCE);
			
			return;
		}
		
		float curTime = Time.realtimeSinceStartup;
		
		// Counts at most one tick per frame and then resets m_exeTime to now. For example, after a
		// 3-second stall only one second is subtracted.
		if (curTime - 1 >= m_exeTime && m_duringTime > 0) {
			
			// m_exeTime is not advanced while buying, so the frame after buying ends ticks at
			// once.
			if(m_isBuyIng) {	// 暂时停止计时
				
				return;
			}
			
			m_exeTime = curTime;
			
			m_duringTime --;
			m_rebornTime.text = "0 0 : 0 " + m_duringTime.ToString () + " 自动关闭";
			if (m_duringTime <= 0) {
				
				RemoveSelf ();
				// 显示失败界面
				AfterReborn();
			}
		}
	}
	
	public void AfterReborn()
	{
		// Modes are tested in this order; a mode that matches none of the branches sends no event.
		if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure) {
			
			GlobalData.m_totalBattleFaile++;
			// 埋点
			PushManager.Instance.PushPoint("failPush", GlobalLevelData.Instance.levelNum.ToString (), true);
			
			vp_GlobalEvent.Send(EventName.POPFAILBOARD);
		}
		else if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite) {
			
			// 弹出无限的结算界面
			vp_GlobalEvent.Send(EventName.ENDLESS_BOARD);
		}
		else if (GlobalLevelData.Instance.IsGolden()) {
			
			vp_GlobalEvent.Send(EventName.GOLDEN_BOARD);
		}
		else if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn) {
			vp_GlobalEvent.Send(EventName.POPFAILBOARD);
		}
	}

	//关闭界面
	private void CloseWindow ()
	{
		AudioMusicManager.PlayEffectByID("UI_button");

		DataReportManager.instance.DataEyeForClose(BuyManager.EN_KindType.e_PVPReborn, 56);
		PlayerDataManager.GetInstance().BattleOver();
		RemoveSelf ();
		AfterReborn ();
		PlayerDataManager.GetInstance().m_IsGameOver = true;
	}
	
	private void Buy()
	{
		AudioMusicManager.PlayEffectByID("UI_button");

		DataReportManager.instance.DataEyeForView(BuyManager.EN_KindType.e_PVPReborn, 56);
		if (FunctionSwitch.SDK != FunctionSwitch.SDKType.None) {
			m_isBuyIng = true;
		}
		PlayerDataManager.GetInstance().m_IsGameOver = false;
		BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_PVPReborn, SdkDataManager.pos_zhanDou, EN_PAYMENT.SDK);
		// Disabling the Button component blocks further purchase clicks until SetBuyState turns it
		// back on.
		m_buyButton.enabled = false;
		BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);
	}
	
	// Remove self from the ui
	public void RemoveSelf ()
	{
		PopUiManager.GetInstance ().RemovePopUI (transform.parent.gameObject);
	}
	
	public void SetBuyState()
	{
		m_isBuyIng = false;
		m_buyButton.enabled = true;
		GameStatistics.PlayerRebornCount++;
	}
}
