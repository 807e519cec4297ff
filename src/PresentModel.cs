/*
 * Shows a purchase popup for one buy kind, chooses which of five boards to show, and sends the
 * player's choice to the purchase or diamond-spending code. ShowAndCreate looks up the kind in
 * BuyManager. For show types 2 to 5 it instantiates the prefab through Create and calls ShowUI.
 * ShowUI resolves the kind again through GetOppsiteInfo, hides every board and fills one. Each
 * board method stores m_kindInfo, which BuyGoods and ClickButton read later. The static
 * m_isDeficiency flag links instances: a failed diamond payment sets it, and GetPosID reads and
 * clears it.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
///<summary>
///统一式礼包
/// </summary>
public class PresentModel : MonoBehaviour
{
	private string m_posID;
	/// <summary>
	/// Set by SetBuyState when the BUYSTATE event fires; it is never reset here, so Update keeps
	/// asking PopUiManager to remove this popup every frame from then on.
	/// </summary>
	private bool m_isRemove;
	private Image m_preBoard;
	/// <summary>
	/// Kind currently on screen, written by whichever board method ShowUI picks; the buy and close
	/// handlers read it, so they depend on ShowUI having run first.
	/// </summary>
	private BuyManager.KindsInfo m_kindInfo;

	//礼包页面用的组件
	private GameObject m_giftBoard;
	private Text m_titleText;
    private Button m_closeButton;
	private Button m_buyButton;
	private HorizontalLayoutGroup m_grid;
	/// <summary>
	/// Template child inside the grid; ShowGift hides it and clones it once per entry of objList.
	/// </summary>
	private AwardItem m_itemPrefab;
	private Text m_desText;

    //三渠道礼包页面用的组件
    private GameObject m_thirdGo;
    private Image thirdIconImage;
    private Button thirdSmsButton;
    private Button thirdAlipayButton;
    private Button thirdWechatButton;
    private Button thirdCloseButton;
    private Text thirdSmsText;
    private Text thirdAlipayText;
    private Text thirdWechatText;

	//兑换礼物页面用的组件
	private GameObject m_exchangeGo;
	private Image m_exchangeIconImage;
	private Text m_exchangePriceText;
    
	/// <summary>
	/// Shared by all instances: BuyGoods sets it when a diamond payment fails, and GetPosID reports
	/// pos_buZu once and clears it; closing the popup or starting an RMB purchase also clears it.
	/// </summary>
	public static bool m_isDeficiency = false;

    //新礼包界面用的组件
    private Image m_newPreBoard;
    private GameObject m_newPreGo;
    /// <summary>
    /// Every lookup is by child path under "CurUi"; if a path no longer matches the prefab, Find
    /// returns null and the chained GetComponent call throws.
    /// </summary>
    private void Awake ()
	{
		m_preBoard = transform.Find ("CurUi/PreBoard").GetComponent<Image> ();
        m_newPreGo = transform.Find("CurUi/NewPreBoard").gameObject;
        m_newPreBoard = transform.Find("CurUi/NewPreBoard").GetComponent<Image>();
        //兑换物品的弹窗
        m_exchangeGo = transform.Find ("CurUi/ExchangeBoard").gameObject;
		m_exchangeIconImage = transform.Find ("CurUi/ExchangeBoard").GetComponent<Image> ();
		m_exchangePriceText = transform.Find ("CurUi/ExchangeBoard/BuyButton/PriceText").GetComponent<Text> ();
        //多物品礼包的弹窗
        m_giftBoard = transform.Find ("CurUi/GiftBoard").gameObject;
		m_titleText = m_giftBoard.transform.Find ("TitleText").GetComponent<Text> ();
		m_closeButton = m_giftBoard.transform.Find ("CloseButton").GetComponent<Button> ();
		m_buyButton = m_giftBoard.transform.Find ("BuyButton").GetComponent<Button> ();
		m_grid = m_giftBoard.transform.Find ("Grid").GetComponent<HorizontalLayoutGroup> ();
		m_itemPrefab = m_giftBoard.transform.Find ("Grid/awardItem").GetComponent<AwardItem> ();
		m_desText = m_giftBoard.transform.Find ("DesText").GetComponent<Text> ();
		m_giftBoard.SetActive (false);
		m_buyButton.onClick.AddListener (ShopBuy);
		m_closeButton.onClick.AddListener (ClickButton);

        //三渠道礼包界面
        m_thirdGo = transform.Find("CurUi/ThirdBoard").gameObject;
        thirdIconImage = transform.Find("CurUi/ThirdBoard/IconImage").GetComponent<Image>();
        thirdSmsButton = transform.Find("CurUi/ThirdBoard/SmsButton").GetComponent<Button>();
        thirdAlipayButton = transform.Find("CurUi/ThirdBoard/AlipayButton").GetComponent<Button>();
        thirdWechatButton = transform.Find("CurUi/ThirdBoard/WechatButton").GetComponent<Button>();
        thirdCloseButton = transform.Find("CurUi/ThirdBoard/CloseButton").GetComponent<Button>();
        thirdSmsText = transform.Find("CurUi/ThirdBoard/SmsButton/Text").GetComponent<Text>();
        thirdAlipayText = transform.Find("CurUi/ThirdBoard/AlipayButton/Text").GetComponent<Text>();
        thirdWechatText = transform.Find("CurUi/ThirdBoard/WechatButton/Text").GetComponent<Text>();
        // The SMS button reuses ShopBuy, so it pays through whatever SDK NewPayManager reports,
        // while the Alipay and WeChat buttons pass their payment type explicitly.
        thirdSmsButton.onClick.AddListener(ShopBuy);
        thirdAlipayButton.onClick.AddListener(() => BuyGoods(EN_PAYMENT.Alipay));
        thirdWechatButton.onClick.AddListener(() => BuyGoods(EN_PAYMENT.Wechat));
        thirdCloseButton.onClick.AddListener(ClickButton);
		// Paired with the Unregister in OnDestroy so a destroyed popup no longer receives
		// BUYSTATE.
		vp_GlobalEvent.Register (EventName.BUYSTATE, SetBuyState);
	}

	private void OnDestroy()
	{
		vp_GlobalEvent.Unregister (EventName.BUYSTATE, SetBuyState);
		BuyManager.GetInstance ().ClearReturnBuy ();
		m_buyButton.onClick.RemoveAllListeners ();
		m_closeButton.onClick.RemoveAllListeners ();
    }

	private void Update ()
	{
		if (m_isRemove) {
			PopUiManager.GetInstance ().RemovePopUI (gameObject);
		}
	}

    /// <summary>
    /// The kind is recorded as CurBuyKindType before branching. Show type 0 does nothing, and show
    /// type 1 only pushes an SDK point built from the buy id, position id, level and SDK name; both
    /// return null. Types 2 to 5 instantiate the popup and return its GameObject, so callers must
    /// handle null.
    /// </summary>
    public static GameObject ShowAndCreate(BuyManager.EN_KindType type)
    {
		
		BuyManager.KindsInfo info = BuyManager.GetInstance().GetKindsById(type);
        BuyManager.GetInstance().CurBuyKindType = info.kindId;
        PresentModel model = null;
        switch (info.showType)
        {
            case 0:
                break;
            case 1:
                string buyID = BuyManager.GetInstance().GetBuyIdBuKindId(info.kindId);
                string posid = GetPosID(info);
                string level = SdkDataManager.GetLevel(posid);
                PushManager.Instance.PushSDKPoint(buyID, posid, level, (int)NewPayManager.Instance.GetSdkName());
                break;
            case 2:
            case 3:
            case 4:
            case 5:
                model = Create();
                model.ShowUI(info);
                break;
        }
        if (model != null)
        {
            return model.gameObject;
        }
        return null;
    }

    public static PresentModel Create()
    {
		// Awake runs during Instantiate, so all component fields are wired before ShowAndCreate
		// calls ShowUI.
		GameObject presentGo = (GameObject)GameObject.Instantiate (Resources.Load ("common/PresentModel"));
        PresentModel model =  presentGo.GetComponent<PresentModel>();
        return model;
    }

	/// <summary>
	/// Maps DataReportManager.POP_PLACE to a position id string, and unknown places give "0". For
	/// ITEM_FIGHT, and for ITEM_NOSTRENGTH or ITEM_WEAPONUPSTAR with a listed kind, it also
	/// consumes m_isDeficiency. With ITEM_FIGHT and the flag true, the first call returns pos_buZu
	/// and clears the flag, so a second call returns pos_zhanDou.
	/// </summary>
	public static string GetPosID(BuyManager.KindsInfo info)
    {
        string posId = "0";
        switch (DataReportManager.instance.POP_PLACE)
        {
			case DataReportManager.EN_ITEMSOURCE.ITEM_successPush://挑战成功
				posId = "1";
				break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_failPush:
                posId = "2";
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_shopPush:
                posId = "4";
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_returnPush:
                posId = "6";
                break;
            case DataReportManager.EN_ITEMSOURCE.ITEM_enterPush:
                posId = "3";
                break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_endnessPush:
				posId = "5";
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_golden_1Push:
				posId = "7";
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_golden_2Push:
				posId = "8";
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_golden_3Push:
				posId = SdkDataManager.pos_shanJin3Tui;
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_PVPAYSN_SUCCESS_PUSH:
				posId = SdkDataManager.pos_pvpSuccess;
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_PVPAYSN_FAILE_PUSH:
				posId = SdkDataManager.pos_pvpFailure;
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_MAINGIFT:
				posId = "10";
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_MAINGOLD:
				posId = "10";
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_WEAPON:
				posId = SdkDataManager.pos_wuQi;
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_FIGHT:
				if(m_isDeficiency){
					posId = SdkDataManager.pos_buZu;
					m_isDeficiency = false;
				}else{
                    posId = SdkDataManager.pos_zhanDou;
				}
                    
                break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_SHOP:
				posId = "4";
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_MAINDIAMOND:
			case DataReportManager.EN_ITEMSOURCE.ITEM_GOLDLOTTERYTEN:
			case DataReportManager.EN_ITEMSOURCE.ITEM_DIAMONDLOTTERYONCE:
			case DataReportManager.EN_ITEMSOURCE.ITEM_DIAMONDLOTTERYTEN:
			case DataReportManager.EN_ITEMSOURCE.ITEM_GOLDLUCKY:
			case DataReportManager.EN_ITEMSOURCE.ITEM_DIAMONDLUCKY:
				posId = "10";
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_NOSTRENGTH:
			case DataReportManager.EN_ITEMSOURCE.ITEM_WEAPONUPSTAR:
				// Only these currency and lottery kinds tell a shortage apart from the weapon
				// position; any other kind from these two places maps to pos_zhanDou.
				if(info.kindId == BuyManager.EN_KindType.e_VeryBigDiamond ||
					info.kindId == BuyManager.EN_KindType.e_BigDiamond ||
					info.kindId == BuyManager.EN_KindType.e_SmallDiamond ||
					info.kindId == BuyManager.EN_KindType.e_VeryBigGold ||
					info.kindId == BuyManager.EN_KindType.e_BigGOld ||
					info.kindId == BuyManager.EN_KindType.e_SmallGold ||
					info.kindId == BuyManager.EN_KindType.e_BigBigDiamond ||
					info.kindId == BuyManager.EN_KindType.e_BigBigGold ||
					info.kindId == BuyManager.EN_KindType.e_GoldLotteryOnce ||
					info.kindId == BuyManager.EN_KindType.e_GoldLotteryTen ||
					info.kindId == BuyManager.EN_KindType.e_DiamondLotteryOnce ||
					info.kindId == BuyManager.EN_KindType.e_DiamondLotteryTen){
					if(m_isDeficiency){
						posId = SdkDataManager.pos_buZu;
						m_isDeficiency = false;
					}else{
						posId = SdkDataManager.pos_wuQi;
					}
				}else{
					posId = SdkDataManager.pos_zhanDou;
				}
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_EQUIPUPGRADE:
				posId = SdkDataManager.pos_zhuangBei;
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_WEAPONUPGRADE:
				posId = SdkDataManager.pos_buZu;
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_PVPFIGHT:
				posId = SdkDataManager.pos_pvp;
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_BASE:
			case DataReportManager.EN_ITEMSOURCE.ITEM_BASEINTERFACE:
			case DataReportManager.EN_ITEMSOURCE.ITEM_CARDBOARD:
				posId = SdkDataManager.pos_pvpLack;
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_HONORSHOP:
				posId = SdkDataManager.pos_pvpShop;
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_MAININTERFACE:
				posId = "10";
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_PVPINTERFACE:
				posId = SdkDataManager.pos_pvp;
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_LEVEL:
				posId = SdkDataManager.pos_level;
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_PVP_ACTIViTY:
				posId = SdkDataManager.pos_pvp;
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_BUFF:
				posId = SdkDataManager.pos_CombatGear;
				break;
			case DataReportManager.EN_ITEMSOURCE.ITEM_EQUIPMENU:
				posId = SdkDataManager.pos_zhuangBei;
				break;
        }
		
		return posId;
    }

	public void SetPosID(string posID)
	{
		m_posID = posID;
	}

	/// <summary>
	/// Handler for BUYSTATE; it does not look at the purchase result, it only marks the popup for
	/// removal in Update.
	/// </summary>
	public void SetBuyState()
	{
		m_isRemove = true;
	}

	/// <summary>
	/// Close handler: it resumes the game, reports the close with -1, removes the popup, and resets
	/// POP_PLACE and the shortage flag so the next popup's position id is not derived from this
	/// one.
	/// </summary>
	public void ClickButton()
	{
		PauseGameManager.Instance().ResumeGame();
		DataReportManager.instance.DataEyeForClose(m_kindInfo.kindId, -1);

        PopUiManager.GetInstance().RemovePopUI(gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_WHERE;
        m_isDeficiency = false;
    }

	public void ShopBuy ()
	{
        BuyGoods(NewPayManager.Instance.GetSdkName());
    }

	/// <summary>
	/// 显示界面 与设置组件
	/// </summary>
	private void ShowUI (BuyManager.KindsInfo kindInfo)
	{
		// The passed info is replaced, so the switch below uses the resolved showType. For
		// example, e_GunExchange with no eligible gun comes back with showType 0, and the popup is
		// destroyed.
		kindInfo = GetOppsiteInfo (kindInfo.kindId);
        // All five boards are hidden first so that only the one chosen below is visible.
        m_preBoard.gameObject.SetActive(false);
        m_giftBoard.SetActive(false);
        m_thirdGo.SetActive(false);
        m_exchangeGo.SetActive(false);
        m_newPreGo.SetActive(false);

        // UseNewUI stays false for every show type except 5.
        NewPayManager.Instance.UseNewUI = false;
        switch (kindInfo.showType) {
            case 0:
                PauseGameManager.Instance().ResumeGame();
                DestroyImmediate(gameObject);
                break;
            case 1:
                // Show type 1 uses the single-image board when PushManager.ShowType is 0 or less,
                // and otherwise the three-channel board with per-channel prices.
                if (PushManager.Instance.ShowType <= 0)
                {
                    CreateSingleModel(kindInfo);
                }
                else
                {
                    ShowThird(kindInfo);
                }
                break;
            case 2:
                ShowGift(kindInfo);
                break;
            case 3:
                ShowExchange(kindInfo);
                break;
            case 4:
                break;
            case 5:
                NewPayManager.Instance.UseNewUI = true;
                ShowNewPreBoard(kindInfo);
                break;
        }
	}
	/// <summary>
	/// For the three exchange kinds, it loads the kind and copies goodPrice, wechatPrice and
	/// alipayPrice from the counterpart kind returned by GetOppsiteID. e_GunExchange first picks
	/// one of them at random, and every other kind is returned as GetKindsById gives it.
	/// </summary>
	private  BuyManager.KindsInfo GetOppsiteInfo (BuyManager.EN_KindType payID)
	{
		BuyManager.KindsInfo kindInfo = new BuyManager.KindsInfo ();
		BuyManager.EN_KindType oppsiteType = BuyManager.EN_KindType.e_Null;
		BuyManager.KindsInfo oppsiteInfo = new BuyManager.KindsInfo ();
		switch (payID) {
		case BuyManager.EN_KindType.e_GunExchange:
			//从玩家最高等级的几把枪里随机显示一把
			List<int> weaIds = new List<int> ();
			// Weapon slots 0, 1 and 2 lead to the LQ, GS and FQ exchanges. A slot is eligible when
			// it holds a gun with star level at most 6 and GetSameGun for the listed id returns 0
			// or less.
			if (PlayerDataManager.GetInstance ().m_weaponData [0].gunData!=null && (int)PlayerDataManager.GetInstance ().m_weaponData [0].gunData.WeaponStar <= 6
				&& GunDataManager.Instance.GetSameGun (1106) <= 0) {
				weaIds.Add ((int)BuyManager.EN_KindType.e_LQExchange);
			} 
			if (PlayerDataManager.GetInstance ().m_weaponData [1].gunData!=null && (int)PlayerDataManager.GetInstance ().m_weaponData [1].gunData.WeaponStar <= 6
				&& GunDataManager.Instance.GetSameGun (1208) <= 0) {
				weaIds.Add ((int)BuyManager.EN_KindType.e_GSExchange);
			} 
			if (PlayerDataManager.GetInstance ().m_weaponData [2].gunData!=null && (int)PlayerDataManager.GetInstance ().m_weaponData [2].gunData.WeaponStar <= 6
				&& GunDataManager.Instance.GetSameGun (1307) <= 0) {
				weaIds.Add ((int)BuyManager.EN_KindType.e_FQExchange);
			} 
			if (weaIds.Count > 0) {
				// The integer Range excludes its upper bound, so with two candidates rd is 0 or 1.
				int rd = UnityEngine.Random.Range (0, weaIds.Count);
				kindInfo = BuyManager.GetInstance ().GetKindsById (((BuyManager.EN_KindType)weaIds [rd]));
				oppsiteType = BuyManager.GetInstance ().GetOppsiteID (kindInfo.kindId);
				oppsiteInfo = BuyManager.GetInstance ().GetKindsById (oppsiteType);
				kindInfo.goodPrice = oppsiteInfo.goodPrice;
				kindInfo.wechatPrice = oppsiteInfo.wechatPrice;
				kindInfo.alipayPrice = oppsiteInfo.alipayPrice;
			} else {
				// With no candidate the result is e_Null with showType 0, which ShowUI handles by
				// resuming the game and destroying the popup.
				kindInfo.kindId = BuyManager.EN_KindType.e_Null;
				kindInfo.showType = 0;
			}
			break;
		case BuyManager.EN_KindType.e_LQExchange:
			kindInfo = BuyManager.GetInstance ().GetKindsById (BuyManager.EN_KindType.e_LQExchange);
			oppsiteType = BuyManager.GetInstance ().GetOppsiteID (kindInfo.kindId);
			oppsiteInfo = BuyManager.GetInstance ().GetKindsById (oppsiteType);
			kindInfo.goodPrice = oppsiteInfo.goodPrice;
			kindInfo.wechatPrice = oppsiteInfo.wechatPrice;
			kindInfo.alipayPrice = oppsiteInfo.alipayPrice;
			break;
		case BuyManager.EN_KindType.e_GSExchange:
			kindInfo = BuyManager.GetInstance ().GetKindsById (BuyManager.EN_KindType.e_GSExchange);
			oppsiteType = BuyManager.GetInstance ().GetOppsiteID (kindInfo.kindId);
			oppsiteInfo = BuyManager.GetInstance ().GetKindsById (oppsiteType);
			kindInfo.goodPrice = oppsiteInfo.goodPrice;
			kindInfo.wechatPrice = oppsiteInfo.wechatPrice;
			kindInfo.alipayPrice = oppsiteInfo.alipayPrice;
			break;
		case BuyManager.EN_KindType.e_FQExchange:
			kindInfo = BuyManager.GetInstance ().GetKindsById (BuyManager.EN_KindType.e_FQExchange);
			oppsiteType = BuyManager.GetInstance ().GetOppsiteID (kindInfo.kindId);
			oppsiteInfo = BuyManager.GetInstance ().GetKindsById (oppsiteType);
			kindInfo.goodPrice = oppsiteInfo.goodPrice;
			kindInfo.wechatPrice = oppsiteInfo.wechatPrice;
			kindInfo.alipayPrice = oppsiteInfo.alipayPrice;
			break;
		default:
			kindInfo = BuyManager.GetInstance ().GetKindsById (payID);
			break;
		}
		return kindInfo;
	}

	/// <summary>
	/// RMB goods go to BuyManager.ShopBuy with the chosen payment, and the popup stays until
	/// BUYSTATE arrives. Diamond goods are charged at once: on success the item is granted with
	/// source ITEM_SHOP; on failure the diamond gift popup opens for the same cost. Either way the
	/// popup is removed. Any other unit only plays the click sound.
	/// </summary>
	private void BuyGoods(EN_PAYMENT payment)
	{
		if (m_kindInfo.goodUnit == GameDefine.EN_UnitType.UnitRMB) {

			// The position id is computed before POP_PLACE is reset below, because GetPosID reads
			// POP_PLACE.
			string posid = GetPosID(m_kindInfo);
            BuyManager.GetInstance ().ShopBuy (m_kindInfo.kindId, posid, payment);
			DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_WHERE;
            m_isDeficiency = false;

		} else if (m_kindInfo.goodUnit == GameDefine.EN_UnitType.UnitDiamond) {
			// The int cast drops any fractional part of goodPrice before it is negated and
			// charged.
			ObscuredInt diamondCost = (int)(m_kindInfo.goodPrice);
			if (PlayerDataManager.GetInstance ().DiamondsChange (-diamondCost)) {
				DataReportManager.instance.useDiamond (m_kindInfo.kindId, diamondCost, PlayerDataManager.GetInstance ().Diamonds);
				vp_GlobalEvent.Send (EventName.PLAYERDATACHANGE);
				PopUiManager.GetInstance ().RemovePopUI (gameObject);
				BuyManager.GetInstance ().AddObject (m_kindInfo.kindId, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
			} else {
                // Flags the shortage and moves POP_PLACE to ITEM_DIALOGOPEN before opening the
                // diamond gift, so later position ids reflect this failed payment.
                m_isDeficiency = true;
                DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_DIALOGOPEN;
				PopUiManager.GetInstance().ShowDiamondGift((float)diamondCost);
                PopUiManager.GetInstance().RemovePopUI(this.gameObject);
            }
		}
		AudioMusicManager.PlayEffectByID("UI_button");
	}

    /// <summary>
    /// 显示单图礼包
    /// </summary>
    /// <param name="kindInfo"></param>
	private void CreateSingleModel(BuyManager.KindsInfo kindInfo)
    {
		m_kindInfo = kindInfo;
        m_preBoard.gameObject.SetActive(true);
        m_preBoard.sprite = IconManager.Instance.GetSpriteByImgName (m_kindInfo.preName);
		m_preBoard.SetNativeSize ();
	}

    /// <summary>
    /// 新礼包
    /// </summary>
    /// <param name="kindInfo"></param>
    private void ShowNewPreBoard(BuyManager.KindsInfo kindInfo)
    {
        m_kindInfo = kindInfo;
        m_newPreGo.SetActive(true);
        // The new-style image name is the old name with "presentUI" replaced, for example
        // "presentUI_a" becomes "NewPresentUI_a"; a name without that text is used unchanged.
        string imgName = m_kindInfo.preName.Replace("presentUI", "NewPresentUI");
        m_newPreBoard.sprite = IconManager.Instance.GetSpriteByImgName(imgName);
        m_newPreBoard.SetNativeSize();
    }

    /// <summary>
    /// 显示兑换界面
    /// </summary>
    /// <param name="kindInfo"></param>
    private void ShowExchange(BuyManager.KindsInfo kindInfo)
    {
		m_kindInfo = kindInfo;
		m_exchangeGo.SetActive (true);
		m_exchangeIconImage.sprite = IconManager.Instance.GetSpriteByImgName (m_kindInfo.preName);
		m_exchangeIconImage.SetNativeSize ();
		// The price is shown as goodPrice followed by the yuan sign; for exchange kinds this is
		// the counterpart's price copied in GetOppsiteInfo.
		m_exchangePriceText.text = m_kindInfo.goodPrice+"元";
    }

    /// <summary>
    /// 显示礼包界面
    /// </summary>
    /// <param name="kindInfo"></param>
    private void ShowGift(BuyManager.KindsInfo kindInfo)
	{
		m_kindInfo = kindInfo;
		m_giftBoard.SetActive (true);
		m_titleText.text = m_kindInfo.decribe;
		int objCout = m_kindInfo.objList.Count;
		// The template stays hidden; only the clones below are activated.
		m_itemPrefab.gameObject.SetActive (false);
		m_desText.text = m_kindInfo.goodDes;
		GameObject go = null;
		for (int i = 0; i < objCout; i++) {
			go = (GameObject)GameObject.Instantiate (m_itemPrefab.gameObject);
			go.SetActive (true);
			go.transform.SetParent (m_grid.transform);
			// SetParent keeps the world position by default, so the local position, rotation and
			// scale are reset to let the layout group place the clone.
			go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.GetComponent<AwardItem> ().UpdateUI (m_kindInfo.objList [i]);
		}
    }

    /// <summary>
    /// 显示3渠道礼包界面
    /// </summary>
    /// <param name="kindInfo"></param>
    private void ShowThird(BuyManager.KindsInfo kindInfo)
    {
        m_kindInfo = kindInfo;
        m_thirdGo.SetActive(true);
        thirdIconImage.sprite = IconManager.Instance.GetSpriteByImgName(m_kindInfo.preName);
        thirdIconImage.SetNativeSize();
        // Each channel label shows its own price field: SMS uses goodPrice, the others use
        // alipayPrice and wechatPrice.
        thirdSmsText.text = m_kindInfo.goodPrice.ToString() + "元";
        thirdAlipayText.text = m_kindInfo.alipayPrice.ToString() + "元";
        thirdWechatText.text = m_kindInfo.wechatPrice.ToString() + "元";
    }
}
