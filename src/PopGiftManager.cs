/*
 * Opens purchase popups for gift packs the player does not own yet, using a fixed group of kinds
 * for each promotion. Each method checks ownership through BuyManager, and a popped gift is
 * reported to DataReportManager with its source and then shown through PushManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopGiftManager : MonoBehaviour
{

    #region 名称对应
    /// <summary>
    /// 推送：抢夺神秘大礼包
    /// </summary>
    public static BuyManager.EN_KindType[] Mysterious = new BuyManager.EN_KindType[]
    {
        BuyManager.EN_KindType.e_BlackUnicornBag, //黑独角兽
        BuyManager.EN_KindType.e_EagleEyeBag,     //鹰眼
        BuyManager.EN_KindType.e_VeryBigDiamond   //大钻石
    };

    /// <summary>
    /// 超值优惠礼包
    /// </summary>
    public static BuyManager.EN_KindType[] Superman = new BuyManager.EN_KindType[]
    {
        BuyManager.EN_KindType.e_BlackUnicornBag, //黑独角兽
        BuyManager.EN_KindType.e_EagleEyeBag,     //鹰眼
    };

    /// <summary>
    /// 新人独享
    /// </summary>
    public static BuyManager.EN_KindType[] Novice = new BuyManager.EN_KindType[]
    {
    };
    /// <summary>
    /// 7日登陆开启方式
    /// </summary>
    public static int SevenDayOpenMode = 0;
    #endregion

    private static List<BuyManager.EN_KindType> listkind = new List<BuyManager.EN_KindType>();
    /// <summary>
    /// Returns false and does nothing when the kind is already owned; otherwise it logs the view,
    /// records the source as the popup place, and shows the gift.
    /// </summary>
    public static bool PopSingleGift(BuyManager.EN_KindType KindType, DataReportManager.EN_ITEMSOURCE source)//弹出单个礼包
    {
        if (!BuyManager.GetInstance().IsHavedByKindId(KindType))
        {
            DataReportManager.instance.DataEyeForView(KindType, (int)source);
            DataReportManager.instance.POP_PLACE = source;
            PushManager.Instance.ShowPoint(KindType, false);
            return true;
        }
        return false;
    }


    /// <summary>
    /// Picks uniformly among the unowned kinds, since Random.Range with ints excludes its upper
    /// bound. Returns e_Null when all kinds are owned or the array is empty, as it is for Novice.
    /// </summary>
    public static BuyManager.EN_KindType PopMultipleGift(BuyManager.EN_KindType[] KindType, DataReportManager.EN_ITEMSOURCE source)//弹出多个未购买礼包随机一个
    {
        // listkind is a shared static buffer, cleared on each call before it is refilled.
        listkind.Clear();
        for (int i = 0; i < KindType.Length; i++)
        {
            if (!BuyManager.GetInstance().IsHavedByKindId(KindType[i]))
            {
                listkind.Add(KindType[i]);
            }
        }
        if (listkind.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, listkind.Count);
            PopSingleGift(listkind[index], source);
            return listkind[index];
        }
        return BuyManager.EN_KindType.e_Null;
    }

    /// <summary>
    /// True if at least one kind in the group is unowned; an empty group gives false.
    /// </summary>
    public static bool Combination(BuyManager.EN_KindType[] KindType)//是否含有包内物品未购买
    {
        for (int i = 0; i < KindType.Length; i++)
        {
            if (!BuyManager.GetInstance().IsHavedByKindId(KindType[i]))
            {
                return true;
            }
        }
        return false;
    }
}
