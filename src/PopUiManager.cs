/*
 * Opens game pop-ups, such as shop offers, gift packs, dialogs, hints and boards, by loading
 * prefabs from Resources, and decides which offer to show from ownership checks, toggles and saved
 * counters. Callers reach it through the lazily built singleton and name a pop-up with EN_PopType.
 * The type goes through ShowPopUI, then ShowPresentPopUI for offer types, and ends in CreatePopUI
 * or a direct Instantiate. CreatePopUI pauses the game through PauseGameManager when m_isPause is
 * set, and RemovePopUI resumes it. Fields such as m_isAssadult, m_isAntitank, m_isRocket and
 * m_extFailNum carry state between calls, so results depend on call order.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PopUiManager
{
    /// <summary>
    /// Player level read once in the constructor; nothing in this class refreshes it afterwards.
    /// </summary>
    public int m_exeLv;
    /// <summary>
    /// Toggle used when neither the TJ nor the JJ pack is owned: true picks TJ next. It starts
    /// true, so the first such pop-up is TJ.
    /// </summary>
    public bool m_isAssadult;
    /// <summary>
    /// Baseline of the saved fail count. IsFailTwice compares the current saved value to it and
    /// resets it when it fires.
    /// </summary>
    public int m_extFailNum;
    /// <summary>
    /// Read by CreatePopUI to decide whether to pause. The ShowPopUI(type, isPause) overload sets
    /// it only for the length of its switch and clears it afterwards, so other entry points pause
    /// only if something else has set it.
    /// </summary>
    public bool m_isPause;
    public bool m_isReborn;
    /// <summary>
    /// Alternation flag for e_AntitankProAndItem. When false the item pack shows next; each call
    /// flips it.
    /// </summary>
    public bool m_isAntitank;
    /// <summary>
    /// Alternation flag for e_RocketProAntItem, handled the same way as m_isAntitank.
    /// </summary>
    public bool m_isRocket;
    public int indexi;

    /// <summary>
    /// Private, so instances come only from GetInstance. PlayerDataManager and SaveManager must be
    /// ready before the first GetInstance call, because this reads both.
    /// </summary>
    private PopUiManager()
    {
        m_exeLv = (int)PlayerDataManager.GetInstance().P_playerData.m_level;
        m_isAssadult = true;
        m_extFailNum = (int)SaveManager.loadFailNum();
        m_isReborn = false;
        m_isAntitank = false;
        m_isRocket = false;
    }
    private static PopUiManager m_popUiManager = null;
    /// <summary>
    /// Builds the instance on first call and returns the same object afterwards. There is no
    /// locking, so this assumes calls from a single thread, as Unity main-thread code does.
    /// </summary>
    public static PopUiManager GetInstance()
    {
        if (m_popUiManager == null)
            m_popUiManager = new PopUiManager();

        return m_popUiManager;
    }
    ////展示自定义引导的2个弹窗
    public GameObject ShowPopUI(EN_PopType type, Action callBack)
    {
        GameObject popObj = null;
        switch (type)
        {
            case EN_PopType.e_NetError:
                popObj = CreatePopUI("common/NetErrorBoard", BuyManager.EN_KindType.e_Null);
                // The confirm button is found by a fixed hierarchy path, so renaming a node in the
                // NetErrorBoard prefab makes Find return null and this line throws. callBack runs
                // on every click, and null is allowed.
                popObj.transform.Find("CurUi/PanelBg/netError/shopSure").GetComponent<Button>().onClick.AddListener(() =>
                {
                    if (callBack != null)
                        callBack();
                });
                return popObj;
            case EN_PopType.e_NewWeaponTip:
                popObj = CreatePopUI("common/NewWeaponBoard", BuyManager.EN_KindType.e_Null);
                return popObj;
        }
        return popObj;
    }

    /// <summary>
    /// Main entry point. isPause is stored in m_isPause so each CreatePopUI reached through the
    /// switch pauses the game. Cases that call GameObject.Instantiate directly bypass CreatePopUI
    /// and never pause. Any type not listed goes on to the offer dispatcher.
    /// </summary>
    public void ShowPopUI(EN_PopType type, bool isPause = true)
    {
        m_isPause = isPause;
        switch (type)
        {
            case EN_PopType.e_ResubmitPvpResult:
                CreatePopUI("common/Reupload");
                break;
            case EN_PopType.e_SuccessBuyBoard: ShowSuccessBuyBoard(); break;//自定义
            case EN_PopType.e_FailBuyBoard: ShowFailBuyBoard(); break;//自定义
            case EN_PopType.e_NetError: ShowNetErrorBoard(); break;//自定义
            case EN_PopType.e_BuybulletBoard: ShowBulletClipBuyBoard(); break;//自定义
            case EN_PopType.e_BuyAvatarBombBoard: ShowAvatarBombBuyBoard(); break;//自定义
            // e_BuyCommomBoard opens the same AvatarBombBuyBoard as e_BuyAvatarBombBoard.
            case EN_PopType.e_BuyCommomBoard: ShowAvatarBombBuyBoard(); break;
            case EN_PopType.e_FirstBuyDiamond: GameObject.Instantiate(Resources.Load("common/FirstBuyDiamond")); break;//自定义
            case EN_PopType.e_CommitScore: GameObject.Instantiate(Resources.Load("common/CommitScore")); break;//自定义
            case EN_PopType.e_NikeName: GameObject.Instantiate(Resources.Load("common/NikeNameBoard")); break;//自定义
            case EN_PopType.e_DivisionUpdate: GameObject.Instantiate(Resources.Load("common/DivisionUpdateBoard")); break;//自定义
            case EN_PopType.e_PVPRebon: CreatePopUI("common/UIPVPReborn"); break;
            case EN_PopType.e_WeaponComposition: GameObject.Instantiate(Resources.Load("common/WeaponCompositionBoard")); break;//合成成功
            case EN_PopType.e_CardBoard: GameObject.Instantiate(Resources.Load("common/CardBoard")); break;//强化卡片
            case EN_PopType.e_NoticeBoard: GameObject.Instantiate(Resources.Load("common/NoticeBoard")); break;
            case EN_PopType.e_ExchangeNotice: GameObject.Instantiate(Resources.Load("common/ExchangeNoticeBoard")); break;
            case EN_PopType.e_CollectionActivity: GameObject.Instantiate(Resources.Load("common/CollectionActivity")); break;
            case EN_PopType.e_PhoneBoard: GameObject.Instantiate(Resources.Load("common/PhoneBoard")); break;//绑定手机
            case EN_PopType.e_RobbedNoticeBoard: GameObject.Instantiate(Resources.Load("common/RobbedNoticeBoard")); break;//掠夺资源通知
            case EN_PopType.e_QQBoard: GameObject.Instantiate(Resources.Load("common/QQBoard")); break;//QQ
            case EN_PopType.e_ItemGet: GameObject.Instantiate(Resources.Load("common/ItemBoard")); break;
            case EN_PopType.e_LevelInfoBoard: GameObject.Instantiate(Resources.Load("common/LevelInfoBoard")); break;
            case EN_PopType.e_GoldExchangeBoard: GameObject.Instantiate(Resources.Load("common/DiamondShiftGoldBoard")); break;
            case EN_PopType.e_SettingPanelBoard: GameObject.Instantiate(Resources.Load("common/SettingPanelBoard")); break;
            case EN_PopType.e_WeaponShowBoard: GameObject.Instantiate(Resources.Load("common/WeaponShowBoard")); break;
            // The quest board prefab gets its QuestBoard script added at runtime rather than
            // carrying it. The "as" cast gives null if the loaded asset is not a GameObject.
            case EN_PopType.E_Quest: GameObject UIgameObject = GameObject.Instantiate(Resources.Load("mainUI/QuestBoard")) as GameObject; UIgameObject.AddComponent<QuestBoard>(); break;
            case EN_PopType.e_LevelUp: ShowPlayerLevelUp(); break;
            case EN_PopType.e_ReBorn: ShowReBornPresent(); break;
            default: ShowPresentPopUI(type); break;
        }
        // Cleared after dispatch so later direct CreatePopUI calls do not pause unless asked to.
        m_isPause = false;
    }

    /// <summary>
    /// Maps offer-type pop-ups to a specific purchase pack. Most cases pass a BuyManager kind to
    /// CreatePopUI, so PresentModel builds the pop-up and the "common/PresentModel" path is not
    /// used. Types with no case here, e_UIHonorShop included, create nothing.
    /// </summary>
    private void ShowPresentPopUI(EN_PopType type)
    {
        switch (type)
        {
            case EN_PopType.e_TJGod://突击银血
                ShowTJPresent();
                break;
            case EN_PopType.e_JJGod://加筋银血
                ShowJJPresent();
                break;
            case EN_PopType.e_OldMan://超值金血
                // e_OldMan chooses between the TJ and JJ packs by ownership and the m_isAssadult
                // toggle. See ShowOldManPresentByClick.
                ShowOldManPresentByClick();
                break;
            case EN_PopType.e_BestGod://超值金弹
                ShowBestPowerPresentByClick();
                break;
            case EN_PopType.e_Vip://VIP
                ShowVIPPresentByClick();
                break;
            case EN_PopType.e_Item://ITEM
                ShowItemPresent();
                break;
            case EN_PopType.e_Antitank://反坦克
                ShowAntitankPresent();
                break;
            case EN_PopType.e_AntitankProfesser:
                ShowAntitankProfesserPresent();
                break;
            case EN_PopType.e_Rocket:
                ShowRocketPresent();
                break;
            case EN_PopType.e_RocketProfesser:
                ShowRocketProfesserPresent();
                break;
            // Example: ShowGoldGift sends e_ABigGold here, and ShowABigGold then opens the
            // e_VeryBigGold pack.
            case EN_PopType.e_ABigGold:
                ShowABigGold();
                break;
            case EN_PopType.e_SmallDiamond:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_SmallDiamond);
                break;
            case EN_PopType.e_ABigDiamond:
                ShowABigDiamond();
                break;
            case EN_PopType.e_AntitankProAndItem:
                ShowAntitankProAndItem();
                break;
            case EN_PopType.e_RocketProAntItem:
                ShowRocketProAndItem();
                break;
            case EN_PopType.e_XunZhang://勋章
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_XunZhang);
                break;
            case EN_PopType.e_ZhiZunXunZhang:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_ZhiZunXunZhang);
                break;
            // The enum name and the BuyManager kind differ here: e_TooBigDiamond opens the
            // e_BigBigDiamond pack.
            case EN_PopType.e_TooBigDiamond:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BigBigDiamond);
                break;
            case EN_PopType.e_VeryBigDiamond:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_VeryBigDiamond);
                break;
            case EN_PopType.e_SmallXunZhang:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_SmallXunZhang);
                break;
            case EN_PopType.e_CheapGift:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_CheapGift);
                break;
            case EN_PopType.e_CureBag:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_CureBag);
                break;
            case EN_PopType.e_EliteGift:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_ELITE);
                break;
            case EN_PopType.e_FireGift:
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_FireGift);
                break;
            case EN_PopType.e_EquipUpMax://全屏幕竖版
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_EQUIPALLMAX);
                break;
            case EN_PopType.e_BuyEquipUpSuccess://全屏幕竖版
                CreatePopUI("common/EquipMaxBoard");
                break;
            case EN_PopType.e_LeaseWeapon://全屏幕竖版
                CreatePopUI("common/LeaseWeaponBoard");
                break;
            case EN_PopType.e_LQGift://全屏幕竖版
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_LQGift);
                break;
            case EN_PopType.e_FQGift://全屏幕竖版
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_FQGift);
                break;
            case EN_PopType.e_GSGift://全屏幕竖版
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_GSGift);
                break;
            case EN_PopType.e_BaseMater://全屏幕竖版
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BaseMater);
                break;
            case EN_PopType.e_SixStarSnipe://全屏幕竖版
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_SixStarSnipe);
                break;
            case EN_PopType.e_Drone3://全屏幕竖版
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_Drone3);
                break;
            case EN_PopType.e_pvpAdvancedBoard://全屏幕竖版
                CreatePopUI("common/pvpAdvancedBoard");
                break;
            case EN_PopType.e_SevenDayBoard:
                CreatePopUI("common/SevenDaySignInBoard");
                break;
            case EN_PopType.e_SpringActBoard:
                CreatePopUI("common/SpringActBoard");
                break;
            case EN_PopType.e_UIHonorShop:
                break;
            // e_GoldBundle and e_BestGod share ShowBestPowerPresentByClick, which shows the gold
            // bundle only while it is not owned.
            case EN_PopType.e_GoldBundle:
                ShowBestPowerPresentByClick();
                break;
            case EN_PopType.e_CheapBundle:
                ShowCheapBundlePresentByClick();
                break;
        }
    }
    //SuccessBuyBorad
    //string dialog 对话
    //type弹窗类型
    public void ShowPresentPopUI(EN_PopType type, string dialog, bool isShowDiamond = false, int id = 0, string tagDialog = null)
    {
        GameObject popObj = null;
        switch (type)
        {
            case EN_PopType.e_CustomDialog:
                popObj = CreatePopUI("common/DialogBoard");
                // The SuccessBuyBorad script sits on the "CurUi" child, not on the prefab root, so
                // the lookup goes through that child.
                var script = popObj.transform.Find("CurUi").GetComponent<SuccessBuyBorad>();
                // A non-null tagDialog picks the two-argument init. Otherwise only the body text
                // is set.
                if (tagDialog != null)
                {
                    script.init(dialog, tagDialog);
                }
                else
                {
                    script.init(dialog);
                }

                break;
            case EN_PopType.e_CustomGet:
                popObj = CreatePopUI("common/GetBoard");
                var skgw = popObj.transform.Find("CurUi").GetComponent<SuccessBuyBorad>();
                skgw.init(dialog);
                skgw.SetIsShowDiamond(isShowDiamond);
                break;
            case EN_PopType.e_CustomConfirm:
                popObj = CreatePopUI("common/CustomConfirmBoard");
                // Unlike the other two cases, CustomConfirmBoard is read from the root object.
                popObj.GetComponent<CustomConfirmBoard>().GetData(dialog, id);
                break;
            default:
                ShowPresentPopUI(type);
                break;
        }
    }
    //显示带对话框的弹窗
    public void ShowPresentPopUI(EN_PopType type, string dialog, string tagDialog)
    {
        GameObject popObj = null;
        switch (type)
        {
            case EN_PopType.e_CustomDialog:
                popObj = CreatePopUI("common/DialogBoard");
                var script = popObj.transform.Find("CurUi").GetComponent<SuccessBuyBorad>();
                if (tagDialog != null)
                {
                    script.init(dialog, tagDialog);
                }
                else
                {
                    script.init(dialog);
                }
                break;
            default:
                ShowPresentPopUI(type);
                break;
        }
    }

    /// <summary>
    /// Resumes the game on every call, whether or not the pop-up paused it. DestroyImmediate
    /// removes the object at once instead of at the end of the frame.
    /// </summary>
    public void RemovePopUI(GameObject popObj)
    {
        PauseGameManager.Instance().ResumeGame();
        GameObject.DestroyImmediate(popObj);
    }

    /// <summary>
    /// With a BuyManager kind, PresentModel.ShowAndCreate builds the pop-up and popName is ignored.
    /// It pauses only when an object came back, and the return value may be null. With e_Null, the
    /// prefab at popName is loaded and instantiated. Both paths pause only if m_isPause is true.
    /// </summary>
    public GameObject CreatePopUI(string popName, BuyManager.EN_KindType type = BuyManager.EN_KindType.e_Null)
    {
        GameObject popObj = null;
        if (type != BuyManager.EN_KindType.e_Null)
        {
            popObj = PresentModel.ShowAndCreate(type);
            if (m_isPause && popObj != null)
            {
                PauseGameManager.Instance().PauseGame();
            }
            return popObj;
        }

        // The "as" cast yields null when the asset at popName is missing or is not a GameObject,
        // and the pause below still runs in that case.
        popObj = GameObject.Instantiate(Resources.Load(popName)) as GameObject;
        if (m_isPause)
            PauseGameManager.Instance().PauseGame();
        return popObj;
    }

    /// <summary>
    /// Reports a view of e_VeryBigGold, then opens e_ABigGold, which resolves to the e_VeryBigGold
    /// pack, so the reported kind and the shown pack match.
    /// </summary>
    public void ShowGoldGift()
    {
        DataReportManager.instance.DataEyeForView(BuyManager.EN_KindType.e_VeryBigGold);
        ShowPopUI(EN_PopType.e_ABigGold);
    }
    /// <summary>
    /// Reports a view of e_VeryBigDiamond and opens that pack through ShowPopUI, which pauses by
    /// default. count is not read.
    /// </summary>
    public void ShowDiamondGift(float count = 0f)
    {
        DataReportManager.instance.DataEyeForView(BuyManager.EN_KindType.e_VeryBigDiamond);
        ShowPopUI(PopUiManager.EN_PopType.e_VeryBigDiamond);
    }
    public void ShowBigDiamond()
    {
        DataReportManager.instance.DataEyeForView(BuyManager.EN_KindType.e_VeryBigDiamond);
        ShowPopUI(PopUiManager.EN_PopType.e_VeryBigDiamond);
    }
    /// <summary>
    /// Settles the purchase through BuyManager.ReturnSuccessBuy first, passing goods by ref, so the
    /// diamond offer opens after that call returns.
    /// </summary>
    public void ShowDiamondGift(ref BuyManager.KindsInfo goods, DataReportManager.EN_ITEMSOURCE from, Action action)
    {
        BuyManager.GetInstance().ReturnSuccessBuy(ref goods, from, action);
        ShowDiamondGift((float)goods.goodPrice);
    }


    private bool IsLevelUp()
    {
        return true;
    }
    /// <summary>
    /// IsLevelUp always returns true, so each e_LevelUp sends the global LEVELUPMESSAGE event and
    /// then creates the level-up pop-up, in that order.
    /// </summary>
    private void ShowPlayerLevelUp()
    {
        if (IsLevelUp())
        {
            vp_GlobalEvent.Send(EventName.LEVELUPMESSAGE);
            CreatePopUI("common/PlayerLvUpUi");
        }
    }

    /// <summary>
    /// The newbie pack offer is wanted only while BuyManager reports e_NewBiePre as not owned.
    /// </summary>
    private bool IsShowNewBie()
    {
        return !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_NewBiePre);
    }
    private void ShowNewBiePresent()
    {
        if (IsShowNewBie()) { CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_NewBiePre); }
    }

    /// <summary>
    /// Always true, so e_ReBorn always creates the ReBornPresent board.
    /// </summary>
    private bool IsShowReBorn()
    {
        return true;
    }
    private void ShowReBornPresent()
    {
        if (IsShowReBorn())
        {
            CreatePopUI("common/ReBornPresent");
        }
    }

    private bool IsShowAntitank()
    {
        return true;
    }
    private void ShowAntitankPresent()
    {
        if (IsShowAntitank())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_AntitankPre);
        }
    }

    private void ShowAntitankProfesserPresent()
    {
        CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_AntitankeProfesser);
    }

    /// <summary>
    /// Alternates between the item pack and the antitank professional pack. With m_isAntitank
    /// false, call 1 shows the item pack and sets the flag true, call 2 shows the professional pack
    /// and sets it false again.
    /// </summary>
    private void ShowAntitankProAndItem()
    {
        if (m_isAntitank)
        {
            ShowAntitankProfesserPresent();
        }
        else
        {
            ShowItemPresent();
        }
        m_isAntitank = !m_isAntitank;
    }

    private bool IsShowRocket()
    {
        return true;
    }
    private void ShowRocketPresent()
    {
        if (IsShowRocket())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_rocketPre);
        }
    }

    private void ShowRocketProfesserPresent()
    {
        CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_RocketProfesser);
    }

    /// <summary>
    /// Same alternation as ShowAntitankProAndItem, driven by m_isRocket: item pack first, then the
    /// rocket professional pack.
    /// </summary>
    private void ShowRocketProAndItem()
    {
        if (m_isRocket)
        {
            ShowRocketProfesserPresent();
        }
        else
        {
            ShowItemPresent();
        }
        m_isRocket = !m_isRocket;
    }

    /// <summary>
    /// True while the TJ pack is not owned. The ownership lookup runs on every call, with no
    /// caching.
    /// </summary>
    private bool IsShowAssault()
    {
        bool isShow = false;
        {
            isShow = !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_TJPre);
        }
        return isShow;
    }
    private bool IsShowAWP()
    {
        bool isShow = false;
        {
            isShow = !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_JJPre);
        }
        return isShow;
    }
    private bool IsShowBestPower()
    {
        bool isShow = false;
        {
            isShow = !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_goldBundle);
        }
        return isShow;
    }
    private bool IsShowCheapBundle()
    {
        bool isShow = false;
        {
            isShow = !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_cheapBundle);
        }
        return isShow;
    }
    /// <summary>
    /// Fires once at least two new failures have been saved since the baseline. Example: baseline 3
    /// and saved 5 gives 5 - 3 = 2, so it returns true and the baseline becomes 5. A later saved 6
    /// gives 1, so it returns false.
    /// </summary>
    private bool IsFailTwice()
    {
        bool isShow = false;
        int s = (int)SaveManager.loadFailNum();
        if (s - m_extFailNum >= 2)
        {
            // Rebaselining here means the next trigger needs two more failures, whether or not the
            // caller then shows anything.
            m_extFailNum = (int)SaveManager.loadFailNum();
            isShow = true;
        }
        return isShow;
    }

    private void ShowTJPresent()
    {
        if (IsShowAssault())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_TJPre);
        }
    }
    private void ShowJJPresent()
    {
        if (IsShowAWP())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_JJPre);
        }
    }
    /// <summary>
    /// If neither pack is owned, it shows one and flips m_isAssadult, so clicks alternate TJ, JJ,
    /// TJ and so on. If exactly one is not owned, only that one shows. If both are owned, nothing
    /// opens.
    /// </summary>
    private void ShowOldManPresentByClick()
    {
        if (IsShowAssault() && IsShowAWP())
        {
            if (m_isAssadult == true)
            {
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_TJPre);
            }
            else
            {
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_JJPre);
            }
            m_isAssadult = !m_isAssadult;
        }
        else
        {
            if (IsShowAssault())
            {
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_TJPre);
            }
            if (IsShowAWP())
            {
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_JJPre);
            }
        }
    }

    private void ShowBestPowerPresentByClick()
    {
        if (IsShowBestPower())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_goldBundle);
        }
    }

    private void ShowCheapBundlePresentByClick()
    {
        if (IsShowCheapBundle())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_cheapBundle);
        }
    }
    /// <summary>
    /// Skipped while the interface with btnId_index11 is locked. Otherwise, after two new saved
    /// failures, it offers the elite gift if e_ELITE is not owned. The fail baseline resets even
    /// when the gift is already owned.
    /// </summary>
    public void ShowOldManAndBestPowerPresentByAuto()
    {
        if (LevelLockManager.Instance().GetInterfaceIsLock(LevelLockManager.btnId_index11))
            return;
        if (IsFailTwice())
        {
            if (!BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_ELITE))
            {
                // Goes through ShowPopUI with its default isPause, so the elite gift pauses the
                // game.
                ShowPopUI(EN_PopType.e_EliteGift);
            }
        }
    }
    /// <summary>
    /// True while the e_showVip daily counter is 0. ShowVIPPresentOrDiamondByAuto increments it, so
    /// later calls return false until the counter reads 0 again.
    /// </summary>
    private bool IsNewDay()
    {
        return SaveManager.Instance.loadDailyDataByType(GameDefine.DailyDataType.e_showVip) == 0 ? true : false;
    }
    public bool IsShowVIP()
    {
        return !BuyManager.GetInstance().IsHavedByKindId(BuyManager.EN_KindType.e_VIPPre);
    }
    private void ShowVIPPresentByClick()
    {
        if (IsShowVIP())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_VIPPre);
        }
    }
    /// <summary>
    /// Shows at most one automatic offer while the daily counter is 0: the VIP pack if it is not
    /// owned, otherwise the big diamond pack. Incrementing the counter after the pop-up blocks
    /// repeats. It calls CreatePopUI directly, so pausing depends on the current m_isPause.
    /// </summary>
    public void ShowVIPPresentOrDiamondByAuto()
    {
        if (LevelLockManager.Instance().GetInterfaceIsLock(LevelLockManager.btnId_index11))
            return;
        if (IsNewDay())
        {
            if (IsShowVIP())
            {
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_VIPPre);
            }
            else
            {
                CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BigDiamond);
            }
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_showVip, 1);
        }
    }

    /// <summary>
    /// Always true, so the battle item pack is shown unconditionally. The ProAndItem toggles rely
    /// on this.
    /// </summary>
    private bool IsShowItem()
    {
        return true;
    }
    private void ShowItemPresent()
    {
        if (IsShowItem())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_battleItem);
        }
    }

    private bool IsShowABigGold()
    {
        return true;
    }

    private void ShowABigGold()
    {
        if (IsShowABigGold())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_VeryBigGold);
        }
    }

    private bool IsShowABigDiamond()
    {
        return true;
    }
    private void ShowABigDiamond()
    {
        if (IsShowABigDiamond())
        {
            CreatePopUI("common/PresentModel", BuyManager.EN_KindType.e_BigDiamond);
        }
    }

    /// <summary>
    /// Each of these small helpers opens a fixed prefab through CreatePopUI and pauses when
    /// m_isPause is set.
    /// </summary>
    private void ShowAvatarBombBuyBoard()
    {
        CreatePopUI("common/AvatarBombBuyBoard");
    }
    private void ShowBulletClipBuyBoard()
    {
        CreatePopUI("common/BulletclipBuyBoard");
    }
    private void ShowSuccessBuyBoard()
    {
        CreatePopUI("common/SuccessBuyBoard");
    }
    private void ShowFailBuyBoard()
    {
        CreatePopUI("common/FailBuyBoard");
    }
    private void ShowNetErrorBoard()
    {
        CreatePopUI("common/NetErrorBoard");
    }
    //显示网络错误对话框
    public void ShowNetError(int status)
    {
        // Fills the HTTP or server status code into the dialog body and uses the two-string
        // overload so a title appears. It goes through the singleton rather than this instance.
        GetInstance().ShowPresentPopUI(EN_PopType.e_CustomDialog, string.Format("网络异常 错误码{0}\n\n请联系客服", status), "网络错误");
    }
    /// <summary>
    /// Reuses a child named "GameHintUI" under _parent when one exists, so repeated hints share one
    /// object. Otherwise it creates the hint, parents it and names it so the next call finds it. In
    /// both cases init then sets the text and _maxtime. _parent must not be null.
    /// </summary>
    public GameObject CreateGameHint(Transform _parent, string _content, float _maxtime = 1)
    {
        GameObject go_create;
        if (_parent.Find("GameHintUI"))
        {
            go_create = _parent.Find("GameHintUI").gameObject;
            go_create.SetActive(true);
        }
        else
        {
            go_create = GameObject.Instantiate(Resources.Load("mainUI/GameHint")) as GameObject;
            go_create.SetActive(true);
            // Passing false keeps local layout values instead of the world position, and scale and
            // anchors are reset next because the prefab may carry other values.
            go_create.transform.SetParent(_parent, false);
            go_create.transform.localScale = Vector3.one;
            RectTransform rectT = (RectTransform)go_create.transform;
            rectT.anchoredPosition3D = Vector3.zero;
            rectT.anchoredPosition = new Vector2(0, 0);
            // Moving it to the last sibling draws it above the other UI children. The rename that
            // follows is what lets later Find calls reuse it.
            rectT.SetAsLastSibling();
            rectT.name = "GameHintUI";
        }
        go_create.transform.GetComponent<GameHintUI>().init(_content, _maxtime);
        return go_create;
    }

    //荣勋商店
    public GameObject CreateHonorShopUI(Transform _parent)
    {
        GameObject go_create;
        if (_parent.Find("HonorShopUI"))
        {
            go_create = _parent.Find("HonorShopUI").gameObject;
            go_create.SetActive(true);
        }
        else
        {
            go_create = GameObject.Instantiate(Resources.Load("HonorUi/UIHonorShop")) as GameObject;
            go_create.SetActive(true);
            go_create.transform.SetParent(_parent, false);
            go_create.transform.localScale = Vector3.one;
            RectTransform rectT = (RectTransform)go_create.transform;
            rectT.anchoredPosition3D = Vector3.zero;
            rectT.anchoredPosition = new Vector2(0, 0);
            rectT.SetAsLastSibling();
            rectT.name = "HonorShopUI";
        }
        return go_create;
    }

    //查看武器合成
    public GameObject CreateSynthetic(WeaponInif _WeaponInif, int _type)
    {
   
            var obj = GameObject.Instantiate(Resources.Load("common/weaponSyntheticBoard")) as GameObject;
            obj.SetActive(true);
            var script = obj.GetComponent<weaponSyntheticBoard>();
          
             script.initStart(_WeaponInif, _type);
       
       
        return obj;
    }

    //购买界面
    public GameObject CreatePurchaseBoard(BuyManager.EN_KindType type,DataReportManager.EN_ITEMSOURCE item)
    {
        var obj = GameObject.Instantiate(Resources.Load("common/PurchaseHonorBoard")) as GameObject;
        var script = obj.GetComponent<PurchaseHonorBoard>();
        script.initStart(type, item);
        return obj;
    }

    /// <summary>
    /// Numbering starts at 1 and follows declaration order, so inserting or reordering members
    /// shifts the value of every later member. That matters wherever these are stored or compared
    /// as numbers.
    /// </summary>
    public enum EN_PopType
    {
        e_LevelUp = 0x1,//武器升级到达X级 银血、金血
        e_NewBie,
        e_ReBorn,
        e_TJGod,
        e_JJGod,
        e_BestGod,
        e_Vip,

        e_Item,
        e_Antitank,
        e_AntitankProfesser,
        e_Rocket,
        e_RocketProfesser,

        e_ABigGold,
        e_SmallDiamond,
        e_ABigDiamond,

        e_OldMan,

        e_SuccessBuyBoard, //兑换成功

        e_FailBuyBoard,
        e_AntitankProAndItem,
        e_RocketProAntItem,

        e_BuybulletBoard,
        e_BuyAvatarBombBoard,
        e_NetError,

        e_CustomDialog, //自定义对话框
        e_CustomGet, // 自定义获得框
        e_CustomConfirm,

        e_XunZhang,
        e_ZhiZunXunZhang,
        e_TooBigDiamond,
        e_VeryBigDiamond,
        e_CheapGift,
        e_CureBag,
        e_FirstBuyDiamond,
        e_SmallXunZhang,
        e_BuyCommomBoard,
        e_EliteGift,
        e_CommitScore,
        e_NikeName,
        e_NewWeaponTip,
        /// <summary>
        /// No switch in this class has a case for e_XingHang95, so it reaches ShowPresentPopUI and
        /// creates nothing.
        /// </summary>
        e_XingHang95,
        e_FireGift,
        e_EquipUpMax,
        e_BuyEquipUpSuccess,
        e_LeaseWeapon,
        e_LQGift,
        e_FQGift,
        e_GSGift,
        e_BaseMater,
        e_DivisionUpdate,
        e_WeaponComposition,
        e_CardBoard,
        e_ResubmitPvpResult, //PVP战斗
        e_PVPRebon,
        e_NoticeBoard,
        e_ExchangeNotice,
        e_CollectionActivity,
        e_PhoneBoard,
        e_RobbedNoticeBoard,
        e_QQBoard,
        E_Quest,//任务tab
        e_SixStarSnipe,//6星猎手
        e_Drone3,//3号无人机
        e_ItemGet,//获得奖励显示
        e_LevelInfoBoard,//关卡难度选择
        e_GoldExchangeBoard,//金币兑换钻石
        e_SettingPanelBoard,
        e_WeaponShowBoard,
        e_pvpAdvancedBoard,
        e_SevenDayBoard,
        e_UIHonorShop,
        e_SpringActBoard,
        e_GoldBundle,
        e_CheapBundle,
    }
}
