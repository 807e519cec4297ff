/*
 * Drives one shop slot. Awake looks up each child widget by path once, CreateGood fills the slot
 * from a ShopManager.GoodInfor plus BuyManager kind and store data, and the buy button routes
 * through BuyGood to ShopBuy. CreateGood first puts the slot in the for-sale layout with ForSell,
 * then runs its helpers in a fixed order; each switches badges, icons, stars and price text on or
 * off, so a later helper overrides what an earlier one set. The state shared between calls is
 * m_goodInfo and curKindInfo, which CreateGood caches, and ShopBuy reads curKindInfo, so
 * CreateGood must run before a purchase. RMB-priced kinds go down the SDK path, while other kinds
 * check the player's balance first and open a gold or diamond gift popup when it is short.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GoodModel : MonoBehaviour {

    /// <summary>
    /// Number of star objects. Awake finds starPanel/z_star1 to z_star6 with it and both star loops
    /// run from 0 to m_starmax-1, so changing it needs matching children.
    /// </summary>
    int m_starmax = 6;

    private Button m_goodBtn;                    //槽位
    private Image m_goodIconWeapons;            //武器图标
    private Image m_goodIconCurrency;            //货币图标
    private Image m_goodIconGiftBag;            //礼包图标
    private Image m_money;                        //购买货币图标
    private Image m_xiexian;                    //斜线
    private Image m_haveImg;                    //是否拥有
    private Image m_lvImg;                        //级别文字背景
    private Image m_rebateImg;                  //钻石返利背景
    private Image[] m_propsImage;                //礼品Image数组
    private Image m_buyImg;                        //BuyButton 背景图
    private Button m_buyButton;                    //购买按钮
    private GameObject m_starPanel;                //星级
    private GameObject m_songboard;                //赠送背景板
    private GameObject m_buyNum;                //租用次数背景板
    private GameObject m_nosell;                //不出售
    private GameObject m_nosellGold;            //特殊武器
    private GameObject m_double;                    //双倍
    private GameObject m_maxFireGo;                //最大火力
    private GameObject m_newsGo;                //最新
    private GameObject m_hotGo;                    //热卖
    private GameObject m_returnGo;                //返还
    private GameObject m_limitGo;                    //限时
    private GameObject m_weixinGo;                //铜豹微心
    private GameObject m_diamond7700;            //钻石7700
    private GameObject m_gold770000;            //金币770000
    private GameObject m_buyLimitGo;            //租用次数
    private GameObject weaponBoardPrefab;        //武器描述界面父物体
    private GameObject m_sellOutGo;                //售罄
    private GameObject m_monryEnnText;            //￥
    /// <summary>
    /// Root objects of the three gift slots, givingBoard/Container/props1 to props3; m_propsText
    /// and m_propsImage hold the same slots at the same index.
    /// </summary>
    private GameObject[] m_props;                //赠送物品根节点
    private GameObject m_discount;            //折扣
    private Text m_vipMoneyNum;                    //VIP价格
    private Text m_goodName;                    //货物名
    private Text m_typeName;                    //货物种类名
    private Text m_moneyNum;                    //货币数量
    private Text m_haveText;                    //已拥有
    private Text m_lvText;                        //级别文字
    private Text m_rebateText;                    //级别文字
    private Text m_songNum;                        //赠品Text
    private Text m_nosellText;                    //赠品Text
    private Text m_maxFireText;                    //最大火力
    private Text m_presentDesText;                //赠品描述
    private Text m_buyLimitText;                //租用次数
    private Text[] m_propsText;                    //礼品描述数组
    private Text m_discountText;                //折扣文字
    private Text m_NumDiamonds;

    [SerializeField]
    private Sprite[] m_spriteUnit;                //货币标签图片数组
    [SerializeField]
    private Sprite[] m_spriteBuyNum;            //购买租用数(租用次数，单次，30天，30倍)

    /// <summary>
    /// The good this slot shows. CreateGood sets it and ShopBuy sets it again, and most helpers
    /// read this field rather than their own parameter.
    /// </summary>
    public ShopManager.GoodInfor m_goodInfo;
    /// <summary>
    /// Kind record fetched by kindsId in CreateGood. Its unit and price drive the buy button and
    /// ShopBuy, and MainIcon, IsLoan and DiamondRebate read objList[0] on their paths, so that list
    /// must not be empty there.
    /// </summary>
    private BuyManager.KindsInfo curKindInfo;
    public int m_sortId;
    #region 星星
    /// <summary>
    /// Star objects in order, so index i is star i+1.
    /// </summary>
    private List<GameObject> objectList;
    #endregion

    //DataEye最大返利
    List<int> m_actPayPoint;
    List<float> m_rebates;




    string[] m_jinsong = new string[] { "1888", "8888", "18888", "28888", "8", "60", "375", "1000" };

    /// <summary>
    /// Every path below must exist in this slot's hierarchy, because Find returns null for a
    /// missing child and the following GetComponent or .gameObject call then throws. Unity runs
    /// Awake before OnEnable, so m_buyButton is set before the listener is added.
    /// </summary>
    void Awake()
    {
        m_goodBtn = transform.Find("goodIcon").GetComponent<Button>();
        m_buyButton = transform.Find("buyButton").GetComponent<Button>();
        m_haveImg = transform.Find("haveImg").GetComponent<Image>();
        m_lvImg = transform.Find("lvImg").GetComponent<Image>();
        m_rebateImg = transform.Find("rebate").GetComponent<Image>();

        m_goodIconWeapons = transform.Find("goodIcon/weapons").GetComponent<Image>();
        m_goodIconCurrency = transform.Find("goodIcon/currency").GetComponent<Image>();
        m_goodIconGiftBag = transform.Find("goodIcon/GiftBag").GetComponent<Image>();
        m_money = transform.Find("buyButton/money").GetComponent<Image>();
        m_songNum = transform.Find("songboard/songnum").GetComponent<Text>();
        m_nosellText = transform.Find("nosellText").GetComponent<Text>();
        m_presentDesText = transform.Find("DesText").GetComponent<Text>();
        m_rebateText = m_rebateImg.transform.Find("rebateText").GetComponent<Text>();
        m_lvText = m_lvImg.transform.Find("lvText").GetComponent<Text>();
        m_haveText = m_haveImg.transform.Find("haveText").GetComponent<Text>();
        m_buyLimitText = transform.Find("buyLimit/Text").GetComponent<Text>();
        m_goodName = transform.Find("goodName").GetComponent<Text>();
        m_typeName = transform.Find("typeName").GetComponent<Text>();
        m_maxFireText = transform.Find("maxFireText").GetComponent<Text>();
        m_buyImg = transform.Find("buyButton").GetComponent<Image>();
        m_moneyNum = transform.Find("buyButton/moneyNum").GetComponent<Text>();
        m_discountText = transform.Find("discount/number").GetComponent<Text>();
        m_NumDiamonds = transform.Find("goodIcon/currency/NumDiamonds").GetComponent<Text>();

        m_double = transform.Find("double").gameObject;
        m_starPanel = transform.Find("starPanel").gameObject;
        m_newsGo = transform.Find("news").gameObject;
        m_hotGo = transform.Find("hot").gameObject;
        m_limitGo = transform.Find("limit").gameObject;
        m_returnGo = transform.Find("return").gameObject;
        m_weixinGo = transform.Find("weixin").gameObject;
        m_diamond7700 = transform.Find("diamond7700").gameObject;
        m_gold770000 = transform.Find("gold770000").gameObject;
        m_songboard = transform.Find("songboard").gameObject;
        m_buyNum = transform.Find("buyName").gameObject;
        m_nosell = transform.Find("nosell").gameObject;
        m_nosellGold = transform.Find("nosellGold").gameObject;
        m_buyLimitGo = transform.Find("buyLimit").gameObject;
        m_sellOutGo = transform.Find("sellout").gameObject;
        m_monryEnnText = transform.Find("buyButton/text").gameObject;
        m_discount = transform.Find("discount").gameObject;

        // There are exactly three gift slots. CreateProps fills them and ignores any package past
        // the third.
        m_props = new GameObject[3];
        m_propsImage = new Image[3];
        m_propsText = new Text[3];

        for (int i = 0; i < 3; i++)
        {
            m_props[i] = transform.Find("givingBoard/Container/props" + (i + 1)).gameObject;
            m_propsText[i] = m_props[i].transform.Find("Number").GetComponent<Text>();
            m_propsImage[i] = m_props[i].transform.Find("Icon").GetComponent<Image>();

        }

        objectList = new List<GameObject>();
        for (int i = 1; i <= m_starmax; i++)
        {
            var star = transform.Find("starPanel/z_star" + i).gameObject;
            objectList.Add(star);
        }

        // Loaded once here, then instantiated anew on each ShowGoodDescribe call.
        weaponBoardPrefab = Resources.Load("common/WeaponDesBoard") as GameObject;

        // The special banners start hidden; NotForSell and Stars switch them on later when needed.
        m_nosellGold.SetActive(false);
        m_nosell.SetActive(false);
        m_discount.SetActive(false);
        m_buyNum.SetActive(false);
    }

    /// <summary>
    /// OnEnable and OnDisable work as a pair. Clearing listeners on disable stops a re-enabled slot
    /// from calling BuyGood twice per click; RemoveAllListeners drops only listeners added from
    /// code, not ones set in the inspector.
    /// </summary>
    void OnEnable()
    {
        m_buyButton.onClick.AddListener(BuyGood);

    }
    void OnDisable()
    {
        m_buyButton.onClick.RemoveAllListeners();
    }
    /// <summary>
    /// Creates a new description board on each call. Weapons refresh it by dataID, and cheap goods
    /// by their Description text unless that is "-1", in which case no board is made. Other types
    /// do nothing.
    /// </summary>
    void ShowGoodDescribe()
    {
        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodWeapen)
        {
            var temp = (GameObject)Instantiate(weaponBoardPrefab);
            var temp1 = temp.GetComponentInChildren<UIWeaponDesBoard>();
            temp1.Refresh(m_goodInfo.dataID);
        }
        else if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodCheap)
        {
            if (!m_goodInfo.Description.Equals("-1"))
            {
                var temp = (GameObject)Instantiate(weaponBoardPrefab);
                var temp1 = temp.GetComponentInChildren<UIWeaponDesBoard>();
                temp1.RefreshDes(m_goodInfo.Description);
            }
        }


    }

    /// <summary>
    /// Resets the slot to the for-sale layout before the other helpers adjust it. It disables the
    /// icon button, which Stars turns back on for weapons and cheap goods.
    /// </summary>
    public void ForSell()
    {
        m_money.gameObject.SetActive(true);
        m_moneyNum.gameObject.SetActive(true);
        m_buyButton.gameObject.SetActive(true);
        m_haveImg.gameObject.SetActive(true);
        m_lvImg.gameObject.SetActive(true);
        m_lvText.gameObject.SetActive(true);
        m_rebateImg.gameObject.SetActive(true);

        m_songboard.SetActive(true);
        m_starPanel.SetActive(true);

        m_nosell.SetActive(false);
        m_nosellGold.SetActive(false);
        m_nosellText.gameObject.SetActive(false);

        m_double.SetActive(false);

        m_maxFireText.gameObject.SetActive(false);
        m_presentDesText.gameObject.SetActive(false);

        m_buyLimitGo.SetActive(false);
        m_sellOutGo.SetActive(false);
        m_goodBtn.enabled = false;

    }

    /// <summary>
    /// The opposite layout: price, buy button, owned mark and level mark are hidden, and the nosell
    /// banner and text are shown. The star panel and tag badges are left as they are, so Stars
    /// hides the tags itself after calling this.
    /// </summary>
    public void NotForSell()
    {
        m_money.gameObject.SetActive(false);
        m_moneyNum.gameObject.SetActive(false);
        m_buyButton.gameObject.SetActive(false);
        m_haveImg.gameObject.SetActive(false);
        m_lvImg.gameObject.SetActive(false);
        m_lvText.gameObject.SetActive(false);

        m_rebateImg.gameObject.SetActive(false);

        m_songboard.SetActive(false);
        m_buyNum.gameObject.SetActive(false);

        m_double.SetActive(false);

        m_nosell.SetActive(true);
        m_nosellText.gameObject.SetActive(true);

    }

    /// <summary>
    /// Order matters: ForSell resets visibility, and each later helper switches things on or off
    /// over what came before.
    /// </summary>
    public void CreateGood(ShopManager.GoodInfor goodInfor)
    {

        // Both caches are set before any helper runs, because the helpers read m_goodInfo and
        // curKindInfo.
        m_goodInfo = goodInfor;
        curKindInfo = BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId);


        SGood tempD = SaveManager.Instance.LoadSGoodById((int)m_goodInfo.kindsId);
        var good = BuyManager.GetInstance().GetHStoreData(m_goodInfo.kindsId);


        // When store data exists for the kind, its name and tag replace the ones in goodInfor.
        if (good != null)
        {
            m_goodInfo.goodName = good.KindName;
            m_goodInfo.goodTag = good.GoodTag ;
        }

 

            //设置货物可售
            ForSell();

        // goodTag turns on at most one badge: 1 limit, 2 hot, 3 return, 4 news. Any other value
        // shows none. Stars or IsHave may hide these again later.
        m_limitGo.SetActive(m_goodInfo.goodTag == 1);

        m_hotGo.SetActive(m_goodInfo.goodTag == 2);

        m_returnGo.SetActive(m_goodInfo.goodTag == 3);

        m_newsGo.SetActive(m_goodInfo.goodTag == 4);

        IsWeapen(goodInfor,good);

        //返利
        DiamondRebate(goodInfor);

        // The rename lets the guide system find this button, and BuyGood sends the same name when
        // it is clicked.
        if (m_goodInfo.kindsId == BuyManager.EN_KindType.e_AWP)
        {
            m_buyButton.gameObject.name = "AWP_Buy_Icon";
        }

        GoodName(goodInfor);

        //主图标
        MainIcon(goodInfor);

        GoodCheaps(goodInfor);

        // For presents and cheap goods the second assignment is the one left, so the text is
        // curKindInfo.goodPrice.
        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodPresent || m_goodInfo.goodType == GameDefine.EN_GoodType.GoodCheap)
        {

            m_moneyNum.text = m_goodInfo.price;
            m_moneyNum.text = curKindInfo.goodPrice.ToString();

        }


        //加载木板数据
        Levedata(goodInfor);

        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodGold || m_goodInfo.goodType == GameDefine.EN_GoodType.GoodDiamond)
        {
            m_songboard.SetActive(false);
        }
        else
        {
            m_songboard.SetActive(false);
            m_buyNum.SetActive(false);

        }


        // IsLoan runs before IsHave, so for an owned lease good IsHave's sold-out mark replaces
        // the buy-limit board that IsLoan showed.
        IsLoan(goodInfor,tempD);

        //是否拥有
        IsHave(goodInfor);

        // Runs after IsHave, so for weapons its NotForSell or owned layout is the one that
        // remains.
        Stars(goodInfor);

        //折扣
        Discount(goodInfor);

        CreateProps(goodInfor);

        // Runs last, so its price text from curKindInfo.goodPrice is what the slot shows, whatever
        // IsWeapen or IsLoan wrote earlier.
        BuyButtonContent(goodInfor);

    }

    /// <summary>
    /// A positive goodDiscount is shown as its number, so 8 shows "8". Zero or a negative value
    /// hides the badge.
    /// </summary>
    private void Discount(ShopManager.GoodInfor goodInfor)
    {
        if (goodInfor.goodDiscount > 0)
        {
            m_discount.SetActive(true);
            m_discountText.text = goodInfor.goodDiscount.ToString();
        }
        else
        {
            m_discount.SetActive(false);
        }
    }

    /// <summary>
    /// Slot i is shown only when i is less than the package count. With 2 packages, slots 0 and 1
    /// show "x" plus propsNum and slot 2 hides. With 5 packages, only the first three show, and an
    /// empty list hides all three.
    /// </summary>
    private void CreateProps(ShopManager.GoodInfor goodInfor)
    {
        int GiftStack = goodInfor.giftsPackage.Count;
        for (int i = 0; i < 3; i++)
        {
            if (i >= GiftStack)
            {
                m_props[i].SetActive(false);
            }
            else
            {
                m_props[i].SetActive(true);
               int id;
               ShopManager.GiftsPackage index = goodInfor.giftsPackage[i];
               id = index.propsNum;

               m_propsText[i].text = "x" + id;
                // A failed icon lookup is caught and logged, so the slot stays visible with its
                // count text but keeps its old sprite.
                try
                {
                    m_propsImage[i].sprite = IconManager.Instance.GetSpriteByImgName(goodInfor.giftsPackage[i].propsIcon);
                }
                catch (System.Exception)
                {
                    Debug.Log("表填写错误.获取图片失败");
                }

            }
        }
    }

    /// <summary>
    /// Non-weapons only lose the star panel. Weapons get stars, the max-fire text and a for-sale,
    /// not-for-sale or owned layout based on whether the player has the gun. Cheap goods also get
    /// their icon button enabled at the end.
    /// </summary>
    private void Stars(ShopManager.GoodInfor goodInfor)
    {
        //如果是武器
        if (m_goodInfo.goodType != GameDefine.EN_GoodType.GoodWeapen)
        {
            m_starPanel.SetActive(false);
        }
        else
        {
            m_goodBtn.enabled = true;


            //更新星星
            var starLeve = WeaponDataManager.instance.getWeaponStarLevel(int.Parse(m_goodInfo.dataID));


            // Shows starLeve - 1 stars: level 4 hides every i of 3 or more, leaving three stars,
            // and a level of 1 or lower shows none.
            for (int i = 0; i < m_starmax; i++)
            {
                objectList[i].SetActive(true);
                if (i >= starLeve - 1)
                {
                    objectList[i].SetActive(false);
                }
            }

            m_maxFireText.gameObject.SetActive(true);
            // Drops the first five characters of maxFire. Substring throws if the string is
            // shorter than five.
            m_maxFireText.text = m_goodInfo.maxFire.Substring(5);


            // Taken when the player does not have the gun. The slot goes not-for-sale only if the
            // shop table's sell_icon for goodId is 1, otherwise it stays for sale. Star level 6 or
            // more swaps the plain banner for the gold one.
            if (WeaponDataManager.instance.IsNoHaveGunById(int.Parse(m_goodInfo.dataID)))
            {
                if (shop.Instance().getIntById(m_goodInfo.goodId.ToString(), "sell_icon") == 1)
                {
                    //设置货物不可售
                    NotForSell();
                    if (starLeve >= 6)
                    {
                        m_nosell.SetActive(false);
                        m_nosellGold.SetActive(true);
                    }

                    m_newsGo.SetActive(false);
                    m_limitGo.SetActive(false);
                    m_hotGo.SetActive(false);
                    m_returnGo.SetActive(false);

                    m_nosellText.text = shop.Instance().getById(m_goodInfo.goodId.ToString(), "sell_describe");
                }
            }
            else
            {
                // The gun is already held, so the slot gets the same owned layout as IsHave,
                // whatever the kind's ownership flag says.
                m_haveText.text = string.Format("{0}", "已拥有");

                m_buyButton.gameObject.SetActive(false);
                m_haveImg.gameObject.SetActive(true);
                m_money.gameObject.SetActive(false);
                m_moneyNum.gameObject.SetActive(false);
                m_buyButton.gameObject.SetActive(false);
                m_newsGo.SetActive(false);
                m_limitGo.SetActive(false);
                m_hotGo.SetActive(false);
                m_returnGo.SetActive(false);


            }
        }

        //检查是否为铜宝微心
        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodCheap)
        {
            m_goodBtn.enabled = true;
        }
    }

    /// <summary>
    /// Stores BuyManager's ownership result in m_goodInfo.goodHaveNum. Owned goods lose the buy
    /// controls, tag badges and m_weixinGo and show the owned mark. Lease goods show the sold-out
    /// mark instead and hide the buy limit. Goods that are not owned get an interactable button and
    /// no owned mark.
    /// </summary>
    private void IsHave(ShopManager.GoodInfor goodInfor)
    {
        m_goodInfo.goodHaveNum = BuyManager.GetInstance().IsHavedByKindId(m_goodInfo.kindsId);
        if (m_goodInfo.goodHaveNum)
        {
            m_haveText.text = string.Format("{0}", "已拥有");

            m_buyButton.gameObject.SetActive(false);
            m_newsGo.SetActive(false);
            m_limitGo.SetActive(false);
            m_hotGo.SetActive(false);
            m_returnGo.SetActive(false);
            m_haveImg.gameObject.SetActive(true);
            m_money.gameObject.SetActive(false);
            m_moneyNum.gameObject.SetActive(false);
            m_weixinGo.SetActive(false);

            if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodLease)
            {
                m_sellOutGo.SetActive(true);

                m_haveImg.gameObject.SetActive(false);
                m_buyLimitGo.SetActive(false);

            }
        }
        else
        {
            m_buyButton.interactable = true;
            m_haveImg.gameObject.SetActive(false);
        }
    }

    //道具强化卡
    private void IsLoan(ShopManager.GoodInfor goodInfor,SGood good)
    {

        if(m_goodInfo.goodType ==GameDefine.EN_GoodType.GoodLease)
        {
            m_starPanel.SetActive(true);
            var item = items.Instance();
            var temp = curKindInfo.objList[0];
            // The star value comes from the items table's id_star for the first object of the
            // kind.
            string starStr = item.getById(temp.objectId.ToString(), "id_star");

            // The part after the first underscore is parsed as the star count, so a value whose
            // second part is 3 shows stars 0 to 2. It throws if there is no underscore or that
            // part is not numeric.
            var starLevel = int.Parse(starStr.Split('_')[1]);
            for (int i = 0; i < m_starmax; i++)
            {
                objectList[i].SetActive(true);
                if (i >= starLevel)
                {
                    objectList[i].SetActive(false);
                }
            }
            m_maxFireText.gameObject.SetActive(true);
            m_maxFireText.text = "每次使用消耗1张";
           
            m_buyLimitGo.SetActive(true);
            // Remaining buys are buyLimit minus the saved count: a limit of 5 with 2 bought shows
            // 3.
            m_buyLimitText.text = "剩余购买次数:" + ((int)curKindInfo.buyLimit - good.m_count);

            m_moneyNum.text = m_goodInfo.price;
            m_moneyNum.text = curKindInfo.goodPrice.ToString();
        }
    }

    //双倍钻石次数
    private void IsDiamond(ShopManager.GoodInfor goodInfor)
    {
        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodDiamond)
        {
            if (SaveManager.Instance.CheckFirstBuyDiamond())
            {
                m_double.SetActive(true);

            }
            else
            {
                m_double.SetActive(false);
            }

        }
    }

    //武器特殊处理
    private void IsWeapen(ShopManager.GoodInfor goodInfor, HStoreData data)
    {
        if (data != null)
        {

            if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodWeapen)
            {
                m_moneyNum.text = data.SalePrice.ToString();
            }
        }
    }

    //加载Lv
    private void Levedata(ShopManager.GoodInfor goodInfor)
    {
        if (m_goodInfo.goodLv > 0 && m_goodInfo.goodType == GameDefine.EN_GoodType.GoodWeapen)
        {
            m_lvImg.gameObject.SetActive(false);
            m_lvText.text = string.Format("{0}{1}", "Lv", m_goodInfo.goodLv);
        }
        else
        {
            m_lvImg.gameObject.SetActive(false);
        }
    }
    //设置主图标
    private void MainIcon(ShopManager.GoodInfor goodInfor)
    {
        m_goodIconGiftBag.gameObject.SetActive(false);
        m_goodIconWeapons.gameObject.SetActive(false);
        m_goodIconCurrency.gameObject.SetActive(false);
        m_buyImg.sprite = IconManager.Instance.GetSpriteByImgName("scenebutton1");

        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodWeapen)
        {
            m_goodIconWeapons.gameObject.SetActive(true);
            m_goodIconWeapons.sprite = IconManager.Instance.GetSpriteByImgName(m_goodInfo.goodIcon);
        }
        else if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodPresent)
        {
            m_goodIconGiftBag.gameObject.SetActive(true);
            m_goodIconGiftBag.sprite = IconManager.Instance.GetSpriteByImgName(m_goodInfo.goodIcon);
        }
        else
        {
            m_goodIconCurrency.gameObject.SetActive(true);
            m_goodIconCurrency.sprite = IconManager.Instance.GetSpriteByImgName(m_goodInfo.goodIcon);
            m_goodIconCurrency.SetNativeSize();
            var temp = curKindInfo.objList[0];
            // The currency caption is objList[0].objectNum followed by the diamond word for
            // diamond goods and the gold word for any other type, so 600 on a diamond good reads
            // as 600 diamonds.
            m_NumDiamonds.text = string.Format("{0}{1}", temp.objectNum.ToString(), m_goodInfo.goodType == GameDefine.EN_GoodType.GoodDiamond ? "钻石" : "金币");
           
        }
    }

    //BuyBtn内容
    private void BuyButtonContent(ShopManager.GoodInfor goodInfo)
    {

        if (curKindInfo.goodUnit != GameDefine.EN_UnitType.UnitNull)
        {
            if (curKindInfo.goodUnit == GameDefine.EN_UnitType.UnitDiamond)
            {
                m_money.gameObject.SetActive(true);
            }
            else
            {
                m_money.gameObject.SetActive(false);
            }

            if (curKindInfo.goodUnit == GameDefine.EN_UnitType.UnitRMB)
            {
                m_monryEnnText.SetActive(true);
            }
            else
            {
                m_monryEnnText.SetActive(false);
            }
        }

        m_moneyNum.text = curKindInfo.goodPrice.ToString();

    }

    //钻石返利
    private void DiamondRebate(ShopManager.GoodInfor goodInfo)
    {
        m_rebateImg.gameObject.SetActive(false);
        m_rebateText.gameObject.SetActive(false);

        if (UDActMgr.Instance.m_openRebateList.Count < 1)
        {
            return;
        }
        m_actPayPoint = UDActMgr.Instance.m_openRebateList[0].m_payPoints;
        m_rebates = UDActMgr.Instance.m_openRebateList[0].m_rebates;
        // Each pay point equal to the kind id shows a rebate, and if several match, the last
        // match's text remains.
        for (int i = 0; i < m_actPayPoint.Count; i++)
        {
            if ((int)m_goodInfo.kindsId == m_actPayPoint[i])
            {
                m_rebateImg.gameObject.SetActive(true);
                m_rebateText.gameObject.SetActive(true);
                // The rebate is objectNum times the rate, rounded half up by adding 0.5 before
                // truncating: 100 × 0.125 = 12.5, plus 0.5 gives 13, shown as "13钻".
                m_rebateText.text = ((int)((int)curKindInfo.objList[0].objectNum * m_rebates[i] + 0.5f)) + "钻";
            }
        }
    }

    //商品名与种类名
    private void GoodName(ShopManager.GoodInfor goodInfor)
    {
        m_goodName.text = m_goodInfo.goodName;
        if (m_goodInfo.typeName.Equals("-1"))
        {
            m_typeName.text = string.Empty;
        }
        else
        {
            m_typeName.text = string.Empty;
            m_goodName.text = m_goodInfo.goodName;
        }
    }
    //特价
    private void GoodCheaps(ShopManager.GoodInfor goodInfor)
    {
        //当前物品为特价物品时开启
        m_weixinGo.SetActive(m_goodInfo.goodType == GameDefine.EN_GoodType.GoodCheap);
        m_gold770000.SetActive(m_goodInfo.goodType == GameDefine.EN_GoodType.GoodCheap);
        m_diamond7700.SetActive(m_goodInfo.goodType == GameDefine.EN_GoodType.GoodCheap);

        if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodCheap)
        {
            if (m_goodInfo.kindsId == BuyManager.EN_KindType.e_SuperDiamond)
            {
                m_gold770000.SetActive(false);
            }
            else if (m_goodInfo.kindsId == BuyManager.EN_KindType.e_SuperGold)
            {
                m_diamond7700.SetActive(false);
            }
            else
            {
                m_gold770000.SetActive(false);
                m_diamond7700.SetActive(false);
            }

        }

    }



    //-----------------------购买商品-----------------------
    public void BuyGood()
    {

        AudioMusicManager.PlayEffectByID("UI_button");
        DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_SHOP;
        DataReportManager.instance.DataEyeForView(m_goodInfo.kindsId, 1);

        if (m_goodInfo.kindsId == BuyManager.EN_KindType.e_AWP)
        {
            // Sends the same name CreateGood gave the AWP buy button, so the guide system can
            // match the click.
            vp_GlobalEvent<string,string>.Send("GuideSystemEventName", "ClickButton", "AWP_Buy_Icon");
        }
       
        ShopBuy(m_goodInfo);
    

    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// True only for the RMB unit. The kind is fetched fresh from BuyManager rather than taken from
    /// curKindInfo.
    /// </summary>
    public bool IsNeedSdk()
    {

        var temp = BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId);
        if(temp.goodUnit == GameDefine.EN_UnitType.UnitRMB)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Compares the player's balance with the kind's current price from BuyManager. Units not
    /// listed, such as UnitNull, leave the result false.
    /// </summary>
    private bool IsCanBuy()
    {
        bool isCanBuy = false;
        BuyManager.KindsInfo temp = BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId);
        switch (temp.goodUnit)
        {
            case GameDefine.EN_UnitType.UnitRMB:
                isCanBuy = PlayerDataManager.GetInstance().GoldMoney >= BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice;
                break;
            case GameDefine.EN_UnitType.UnitDiamond:
                {
                    BuyManager.KindsInfo temp2 = BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId);
                    var data = (float)temp2.goodPrice;
                    // Diamond prices are cast to float before the comparison with Diamonds.
                    isCanBuy = PlayerDataManager.GetInstance().Diamonds >= data;
                }
                break;
            case GameDefine.EN_UnitType.UnitGold:
                isCanBuy = PlayerDataManager.GetInstance().GoldMoney >= BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId).goodPrice;
                break;
        }
        return isCanBuy;
    }

    /// <summary>
    /// Non-SDK goods either buy straight away when affordable or open a shortage popup. SDK goods
    /// skip the balance check entirely.
    /// </summary>
    public void ShopBuy(ShopManager.GoodInfor goodInfo)
    {

        m_goodInfo = goodInfo;


        if (!IsNeedSdk())
        {



            if (IsCanBuy() == true)
            {


                if (m_goodInfo.goodType == GameDefine.EN_GoodType.GoodWeapen)
                {
                    DataReportManager.instance.BuyGun(m_goodInfo.goodName, 1);
                }
                // Unit and price come from curKindInfo cached by CreateGood, so CreateGood must
                // have run for this slot first.
                BuyManager.GetInstance().ShopBuy(m_goodInfo.kindsId, curKindInfo.goodUnit, curKindInfo.goodPrice, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
                return;
            }
            else
            {
                // On a shortage, sets PresentModel's static deficiency flag and the shop report
                // source. Diamond-priced goods then go to SpecialProccess, and every other unit
                // opens the gold gift popup.
                PresentModel.m_isDeficiency = true;
                DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_SHOP;


                var temp = BuyManager.GetInstance().GetKindsById(m_goodInfo.kindsId);

                if (temp.goodUnit == GameDefine.EN_UnitType.UnitDiamond)
                {
                    SpecialProccess();
                    return;
                }
                
                PopUiManager.GetInstance().ShowGoldGift();
               

            }
        }
        else
        {
            // The SDK path passes only the kind id, a position id and the SDK payment type; no
            // unit or price is passed here.
            BuyManager.GetInstance().ShopBuy(goodInfo.kindsId, posID: "11", pay: EN_PAYMENT.SDK);
        }
    }

    /// <summary>
    /// Opens the diamond gift popup with the price of the good from curKindInfo.
    /// </summary>
    void SpecialProccess()
    {
        //钻石不足处理
        BuyManager.EN_KindType temp = m_goodInfo.kindsId;

        PopUiManager.GetInstance().ShowDiamondGift(curKindInfo.goodPrice);
    }
}
