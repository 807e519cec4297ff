/*
 * Drives the main screen's gift and activity entry bar. Awake finds the buttons, wires their
 * clicks and sets their visibility from global flags and saved data. It also subscribes to
 * pay-result and seven-day refresh events, which OnDestroy removes. Seven-day sign-in state is
 * recomputed from the saved sign-in date and count, and can open the sign-in board automatically.
 * The collection and spring entries ask the server for activity state and open their boards from
 * the reply callbacks. Start checks once for an unclaimed PVP ranking reward from an earlier
 * activity and either records it or shows a reward board.
 */
using System;
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Network;
using bj;
using UnityEngine.UI;

public class MainPopGift : MonoBehaviour {

	private Button			m_mysterious;				//神秘礼物	
	private Button			m_Novice;					//新手礼包	
	private Button			m_sevenDay;					//七日登陆
	private Button			m_collectAct;				//收集活动
    private Button          m_springAct;                //春节活动
	private Button			m_TurnTableButtonB;			//转盘抽奖
	private Button			m_MoreGamesB;				//更多游戏
	private GameObject		m_RedStateI;				//七日红钮
	// Use this for initialization
	void Awake () 
	{
		m_mysterious = transform.Find ("LayoutNO1/mysterious").GetComponent (typeof(Button)) as Button;
		m_Novice = transform.Find ("LayoutNO1/Novice").GetComponent (typeof(Button)) as Button;
		m_sevenDay = transform.Find ("LayoutNO1/SevenDay").GetComponent (typeof(Button)) as Button;
		m_collectAct = transform.Find ("LayoutNO1/CollectionAct").GetComponent (typeof(Button)) as Button;
		m_springAct = transform.Find ("LayoutNO2/SpringActButton").GetComponent (typeof(Button)) as Button;
		m_MoreGamesB = transform.Find ("LayoutNO1/MoreGames").GetComponent (typeof(Button)) as Button;
		m_RedStateI = transform.Find ("LayoutNO1/SevenDay/RedState").gameObject;
		m_TurnTableButtonB = (transform.Find("LayoutNO2/TurnTableButton")).GetComponent(typeof(Button))as Button;
		
		m_mysterious.onClick.AddListener (ShowMysterious);
		m_Novice.onClick.AddListener (ShowNovice);
		m_sevenDay.onClick.AddListener (ShowSevenDay);
        m_springAct.onClick.AddListener(ShowSpringAct);
		m_TurnTableButtonB.onClick.AddListener(ResponseTurnTableButton);
		m_MoreGamesB.onClick.AddListener(ResponseMoreGames);

		m_Novice.gameObject.SetActive (false);
		// Visibility is fixed here from PopGiftManager and GlobalData at wake time; later, only
		// the mysterious, novice and seven-day buttons change state.
		m_mysterious.gameObject.SetActive (PopGiftManager.Combination(PopGiftManager.Mysterious));
        m_springAct.gameObject.SetActive(GlobalData.m_springActIsOpen);
		// The collection click listener is attached only when the activity is open at wake time;
		// the icon name is looked up under main_icon in the local collect table, using the drop id
		// stored in the save.
		if(GlobalData.m_collectionActivityIsOpen)
		{
			m_collectAct.gameObject.SetActive(true);
            Image tImage = m_collectAct.transform.Find("ioc").GetComponent(typeof(Image)) as Image;
			string dropID = SaveManager.Instance.GetCollectDropID().ToString();
			string name = active_collect_local.Instance().getById(dropID,"main_icon");
			tImage.sprite = IconManager.Instance.GetSpriteByImgName(name);
			m_collectAct.onClick.AddListener(ShowCollectionActivity);
		}
		else
		{
			m_collectAct.gameObject.SetActive(false);
		}

        RefreshSevenDay();
		// Registered in Awake and removed in OnDestroy, so pay results and seven-day refreshes
		// reach this panel even while it is disabled.
		vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnPayCallBack);
		vp_GlobalEvent.Register(EventName.REFRESH_SEVENDAY, RefreshSevenDay);
	}

	void Start() {
		TryGetPvpActivityReward();
	}

	void OnDestroy() {
		m_mysterious.onClick.RemoveAllListeners();
		m_Novice.onClick.RemoveAllListeners();
		m_sevenDay.onClick.RemoveAllListeners();
		m_collectAct.onClick.RemoveAllListeners();
        m_springAct.onClick.RemoveAllListeners();
        m_TurnTableButtonB.onClick.RemoveAllListeners();
		m_MoreGamesB.onClick.RemoveAllListeners();
		vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnPayCallBack);
		vp_GlobalEvent.Unregister(EventName.REFRESH_SEVENDAY, RefreshSevenDay);
	}

	void ShowMysterious()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
		 PopGiftManager.PopMultipleGift(PopGiftManager.Mysterious,DataReportManager.EN_ITEMSOURCE.ITEM_MAININTERFACE);
		// Visibility is recomputed after the pop, so the button disappears once Combination
		// reports the gift is no longer available.
		m_mysterious.gameObject.SetActive (PopGiftManager.Combination(PopGiftManager.Mysterious));
	}

	void ShowNovice()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
		PopGiftManager.PopMultipleGift (PopGiftManager.Novice, DataReportManager.EN_ITEMSOURCE.ITEM_MAININTERFACE);  //新手充值礼包弹窗
	}

	void ShowSevenDay()  //七日签到按钮
	{
		PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_SevenDayBoard, false);
		// Mode 0 marks a manual open; the automatic open in RefreshSevenDay sets 1.
		PopGiftManager.SevenDayOpenMode = 0;
	}
	
	void RefreshSevenDay()  //刷新七日签到按钮状态
	{
		DateTime nowDate =DateTime.Now;
		// Formatting to yyyy/MM/dd and parsing back drops the time of day, so the comparison below
		// is by calendar date only.
		DateTime currentDate = Convert.ToDateTime(nowDate.ToString("yyyy/MM/dd"));
		// CompareTo is positive when today is later than the stored sign-in date: stored yesterday
		// with 3 days signed gives a positive value, so the red dot shows and the button stays
		// visible.
		ObscuredInt nDays = currentDate.CompareTo(Convert.ToDateTime(SaveManager.Instance.LoadSignInDate().ToString("yyyy/MM/dd")));  //判断签到日期和当前日期的大小
		m_sevenDay.gameObject.SetActive((SaveManager.Instance.LoadSignInDay() < 7));  //已签到天数小于7时设置按钮开关
		m_RedStateI.SetActive (nDays >= 1 && SaveManager.Instance.LoadSignInDay () < 7);  //不同一天且签到天数小于七时开启红点
		// Auto-pop needs the SevenDay level unlocked in mode group 1, no game in progress, a new
		// day and fewer than 7 sign-ins; FirstPopSevenDay must also return true.
		if(SaveManager.Instance.ModeGroup [1].GetlevelIsUnlock((int)ModeData.SevenDay) && !GlobalData.m_inGame && nDays >= 1 && SaveManager.Instance.LoadSignInDay () < 7)
		{
			if((bool)SaveManager.Instance.FirstPopSevenDay())  //判断是否是游戏后第一次弹出七日签到(正常退出)
			{
				PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_SevenDayBoard, false);
				PopGiftManager.SevenDayOpenMode = 1;
			}
		}
	}
	
	private void OnPayCallBack(BuyManager.EN_KindType kindID, EN_PAYSTATE state)
	{
		switch(kindID)
		{
		case BuyManager.EN_KindType.e_CheapGift:
			if(state == EN_PAYSTATE.e_success)
			{
				m_Novice.gameObject.SetActive(false);
			}
			break;
		}	
	}

	private void ShowCollectionActivity()
	{  
		DataReportManager.instance.RecordButton("收集活动主界面按钮点击");
		// The reply is handled in OnGetCollectionConfig.
		NetUtil.Instance.GetActivityState(OnGetCollectionConfig,EnmActiveType.EnmActiveCollect,2,true);
	}

	private void OnGetCollectionConfig(uint _cmd, byte[] _content)
	{
		CSGetActiveInfoRes tMsg = PackCodec.Deserialize<CSGetActiveInfoRes>(_content);
		// A null message or non-zero RetCode shows the network error dialog; states not listed in
		// the switch do nothing.
		if(tMsg != null && tMsg.RetCode == 0)
		{
			//ACT_POP_ZERO ---------临界时间(此时不显示任开启/周年活动图标)
			//ACT_TO_OPEN  ---------活动尚未开启
			//ACT_OPEN     ---------活动已开启，但不一定通关了2-5从而解锁进入界面权限
			//ACT_CLOSED   ---------活动已经结束
			switch((ActiveState)tMsg.collect_info.state)
			{
			case ActiveState.ACT_OPEN:
				CollectionManager.Instance.NewActJudge(tMsg);
				GlobalData.m_collectionActivityIsOpen = true;
				// With the debug switch on, the unlock check is skipped and the board opens
				// directly.
				if(FunctionSwitch.m_isDebug)
				{
					PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CollectionActivity, true);
					CollectionManager.Instance.CollectActivityInfo = tMsg.collect_info;
					vp_GlobalEvent<CollectActiveInfo>.Send(EventName.REFRESH_COLLECTION_ACT,tMsg.collect_info);
				}
				else
				{
					// Otherwise the board opens only once the ColectionAct level is unlocked;
					// until then the dialog says it opens after clearing stage 2-5.
					if(SaveManager.Instance.ModeGroup [1].GetlevelIsUnlock((int)ModeData.ColectionAct))
					{
						PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_CollectionActivity, true);
						CollectionManager.Instance.CollectActivityInfo = tMsg.collect_info;
						vp_GlobalEvent<CollectActiveInfo>.Send(EventName.REFRESH_COLLECTION_ACT,tMsg.collect_info);
					}
					else
					{
						PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog,"通关2-5关卡后开启");
					}
				}
				break;
			case ActiveState.ACT_TO_OPEN:
			case ActiveState.ACT_POP_ZERO:
				// Clearing the flag does not hide the button now; it only affects the visibility
				// set on a later Awake.
				GlobalData.m_collectionActivityIsOpen = false;
				PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog,"活动未开启");
				break;
			case ActiveState.ACT_CLOSED:
				GlobalData.m_collectionActivityIsOpen = false;
				PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog,"活动已经结束");
				break;
			}
		}
		else
		{
			PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog,"网络异常");
		}
	}

	//点击进入春日盛典活动
	private void ShowSpringAct()
	{
		DataReportManager.instance.RecordButton("春节活动主界面按钮点击");
        NetUtil.Instance.GetActivityTimeState(OnGetSpringActConfig, 2, true);
	}
    private void OnGetSpringActConfig(uint _cmd, byte[] _content)
    {
        CSActiveControlRes tMsg = PackCodec.Deserialize<CSActiveControlRes>(_content);
        // Only a successful reply opens the board; a failed reply shows nothing.
        if (tMsg != null && tMsg.RetCode == 0)
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_SpringActBoard, false);
        }
    }

	private void TryGetPvpActivityReward() {
		// When there is no activity data or the stored id is 0, nothing is requested.
		int currentId = SaveManager.Instance.GetCurrentPvpActivityId();

		if (PvpRankActivityManager.PvpActivity != null) {
			if (currentId != 0) {
				var pvpActivity = PvpRankActivityManager.PvpActivity;

				// Closed activity: rewards for the stored id are requested only while
				// HasGetPvpActivityReward is false, and the stored id is not changed in this
				// branch.
				if (pvpActivity.state == (byte)ActiveState.ACT_CLOSED) {
					if (!SaveManager.Instance.HasGetPvpActivityReward(currentId)) {
						PvpRankActivityManager.RequestActivityRewards(2, currentId, delegate(List<GoodsInfo> goods, int rank) {
							// If any good has type 9, only the claim is saved; otherwise the
							// reward board is instantiated and given the goods, rank and id.
							if (HasRealProduct(goods)) {
								SaveManager.Instance.SaveGetPvpActivityReward(currentId);
							} else {
								var go = Instantiate(Resources.Load("common/PvpActiveRewardBoard")) as GameObject;
								var ctrl = go.GetComponent<PvpEventRewardController>();
								ctrl.Init(goods, rank, currentId);
							}
						}, delegate(int errorCode) {
							// Errors are only logged; nothing is saved, so the next Start tries
							// again.
							Debug.LogError ("Fetch PVP rewards error " + errorCode);
						});
					}
				} else if (pvpActivity.state == (byte)ActiveState.ACT_OPEN) {// first time user
					// Open activity: a request happens only when the stored id belongs to an
					// earlier activity and its reward is unclaimed. After a reply, the stored id
					// moves to the current activity, so this runs once per new activity.
					if ((currentId != PvpRankActivityManager.PvpActivityId) &&
					    (!SaveManager.Instance.HasGetPvpActivityReward(currentId))) {
						PvpRankActivityManager.RequestActivityRewards(2, currentId, delegate(List<GoodsInfo> goods, int rank) {
							if (HasRealProduct(goods)) {
								SaveManager.Instance.SaveGetPvpActivityReward(currentId);
							} else {
								var go = Instantiate(Resources.Load("common/PvpActiveRewardBoard")) as GameObject;
								var ctrl = go.GetComponent<PvpEventRewardController>();
								ctrl.Init(goods, rank, currentId);
							}
							
							SaveManager.Instance.SaveCurrentPvpActivityId(PvpRankActivityManager.PvpActivityId);
						}, delegate(int errorCode) {
							Debug.LogError ("Fetch PVP rewards error " + errorCode);
						});
					}
				}
			}
		}
	}

	private bool HasRealProduct(List<GoodsInfo> infos) {
		// Returns on the first entry of type 9; an empty list gives false.
		for (int i = 0; i < infos.Count; ++i) {
			if (infos[i].type == 9) {
				return true;
			}
		}

		return false;
	}

	private void ResponseTurnTableButton ()
	{
		// The back button image is set to its Return state before navigating to the turntable.
		vp_GlobalEvent<MainUiTop.BackState>.Send(EventName.SETBACKBTNIMAGE, MainUiTop.BackState.Return);
		MainFunc.GotoTurn();
	}

	private void ResponseMoreGames()
	{
		SdkManager.GetInstance().MoreGame();
	}
			
}
