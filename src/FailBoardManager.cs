/*
 * Drives the panel shown after a lost battle. Its buttons set a GlobalData flag naming the menu
 * page to open, then leave through the loading scene with MenuScene as the next scene. The shop
 * section is hidden in E_PvpAsyn mode. While the panel is enabled it also listens for SDK pay
 * results: a successful payment for the current PushManager item is stored as an un-uploaded order
 * and reported over HTTP. On a success status the item is granted and the stored order is deleted.
 */
using pvp;
using UnityEngine;
using UnityEngine.UI;

public class FailBoardManager : MonoBehaviour
{
	private Button m_gotoEquipButton;
	private Button m_gotoWeaponButton;
	private Button m_gotoShopButton;
	private Transform m_trans;
	private GameObject m_shop;
	private GameObject m_exit;

	void Awake()
	{
		m_trans = transform;
		m_gotoEquipButton = m_trans.Find("gotoEquipButton").GetComponent<Button>();
		m_gotoWeaponButton = m_trans.Find("gotoWeaponButton").GetComponent<Button>();
		m_gotoShopButton = m_trans.Find("gotoShopButton").GetComponent<Button>();
		m_shop = m_trans.Find("shop").gameObject;
		m_exit = m_trans.Find("exit").gameObject;
	}

	void OnEnable()
	{
		m_gotoEquipButton.onClick.AddListener(GotoEquip);
		m_gotoWeaponButton.onClick.AddListener(GotoWeapon);
		m_gotoShopButton.onClick.AddListener(GotoShop);
		m_exit.GetComponent<Button>().onClick.AddListener(ReturnMainScene);

		vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnSdkCallBack);

		if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
        {
            m_shop.SetActive(false);
        }
        else
        {
            m_shop.SetActive(true);
        }
	}

	void OnSdkCallBack(BuyManager.EN_KindType arg1, EN_PAYSTATE arg2)
	{
		// Pay results for other items, and results that are not successes, are ignored.
		if (arg2 == EN_PAYSTATE.e_success
			&& arg1 == PushManager.Instance.curPayInfo.kindId)
		{
			SMSPaySuccess();
		}
	}

	private void SMSPaySuccess()
	{
		uint cmd = (uint)MSDKManager.TYPE_CMD.RMB_PAY_INFO_SUCCESS_UPLOAD;
		ProtoBuf.IExtensible obj = new RMBPaySuccessReq()
		{
			packge_info = new PackgeInfo()
			{
				packge_ID = (uint)PushManager.Instance.curPayInfo.kindId,
				packge_num = 1,
				cur_buy_num = PushManager.Instance.CurInfoBuyNum,
				money_type = (uint)PushManager.Instance.curPayInfo.goodUnit
			},
			statistics_info = new RMBStatisticsInfo()
			{
				etatistics_uid = FunctionSwitch.UID,
				pay_platform_type = GlobalData.PayPlatform,
				total_money = (uint)SaveManager.Instance.LoadCostMoney(),
				cur_money = (uint)(float)SaveManager.Instance.LoadHonorCostMoney()
			}
		};

		// The order is saved locally before the request goes out, so it stays on record until
		// OnSMSPaySuccess sees a success status and deletes it.
		SaveManager.Instance.SaveUnUploadOrder(((RMBPaySuccessReq)obj).packge_info.packge_ID, ((RMBPaySuccessReq)obj).packge_info.cur_buy_num);
		HttpUtility.Instance.HttpRequest(MSDKManager.TYPE_DOMAIN.PAY_RECORD_COUNT, false, true, cmd, obj, OnSMSPaySuccess);
	}

	private void OnSMSPaySuccess(uint cmd, byte[] content)
	{
		// A reply that fails to decode shows an error dialog; a decoded reply with any status
		// other than PACKGE_SUCCESS does nothing, which leaves the saved order in place.
		var res = Network.PackCodec.Deserialize<RMBPaySuccessRes>(content);
		if (res != null)
		{
			if (res.status == (int)MSDKManager.TYPEStatus_CMD.PACKGE_SUCCESS)
			{
				PushManager.Instance.CurInfoBuyNum = res.packge_info.cur_buy_num;
				BuyManager.GetInstance().AddObject(PushManager.Instance.curPayInfo.kindId, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
				SaveManager.Instance.DeleteLocalOrder();
			}
		}
		else
		{
			PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "道具无法发放", "订单异常");
		}
	}

	void GotoShop()
	{
		DataReportManager.instance.RecordFightButton("失败界面返回商店");
		// Each goto button only sets its flag; ReturnMainScene does the actual leaving.
		GlobalData.m_exitToShop = true;
		ReturnMainScene();
	}

	void GotoWeapon()
	{
		DataReportManager.instance.RecordFightButton("失败界面返回武器");
		GlobalData.m_exitToWeapon = true;
		ReturnMainScene();
	}

	void GotoEquip()
	{
		DataReportManager.instance.RecordFightButton("失败界面返回装备");
		GlobalData.m_exitToEquip = true;
		ReturnMainScene();
	}

	void ReturnMainScene()
	{
		GameStatistics.ResetData();
		GlobalLevelData.Instance.NextScene = "MenuScene";
		Application.LoadLevel("loading");
		PauseGameManager.Instance().ResumeGame();
		AudioMusicManager.PlayEffectByID("UI_button");
	}

	// Use this for initialization
	void Start()
	{
		// The battle music is stopped through the MUSICSTOP event before the fail sound plays on
		// this object's AudioSource.
		vp_GlobalEvent<bool>.Send(EventName.MUSICSTOP, true);
		AudioMusicManager.PlayEffectByID("BG_fail", this.audio);
	}

	void OnDestroy()
	{
		// RemoveAllListeners also drops any listeners that other code added to these buttons.
		m_gotoEquipButton.onClick.RemoveAllListeners();
		m_gotoWeaponButton.onClick.RemoveAllListeners();
		m_gotoShopButton.onClick.RemoveAllListeners();
		m_exit.GetComponent<Button>().onClick.RemoveAllListeners();

		vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnSdkCallBack);
	}
}
