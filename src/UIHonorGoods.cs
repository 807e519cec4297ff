/*
 * Displays one honor shop entry and buys it with honor currency. The shop calls Refesh with a
 * HonorGoods row, and Refresh resets the visible parts before adjusting them for a weapon grant or
 * an item grant. Clicking buy checks the balance, grants the goods, deducts honor and redraws the
 * entry.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 武器、道具兑换用的UI
/// </summary>
public class UIHonorGoods : MonoBehaviour
{

    Button m_buy;

    Text m_goodName;
    Text m_moneyNum;
    Image m_bgImage;
    Image m_goodIcon;
    Image m_haveImg;
    Image m_debris;

    HonorGoods curData;

    void Awake()
    {
        m_buy = transform.Find("buy").GetComponent<Button>();
        m_haveImg = transform.Find("haveImg").GetComponent<Image>();
        m_goodIcon = transform.Find("goodIcon").GetComponent<Image>();
        m_bgImage = GetComponent<Image>();
        m_debris = transform.Find("debris").GetComponent<Image>();
        m_moneyNum = transform.Find("moneyNum").GetComponent<Text>();
        m_goodName = transform.Find("goodName").GetComponent<Text>();
    }

    void OnEnable()
    {
        // Listeners are added on enable and all removed on disable, so a pooled entry that is
        // shown again does not call BuyGoods twice.
        m_buy.onClick.AddListener(BuyGoods);
    }

    private void OnDisable()
    {
        m_buy.onClick.RemoveAllListeners();
    }

    public void Refesh(HonorGoods goods)
    {
        curData = goods;
        Refresh();
    }

    void Refresh()
    {
        // Everything is shown first so that an entry reused for another row starts from a known
        // state; the grant-specific methods then hide what does not apply.
        ForSell();

#region 填充数据
        m_bgImage.sprite = IconManager.Instance.GetSpriteByImgName("HonorShopUI/" + curData.FrameName);
        m_goodIcon.sprite = IconManager.Instance.GetSpriteByImgName(curData.GoodsIcon);
        m_haveImg.gameObject.SetActive(false);
        m_goodName.text =curData.Name;
        m_moneyNum.text = curData.Price.ToString();
#endregion

        switch (curData.GrantType)
        {
            case (int)GameDefine.EN_ObjectType.ObjectWeapen:
                SetWeaponGoods();
                break;
            case (int)GameDefine.EN_ObjectType.ObjectItem:
                SetItemGoods();
                break;
        }
    }

    void SetWeaponGoods()
    {
        m_debris.gameObject.SetActive(false);
        // A zero from GetSameGun is treated as not owned. Otherwise the buy button and price are
        // hidden and the owned image is shown.
        if (GunDataManager.Instance.GetSameGun(curData.GrantID)  == 0)
        {
            m_buy.interactable = true;
            m_haveImg.gameObject.SetActive(false);
        }
        else
        {
            m_buy.gameObject.SetActive(false);
            m_haveImg.gameObject.SetActive(true);
            m_moneyNum.gameObject.SetActive(false);
            // Moving owned weapons to the end of the parent puts them after the weapons still for
            // sale in the grid.
            transform.SetAsLastSibling(); 
        }
    }

    void SetItemGoods()
    {
        m_haveImg.gameObject.SetActive(false);
        m_debris.gameObject.SetActive(true);
        // The item's picture name comes from the items table, looked up by the grant ID as a
        // string.
        string dataid =items.Instance().getById(curData.GrantID.ToString(),"items_pic");
        m_debris.sprite = IconManager.Instance.GetSpriteByImgName(dataid);
    }

    public void ForSell()
    {
        m_moneyNum.gameObject.SetActive(true);
        m_buy.gameObject.SetActive(true);
        m_haveImg.gameObject.SetActive(true);
    }

    /// <summary>
    /// 购买物品
    /// </summary>
    public void BuyGoods()
    {
        int num = 0;
        int moneyCost = curData.Price;
        // The balance minus the price decides the case. With 100 honor and a price of 120 the
        // result is -20, so num becomes 1 and the shortage dialog shows.
        int haveNum = (int)CurrencyManager.Instance.GetHonorNum() - moneyCost;
        if (haveNum >= 0)
        {
            num = 0;
        }
        else
        {
            num = 1;
        }

        switch (num)
        {
            case 0:    //购买装备图纸
                if (curData.GrantType == (int)GameDefine.EN_ObjectType.ObjectItem)
                {
                    // Honor is taken only when AddDebris reports success, so a failed add costs
                    // nothing.
                    if (WeapoCompositionData.Instance.AddDebris(curData.GrantID, curData.GrantNum,
                        49) == true)
                    {
                        CurrencyManager.Instance.AddHonor(-curData.Price, 153);
                        PopUiManager.GetInstance().CreateGameHint(transform, "购买成功!", 1f);

                    }

                }
                else if (curData.GrantType == (int)GameDefine.EN_ObjectType.ObjectWeapen && GunDataManager.Instance.GetSameGun(curData.GrantID) == 0) //购买武器
                {
                    // The weapon branch checks ownership again, so a weapon already owned is
                    // neither charged nor granted a second time.
                    CurrencyManager.Instance.AddHonor(-curData.Price, 153);

                    GameDefine.ObjectInfo infos;
                    infos.objectId = (int)curData.GrantID;

                    infos.objectNum = 1;
                    infos.objectType = GameDefine.EN_ObjectType.ObjectWeapen;
                    AddObjectManager.Instance.AddObjectByObjectInfo(infos, 49);
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "购买成功!", false, 0, null);
                }

                // Redrawing after the purchase marks a weapon that was just bought as owned.
                Refresh();
                break;
            case 1: //币不足
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "荣誉币不足", false, 0, null);
                break;
            case 2: //限购数不足
                PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "已经超出购买上限", false, 0, null);
                break;
            case 3: //已经拥有
                break;
        }
    }
}
