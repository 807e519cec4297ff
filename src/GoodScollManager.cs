/*
 * Builds and maintains the shop's six product scroll pages. On Awake it reads every shop table
 * row, skips rows that PushManager flags to close, groups row IDs by their type column into pages
 * 1 to 6, and instantiates one GoodModel view per row under that page's grid content. m_infos and
 * m_goods are filled in parallel, so index j of one page's info list matches view j. Refresh
 * re-sorts each page's info list and rebinds the views by position; it runs on enable and on each
 * PLAYERDATACHANGE event until the object is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 主要UI：商品滑动窗口管理
/// </summary>
public class GoodScollManager : MonoBehaviour
{
    //规定滑动窗口ID1-6
    public GameObject m_goodPrefab = null;
    /// <summary>
    /// Filled lazily by the ScollContent getter; ShowCurrentScoll reads that property before
    /// indexing this array directly, which ensures it is built.
    /// </summary>
    private GameObject[] m_scollContent = null;
    //拖拽事件
    private Transform m_dragEvent = null;
    /// <summary>
    /// The first read finds children scoll1 to scoll6 and deactivates all of them, so no page shows
    /// until ShowCurrentScoll activates one; the setter replaces the array without that lookup.
    /// </summary>
    public GameObject[] ScollContent
    {
        get
        {
            if (m_scollContent == null)
            {
                m_scollContent = new GameObject[6];
                for (int i = 0; i < 6; ++i)
                {
                    m_scollContent[i] = transform.Find("scoll" + (i + 1).ToString()).gameObject;
                    m_scollContent[i].SetActive(false);
                }
            }
            return m_scollContent;
        }

        set
        {
            m_scollContent = value;
        }
    }

    //各类型的商品模板
    private List<GoodModel>[] m_goods = null;
    /// <summary>
    /// Per-page display data with a sortID; kept index-aligned with m_goods so Refresh can rebind
    /// view j to info j after sorting.
    /// </summary>
    private List<UGoodData>[] m_infos = null;
    //当前商品ID
    private List<int>[] m_goodTypes = null;
    private List<GridLayoutGroup> m_contents = null;
    /// <summary>
    /// Only page 3 (index 2) gets a ScrollRect entry, so index 0 of this list refers to scoll3.
    /// </summary>
    private List<ScrollRect> m_rects = null;

    /// <summary>
    /// 空物品的预置物
    /// </summary>
    public GameObject m_waitSellPrefab;

    void Awake()
    {
        m_ani = transform.GetComponent<Animation>();
        m_contents = new List<GridLayoutGroup>();
        m_goodTypes = new List<int>[6];
        m_goods = new List<GoodModel>[6];
        m_infos = new List<UGoodData>[6];
        m_rects = new List<ScrollRect>();

        m_dragEvent = transform.parent.Find("dragEvent");

        for (int i = 0; i < 6; ++i)
        {
            // Content paths are "scoll1/content" to "scoll6/content"; a missing child throws here.
            m_contents.Add(transform.Find(string.Format("{0}{1}{2}", "scoll", i + 1, "/content")).GetComponent<GridLayoutGroup>());
            if (i == 2)
            {
                m_rects.Add(transform.Find("scoll" + (i + 1)).GetComponent<ScrollRect>());
            }
            m_goodTypes[i] = new List<int>();
        }
        for (int i = 0; i < shop.Instance().num(); ++i)
        {
            int k = shop.Instance().getInt(i, "type");
            int id = shop.Instance().getInt(i, "ID");
            int goodsID = shop.Instance().getInt(i, "goods_ID");
            if (PushManager.Instance.IsNeedClose(goodsID))
            {
                continue;
            }
            // The type column must be 1 to 6, since it selects m_goodTypes[k - 1]; any other value
            // throws an IndexOutOfRangeException.
            m_goodTypes[k - 1].Add(id);
        }
        for (int i = 0; i < m_goodTypes.Length; ++i)
        {
            m_goods[i] = new List<GoodModel>();
            m_infos[i] = new List<UGoodData>();
            for (int j = 0; j < m_goodTypes[i].Count; ++j)
            {
                UGoodData info = new UGoodData();
                // sortID starts as the row's position within its page, so unowned goods keep table
                // order after Refresh sorts them.
                info.sortID = j;
                info.data = getGoodInforById(m_goodTypes[i][j]);
                m_infos[i].Add(info);
                CreateGoodModel(info, m_contents[i].transform, i);
            }
        }


        //创建空物品

        for (int i = 0; i < 3; i++)
        {
            GameObject model = Instantiate(m_waitSellPrefab) as GameObject;
            // Three placeholder items go to the end of page 6's grid, after its real goods; they
            // are not added to m_goods, so Refresh never rebinds them.
            model.transform.SetParent(m_contents[5].transform);
            model.transform.localPosition = Vector3.zero;
            model.transform.localScale = Vector3.one;
        }
    }
    void OnEnable()
    {
        Refresh();
        // With six contents this resets pages 3 to 5 (indices 2 to 4) to their start position;
        // pages 1, 2 and 6 keep their scroll offset.
        for (int i = 2; i < m_contents.Count - 1; i++)
        {
            m_contents[i].transform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        }

        // Registering here and unregistering in OnDisable keeps at most one Refresh handler while
        // the object is active.
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, Refresh);
    }
    void OnDisable()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, Refresh);
    }
    /// <summary>
    /// 创建商品模板
    /// </summary>
    public void CreateGoodModel(UGoodData good, Transform trParent, int type)
    {
        // The prefab must carry a GoodModel component; the view is appended to m_goods[type] in
        // the same order its info was appended to m_infos[type].
        GameObject goodGo = Instantiate(m_goodPrefab) as GameObject;
        goodGo.transform.SetParent(trParent);
        goodGo.transform.localPosition = Vector3.zero;
        goodGo.transform.localScale = Vector3.one;
        //商品模型
        GoodModel goodModel = goodGo.GetComponent<GoodModel>();
        goodModel.CreateGood(good.data);
        m_goods[type].Add(goodModel);
    }

    public void Refresh()
    {
        //排序
        for (int i = 0; i < m_infos.Length; ++i)
        {
            int index = 0;
            for (int j = 0; j < m_infos[i].Count; ++j)
            {
                // Owned goods get sortID Count + index, so they sort after unowned ones while
                // keeping their relative order; for example, with 3 goods where item 0 is owned,
                // the sortIDs become 3, 1, 2 and the order becomes items 1, 2, 0.
                if (BuyManager.GetInstance().IsHavedByKindId(m_infos[i][j].data.kindsId))
                {
                    m_infos[i][j].sortID = m_infos[i].Count + index;
                    index++;
                }
                // Unsold weapons the player lacks are pushed back the same way; a good matching
                // both checks is bumped twice and keeps the larger sortID.
                if (m_infos[i][j].data.goodType == GameDefine.EN_GoodType.GoodWeapen
                    && m_infos[i][j].data.nosell
                    && WeaponDataManager.instance.IsNoHaveGunById(int.Parse(m_infos[i][j].data.dataID)))
                {
                    m_infos[i][j].sortID = m_infos[i].Count + index;
                    index++;
                }
            }
            m_infos[i].Sort((left, right) => left.sortID.CompareTo(right.sortID));
        }
        for (int i = 0; i < m_goods.Length; ++i)
        {
            for (int j = 0; j < m_goods[i].Count; ++j)
            {
                // Views are not moved; each existing view is refilled with the info now at its
                // index.
                m_goods[i][j].CreateGood(m_infos[i][j].data);
            }
        }
    }

    /// <summary>
    /// 通过ID获取商品信息
    /// </summary>
    public ShopManager.GoodInfor getGoodInforById(int id)
    {
        // Fields come from the shop table row whose ID is id; level, star level and goodHaveNum
        // are fixed defaults rather than table values.
        ShopManager.GoodInfor thisGoodInfor = new ShopManager.GoodInfor();
        thisGoodInfor.goodId = id;
        thisGoodInfor.goodType = (GameDefine.EN_GoodType)shop.Instance().getIntById(id.ToString(), "type");
        thisGoodInfor.goodName = shop.Instance().getById(id.ToString(), "name");
        thisGoodInfor.goodDescribe = shop.Instance().getById(id.ToString(), "describe");
        thisGoodInfor.goodIcon = shop.Instance().getById(id.ToString(), "pic");
        thisGoodInfor.goodDiscount = shop.Instance().getIntById(id.ToString(), "discount_nub");
        thisGoodInfor.goodHaveNum = false;
        thisGoodInfor.goodLv = 1;
        thisGoodInfor.starLv = 1;
        thisGoodInfor.typeName = shop.Instance().getById(id.ToString(), "wpn_type_describe");
        thisGoodInfor.kindsId = (BuyManager.EN_KindType)shop.Instance().getIntById(id.ToString(), "goods_ID");
        thisGoodInfor.goodTag = shop.Instance().getIntById(id.ToString(), "shop_type");
        thisGoodInfor.maxFire = shop.Instance().getById(id.ToString(), "manjihuoli");
        thisGoodInfor.price = shop.Instance().getById(id.ToString(), "price");
        thisGoodInfor.dataID = shop.Instance().getById(id.ToString(), "data_ID");
        // nosell is true only when sell_icon is exactly 1.
        thisGoodInfor.nosell = shop.Instance().getIntById(id.ToString(), "sell_icon") == 1 ? true : false;
        thisGoodInfor.goodBgName = shop.Instance().getById(id.ToString(), "object_frame");
        thisGoodInfor.Description = shop.Instance().getById(id.ToString(), "description");
        thisGoodInfor.giftsPackage = new List<ShopManager.GiftsPackage>();
        {
            // Gift columns are numbered from 1, so a gifttype_num of 2 reads gift1_id/gift1_num
            // and gift2_id/gift2_num, and zero leaves the list empty. Each gift's type, icon and
            // name come from the items table, keyed by the gift's ID.
            int num = shop.Instance().getIntById(id.ToString(), "gifttype_num");
            for (int i = 1; i <= num; ++i)
            {
                ShopManager.GiftsPackage thisGift = new ShopManager.GiftsPackage();
                int propID = shop.Instance().getIntById(id.ToString(), "gift" + i + "_id");
                thisGift.propsID = propID;
                thisGift.propsType = items.Instance().getIntById(propID.ToString(), "items_type");
                thisGift.propsIcon = items.Instance().getById(propID.ToString(), "items_pic");
                thisGift.propsNeme = items.Instance().getById(propID.ToString(), "items_name");
                thisGift.propsNum = shop.Instance().getIntById(id.ToString(), "gift" + i + "_num");
                thisGoodInfor.giftsPackage.Add(thisGift);
            }
        }
        return thisGoodInfor;
    }

    public void ShowCurrentScoll(GameDefine.EN_GoodType scollId)
    {
        // Page ids are 1-based enum values mapped to array index id - 1, and reading ScollContent
        // here builds m_scollContent on first use. The previous page is hidden before the new one
        // is shown.
        if (scollId <= (GameDefine.EN_GoodType)ScollContent.Length)
        {
            m_scollContent[currentScollid].SetActive(false);
            m_scollContent[(int)scollId - 1].SetActive(true);
            currentScollid = (int)scollId - 1;
        }

        // The event goes to dragEvent even when the id is out of range, and no receiver is
        // required.
        vp_TargetEvent<GameDefine.EN_GoodType>.Send(m_dragEvent, EventName.CURRENTSHOPCONTENT, scollId, vp_TargetEventOptions.DontRequireReceiver);
    }
    private Animation m_ani = null;
    [ContextMenu("Test")]
    void Test()
    {
        CenterGood(2, BuyManager.EN_KindType.e_YellowAK47);
    }
    public void Center(int index, BuyManager.EN_KindType kindID)
    {
        // CenterGood runs after one frame's delta time through TimerUtil rather than immediately.
        TimerUtil.In(Time.deltaTime, () => { CenterGood(index, kindID); });
    }

    public void CenterGood(int index, BuyManager.EN_KindType kindID)
    {
    }

    /// <summary>
    /// Index into m_scollContent of the page currently shown; it starts at page 1.
    /// </summary>
    private int currentScollid = 0;
}
