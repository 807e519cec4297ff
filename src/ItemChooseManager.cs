/*
 * Drives a four-board item shop before a battle. Boards 1 to 3 sell items from the item_shop
 * table, keyed by the strings 1 to 3, and board 4 buys a random battle buff. OnEnable sets each
 * board's grey lock overlay and refreshes owned counts and prices, and each purchase refreshes
 * them again. Purchases charge diamonds scaled by the VIP discount unless the current guide step
 * makes the item free; a failed charge opens a diamond popup. buyBuff stores the rolled buff in
 * fields that setPlayerBuffStatus later copies to the player data, so buyBuff must run first for
 * the copy to carry a roll.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class ItemChooseManager : MonoBehaviour
{
    [SerializeField]
    private Sprite m_coinImage;
    [SerializeField]
    private Sprite m_diamondImage;
    private Text m_battleBuffText;
    private GameObject m_battleBuff;
    /// <summary>
    /// Buff id rolled by buyBuff, 601 or higher, and 0 until a roll happens.
    /// </summary>
    private int m_randBuffType;
    /// <summary>
    /// Rolled strength as a fraction, shown as a percent. For example, 0.15 shows as 15%.
    /// </summary>
    private float m_randBuffValue;

    Transform battleButton;

    void Awake()
    {
    }

    void Start()
    {
        // BattleButton is found by name anywhere in the scene, not under this object.
        battleButton = GameObject.Find("BattleButton").transform;
        m_battleBuff = battleButton.Find("bufferBoard").gameObject;
        m_battleBuffText = battleButton.Find("bufferBoard/bufferText").GetComponent<Text>();
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "EnterUI", "ItemChooseBuy");
        GuideSystem.NoShieldTouch();
            
    }

    /// <summary>
    /// 判断物品是否免费
    /// </summary>
    /// <param name="index">物品ID</param>
    /// <returns>是否免费</returns>
    public bool isFreeFun(int index)
    {
        // A board is free when the guide's special type matches its value: board 4 with 3, board 1
        // with 6, board 2 with 4 and board 3 with 5. Any other index is never free.
        switch (index)
        {
            case 4:
                if (GuideSystem.Instance().getSpecialType() == 3)
                {
                    return true;
                }
                break;
            case 1:
                if (GuideSystem.Instance().getSpecialType() == 6)
                {
                    return true;
                }
                break;
            case 2:
                if (GuideSystem.Instance().getSpecialType() == 4)
                {
                    return true;
                }
                break;
            case 3:
                if (GuideSystem.Instance().getSpecialType() == 5)
                {
                    return true;
                }
                break;
            default:
                break;
        }
        return false;
    }
    void OnEnable()
    {
        // Boards 1 to 4 match the children itemChooseBoard_1 to itemChooseBoard_4.
        for (int i = 1; i < 5; ++i)
        {
            Transform curBoard = this.transform.Find("itemChooseBoard_" + i);
            int interfaceId;
            switch (i)
            {
                case 1:
                    interfaceId = LevelLockManager.btnId_index11;
                    // The overlay starts on and is turned off if either check says the board is
                    // open. It stays on only when both checks report the board locked.
                    curBoard.Find("greyShader").gameObject.SetActive(true);
                    if (ButtonUnblock.Instance().GetIsShow("itemChooseBoard_" + 1))
                    {
                        curBoard.Find("greyShader").gameObject.SetActive(false);

                    }
                    break;
                case 2:
                    interfaceId = LevelLockManager.btnId_index4;
                    curBoard.Find("greyShader").gameObject.SetActive(true);
                    if (ButtonUnblock.Instance().GetIsShow("itemChooseBoard_" + 2))
                    {
                        curBoard.Find("greyShader").gameObject.SetActive(false);
                    }
                    break;
                case 3:
                    interfaceId = LevelLockManager.btnId_index7;
                    curBoard.Find("greyShader").gameObject.SetActive(true);

                    if (ButtonUnblock.Instance().GetIsShow("itemChooseBoard_" + 3))
                    {
                        curBoard.Find("greyShader").gameObject.SetActive(false);
                    }
                    break;
                case 4:
                    interfaceId = LevelLockManager.btnId_index2;
                    curBoard.Find("greyShader").gameObject.SetActive(true);

                    if (ButtonUnblock.Instance().GetIsShow("itemChooseBoard_" + 4))
                    {
                        curBoard.Find("greyShader").gameObject.SetActive(false);
                    }
                    break;
                default:
                    interfaceId = -1;
                    break;
            }
            // The lock manager's interface check is the second way the overlay can be removed.
            if (!LevelLockManager.Instance().GetInterfaceIsLock(interfaceId))
            {
                curBoard.Find("greyShader").gameObject.SetActive(false);
            }
        }
        RefreshItemNum();
        RefreshPrice();
        GuideSystem.NoShieldTouch();
    }

    public void RefreshPrice()
    {
        for (int i = 1; i < 5; ++i)
        {
            Transform curBoard = this.transform.Find("itemChooseBoard_" + i);
            // Table rows are keyed by the board number as a string.
            curBoard.Find("name").GetComponent<Text>().text = item_shop.Instance().getById("" + i, "item_name");
            curBoard.Find("describe").GetComponent<Text>().text = item_shop.Instance().getById("" + i, "item_describe");

            //神级buff免费
            if (isFreeFun(i))
            {
                curBoard.Find("buy/Text").GetComponent<Text>().text = "免费";
            }
            else
            {
                // The shown price is out_price times the VIP diamond discount. For example, 50
                // with a factor of 0.8 shows 40.
                curBoard.Find("buy/Text").GetComponent<Text>().text = (item_shop.Instance().getIntById("" + i, "out_price") * VipManage.GetInstance().GetDiamondDiscount()).ToString();
            }

            curBoard.Find("greyShader/lockText").GetComponent<Text>().text = item_shop.Instance().getById("" + i, "unlock_word");
            // out_unit 2 shows the diamond icon and 3 shows the coin icon. Any other value leaves
            // the sprite unchanged.
            if (item_shop.Instance().getIntById("" + i, "out_unit") == 2)
            {
                curBoard.Find("buy/priceType").GetComponent<Image>().sprite = m_diamondImage;
            }
            else if (item_shop.Instance().getIntById("" + i, "out_unit") == 3)
            {
                curBoard.Find("buy/priceType").GetComponent<Image>().sprite = m_coinImage;
            }
        }
    }

    private void RefreshItemNum()
    {
        for (int i = 1; i < 5; ++i)
        {
            Transform curBoard = this.transform.Find("itemChooseBoard_" + i);
            // Only boards 1 to 3 have an owned count; the buff board shows none.
            if (i < 4)
            {
                int goodsNum = ItemManager.instance.getItemNumById(item_shop.Instance().getIntById("" + i, "item_ID"));
                curBoard.Find("num/Text").GetComponent<Text>().text = "" + goodsNum;
            }
        }
    }

    public void addItemNum(int itemID)
    {
        bool isFree = false;
        // itemID is both the board number and the item_shop row key.
        int price = item_shop.Instance().getIntById("" + itemID, "out_price");
        //神级buff免费
        if (isFreeFun(itemID))
        {
            isFree = true;
            price = 0;
        }


        AudioMusicManager.PlayEffectByID("UI_button");
        // DiamondsChange is evaluated before isFree, so for a free item it still runs with an
        // amount of 0. For a paid item the truncated discounted price is charged; for example, 30
        // at a factor of 0.5 calls it with -15.
        if ((PlayerDataManager.GetInstance().DiamondsChange((int)(-1 * price * VipManage.GetInstance().GetDiamondDiscount()))) || isFree)
        {
            this.transform.Find("buyEffect2_" + itemID).GetComponent<ParticleSystem>().Play();
            GameDefine.ObjectInfo itemInfo = new GameDefine.ObjectInfo();
            itemInfo.objectType = GameDefine.EN_ObjectType.ObjectItem;
            // Grants item_number units of the row's item_ID, so one purchase can give several
            // items.
            itemInfo.objectNum = item_shop.Instance().getIntById("" + itemID, "item_number");
            itemInfo.objectId = item_shop.Instance().getIntById("" + itemID, "item_ID");
            AddObjectManager.Instance.AddObjectByObjectInfo(itemInfo, 3);

            // Each item id sends its own guide click event. The diamond report is sent only for
            // paid purchases.
            if (itemID == 1)
            {
                //引导
                vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "itemChooseBoard_1/buy");
                //数据上报
                if (!isFree)
                {
                    DataReportManager.instance.useDiamond(BuyManager.EN_KindType.e_szRPG, item_shop.Instance().getIntById("1", "out_price") * (int)VipManage.GetInstance().GetDiamondDiscount(), PlayerDataManager.GetInstance().Diamonds);
                }
            }
            if (itemID == 2)
            {
                //引导
                vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "itemChooseBoard_2/buy");
                //数据上报
                if (!isFree)
                {
                    DataReportManager.instance.useDiamond(BuyManager.EN_KindType.e_szGrenda, item_shop.Instance().getIntById("2", "out_price") * (int)VipManage.GetInstance().GetDiamondDiscount(), PlayerDataManager.GetInstance().Diamonds);
                }
            }
            if (itemID == 3)
            {
                //引导
                vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "itemChooseBoard_3/buy");
                //数据上报
                if (!isFree)
                {
                    DataReportManager.instance.useDiamond(BuyManager.EN_KindType.e_szCure, item_shop.Instance().getIntById("3", "out_price") * (int)VipManage.GetInstance().GetDiamondDiscount(), PlayerDataManager.GetInstance().Diamonds);
                }
            }
        }
        else
        {
            // A failed charge records the popup source and the shortage flag before the diamond
            // gift popup opens.
            DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_MAINDIAMOND;
            PresentModel.m_isDeficiency = true;
            PopUiManager.GetInstance().ShowDiamondGift(999);
        }

        // Prices and counts are refreshed after both success and failure, so the labels follow the
        // current counts and guide state.
        RefreshPrice();
        RefreshItemNum();
    }

    public void buyBuff()
    {
        AudioMusicManager.PlayEffectByID("UI_button");

        bool isFree = false;
        int price = item_shop.Instance().getIntById("" + 4, "out_price");
        //神级buff免费
        if (isFreeFun(4))
        {
            isFree = true;
            price = 0;
        }


        // isFree is checked first here, so a free buff skips the diamond change entirely.
        if (isFree || PlayerDataManager.GetInstance().DiamondsChange((int)(-1 * price * VipManage.GetInstance().GetDiamondDiscount())))
        {
            //数据上报
            DataReportManager.instance.useDiamond(BuyManager.EN_KindType.e_szBUFF, item_shop.Instance().getIntById("4", "out_price") * (int)VipManage.GetInstance().GetDiamondDiscount(), PlayerDataManager.GetInstance().Diamonds);
            DataReportManager.instance.GetItemForGame(7, 4, 1, 3);
            SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_useBuff, 1);

            // The integer roll is 1 to 103 inclusive, because int Range excludes its upper bound.
            // Rolls 1-20 give 601, 21-40 give 602, 41-60 give 603, 61-80 give 604 and 81-100 give
            // 605, while 101, 102 and 103 give 606, 607 and 608. So each of the first five has
            // odds of 20 in 103 and each of the rest 1 in 103.
            int randBuffType = UnityEngine.Random.Range(1, 104);
            if (randBuffType <= 20)
            {
                m_randBuffType = 601;
            }
            else if (randBuffType <= 40)
            {
                m_randBuffType = 602;
            }
            else if (randBuffType <= 60)
            {
                m_randBuffType = 603;
            }
            else if (randBuffType <= 80)
            {
                m_randBuffType = 604;
            }
            else if (randBuffType <= 100)
            {
                m_randBuffType = 605;
            }
            else if (randBuffType <= 101)
            {
                m_randBuffType = 606;
            }
            else if (randBuffType <= 102)
            {
                m_randBuffType = 607;
            }
            else if (randBuffType <= 103)
            {
                m_randBuffType = 608;
            }
            else if (randBuffType <= 104)
            {
                m_randBuffType = 609;
            }
            ItemUseData buffData = new ItemUseData();
            // The rolled id selects the buff data row.
            buffData.LoadDataById("" + m_randBuffType);
            // Float Range includes both bounds, so the value lies between the row's lower and
            // upper damage values.
            m_randBuffValue = UnityEngine.Random.Range(buffData.Item_damage_lower, buffData.Item_damage_upper);

            // The name's D% placeholder becomes the value as a whole percent. For example, 0.153
            // displays as 15%.
            m_battleBuffText.text = buffData.Item_name.Replace("D%", (m_randBuffValue * 100).ToString("f0") + "%");
            showBuffInterface();

            //引导
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "itemChooseBoard_4/buy");
            RefreshPrice();
        }
        else
        {
            DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_MAINDIAMOND;
            PresentModel.m_isDeficiency = true;
            // A failed buff purchase opens a large diamond popup, unlike the item boards, which
            // open the diamond gift.
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ABigDiamond, true);
        }
    }

    public void showBuffInterface()
    {
        m_battleBuff.SetActive(true);
    }

    public void setPlayerBuffStatus()
    {
        // Copies the last roll. If called before any buyBuff, it stores 0 for both values.
        PlayerDataManager.GetInstance().m_battlebuffID = m_randBuffType;
        PlayerDataManager.GetInstance().m_battlebuffValue = m_randBuffValue;
    }
}
