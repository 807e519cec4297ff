/*
 * Shows the honor shop as two tabs, weapons (type 1) and items (type 2), filling a grid from
 * HonorShopManager. Entry views are pooled: RefreshShop grows the pool when a tab has more goods
 * than views and hides spare views otherwise. It also runs again when the PLAYERDATACHANGE event
 * fires, which keeps ownership and the honor balance current.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

public class UIHonorShop : MonoBehaviour
{
    GameObject honorGoodsPrefab;
    List<UIHonorGoods> uiGoodsList;

    List<HonorGoods> goodsList;
    GridLayoutGroup grid;

    Button btnShowWeapon;
    Button m_returnButton;
    Button btnShowItem;
    Button m_addHonorButton;

    Image selectWeaponImage;
    Image selectItemImage;

    Text m_HonorNum;

    int selectType;//选择显示的物品

    void Awake()
    {
        grid = transform.Find("Middile/ScrollRect/Grid").GetComponent<GridLayoutGroup>();
        // The entry prefab is loaded once and then instantiated as the pool grows.
        honorGoodsPrefab = (GameObject)Resources.Load("HonorUi/UIHonorGoods");
        uiGoodsList = new List<UIHonorGoods>();

        btnShowWeapon = transform.Find("Down/Grid/weaponButton").GetComponent<Button>();
        btnShowItem = transform.Find("Down/Grid/itemButton").GetComponent<Button>();
        m_returnButton = transform.Find("return").GetComponent<Button>();
        m_addHonorButton = transform.Find("Middile/addHonorButton").GetComponent<Button>();

        selectWeaponImage = transform.Find("Down/Grid/weaponButton/selectImage").GetComponent<Image>();
        selectItemImage = transform.Find("Down/Grid/itemButton/selectImage").GetComponent<Image>();
        m_HonorNum = transform.Find("Middile/HonorNum").GetComponent<Text>();
    }

    void ShowItem()
    {
        selectType = 2;
        RefreshShop();
    }

    void ShowWeapon()
    {
        selectType = 1;
        RefreshShop();
    }

    void OnEnable()
    {
        // The shop always opens on the weapon tab.
        ShowWeapon();
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, RefreshShop);
        m_returnButton.onClick.AddListener(backFromShop);
        btnShowWeapon.onClick.AddListener(ShowWeapon);
        btnShowItem.onClick.AddListener(ShowItem);
        m_addHonorButton.onClick.AddListener(getHonor);
    }

    void OnDisable()
    {
        vp_GlobalEvent<bool>.Send(EventName.SET_WEAPON_SHOW_STATUS, true);
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, RefreshShop);
        m_returnButton.onClick.RemoveAllListeners();
        btnShowWeapon.onClick.RemoveAllListeners();
        btnShowItem.onClick.RemoveAllListeners();
        m_addHonorButton.onClick.RemoveAllListeners();
    }

    void backFromShop()
    {
        this.gameObject.SetActive(false);
    }

    void getHonor()
    {
        RefreshShop();
    }

    void RefreshShop()
    {
        selectWeaponImage.gameObject.SetActive(selectType == 1);
        selectItemImage.gameObject.SetActive(selectType == 2);

        // goodsList must not be null, because a type with no rows in the table makes the Count
        // below throw.
        goodsList = HonorShopManager.Instance.GetGoddsList(selectType);
        HonorShopManager.Instance.SortList(selectType);

        int count = goodsList.Count;
        int uiCount = uiGoodsList.Count;

        // Example: 10 goods and 8 views create 2 more views, while 5 goods and 8 views hide views
        // 5 to 7.
        if (count > uiCount)//如果兑换物品martix比较大，生成新的martix
        {
            for (int i = uiCount; i < count; i++)
            {
                CreateOne();
            }
        }
        else
        {
            for (int j = count; j < uiCount; j++)   //多余的隐藏
            {
                uiGoodsList[j].gameObject.SetActive(false);
            }
        }

        //进行填充
        for (int i = 0; i < count; i++)
        {
            // Views are reused in order, so view i shows the i-th row of the selected list.
            uiGoodsList[i].gameObject.SetActive(true);
            uiGoodsList[i].Refesh(goodsList[i]);
        }
        // The balance is redrawn on every refresh, including the one run by the add-honor button.
        m_HonorNum.text = CurrencyManager.Instance.GetHonorNum().ToString();
    }

    void CreateOne()
    {
        GameObject go = (Instantiate(honorGoodsPrefab) as GameObject);
        // SetParent keeps the world transform, so the local position and scale are reset to sit
        // cleanly in the grid.
        go.transform.SetParent(grid.transform);
        (go.transform as RectTransform).anchoredPosition3D = Vector3.zero;
        go.transform.localScale = Vector3.one;

        UIHonorGoods code = go.GetComponent<UIHonorGoods>();
        // Added views are never removed, so the pool only grows, up to the largest tab seen.
        uiGoodsList.Add(code);
    }
}
