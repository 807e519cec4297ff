/*
 * Runs the game's store purchases: it reads goods rows from the goods and shop tables into
 * KindsInfo records, decides whether a good already counts as owned, checks and deducts diamond or
 * gold balances, and sends real-money purchases to the SDK. Granting goes through
 * AddObject(EN_KindType), which applies first-buy and rebate bonuses, adds the listed objects,
 * records the buy count and then settles any diamond purchases queued by ReturnSuccessBuy. SDK
 * results come back as buy ids that GetKindIdByBuyId maps to kinds, and CurBuyKindType, set by
 * ShopBuy, decides whether the result is a weapon exchange. One shared instance holds this state
 * and a reused string builder.
 */
using System;
using System.Collections.Generic;
using Base;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using System.Text;

public class BuyManager
{
    /// <summary>
    /// Each value is the goods_ID of a row in the goods table, because GetKindsById turns the
    /// number into the row key. Values are sparse and jump between ranges (for example 142 to 301),
    /// so never walk kinds by a numeric range.
    /// </summary>
    public enum EN_KindType
    {
        /// <summary>
        /// Zero is what GetKindIdByBuyId returns when no row matches, and AddObject and
        /// SupplyObject stop on it.
        /// </summary>
        e_Null = 0,
        e_SmallDiamond = 4,
        e_BigDiamond = 5,
        e_VeryBigDiamond = 6,
        e_AWP = 7,
        e_M4A1 = 8,
        e_YellowAK47 = 9,
        e_FRF2 = 10,
        e_YellowM82A1 = 11,
        e_NewBiePre = 12,
        e_BestPre = 13,
        e_VIPPre = 14,
        e_ItemPre = 15,
        e_JJPre = 16,
        e_TJPre = 17,
        e_ReBornPre = 18,
        e_AntitankPre = 19,
        e_rocketPre = 20,
        e_DSR1 = 21,
        e_MG3 = 22,
        e_XingHang95 = 23,
        e_BigBigGold = 24,
        e_BigBigDiamond = 25,
        e_AntitankeProfesser = 26,
        e_RocketProfesser = 27,
        e_OnceMaxLevel = 30,
        e_KAC = 31,
        e_CheapGift = 32,
        e_CheapReborn = 33,
        e_CureBag = 34,
        e_SCAR = 35,
        e_DRAGON = 36,
        e_SVD = 37,
        e_QBU = 38,
        e_JTL = 39,
        e_RPK = 40,
        e_SmallXunZhang = 41,
        e_FAL = 42,
        e_ELITE = 43,
        e_WEAPONALLMAX = 44,
        e_EQUIPALLMAX = 45,
        e_SCAR_NewYear = 46,
        e_NewSpringGift = 47,
        e_SuperDiamond = 48,
        e_SuperGold = 49,
        e_DragonGift = 50,
        e_MarsGift = 51,
        e_Thunder = 53,
        e_FireGift = 54,
        e_WhiteEnergyBag = 55,
        e_GreenEnergyBag = 56,
        e_BlueEnergyBag = 57,
        e_PurpleEnergyBag = 58,
        e_Gaosi = 59,
        e_Phoenix = 60,
        e_GaosiGift = 61,
        e_DragonPhoenixGift = 62,
        e_Plasma = 63,
        e_CrystalGift = 64,
        e_TJCard   = 65,
        e_JJCard = 66,
        e_JGCard = 67,
        e_LQGift = 68,

        e_FQGift = 69,
        e_GreenExpBag = 70,
        e_BlueExpBag = 71,
        e_PurpleExpBag = 72,
        e_GSGift = 73,
        e_JiaTeLinGift = 74,
        e_LeaseAk47 = 75,
        e_Honor = 76,
        
        e_BaseMater = 77, 
        e_PVPCureBag = 78,

        e_HonorDragon = 79,
        e_HonorPhoenix = 80,
        e_HonorGaosi = 81,
        e_HonorJiatelin = 82,
        e_HonorDianjiang = 83,
        e_HonorFAL = 84,
        e_HonorAK47 = 85,
        e_HonorSVD = 86,
        e_HonorFRF2 = 87,
        e_HonorDSR = 88,
        e_HonorQUB88 = 89,
        e_HonorM82A1 = 90,
        e_HonorMG3 = 91,
        e_HonorKAC = 92,
        e_HonorRPD = 93,
        e_HonorXinghong95 = 94,
        e_HonorHellCrossBow = 95,
        e_NineStarGift = 96,
        e_SkillMaxGift = 97,

        e_HonorBaseMaters = 98, //魔石
        e_HonorPVPCureBag = 99,
        e_HonorBig = 301,
        e_PVPReborn=101,

        e_BaseMaterBig=102,
        e_GrowUpGift = 103,
        e_FightGift = 104,
        e_FightDragon = 105,
        e_BioGun = 106,
        e_DefenseStone= 107,
        e_ThreeStarExchange = 108,  //武器置换
        e_FourStarExchange = 109,
        e_FiveStarExchange = 110,
        e_SixStarExchange  =111,

        e_LQExchange = 112,
        e_GSExchange = 113,
        e_FQExchange  =114,

        e_GunExchange = 115,       //尝试Buy之前用

        e_Electromagnetic =116,
        e_Female = 117,

        e_Test420000Gold= 118,
        e_Test4200Diamond =119,
        e_TestJiPin = 120,
        e_TestVip = 121,
        e_TestDaoJu  =122,
        e_TestChaoZhi =123,
        e_TestXianShi = 124,
        e_TestZhuangBeiMax =125,
        e_TestLongQiang = 126,
        e_TestFengQiang = 127,
        e_TestGaosiJuJi = 128,
        e_LuckyGold = 129,
        e_LuckyHighest = 130,
        e_TestLuckyGold = 131,
        e_TestLuckyHighest = 132,

        e_DiamondEnergy = 133,

        e_SixStarSnipe = 134,
        e_GoldSnipe = 135,
        e_FiveStarMachine = 136,
        e_OnePennyDiamond = 137,

        e_Drone3 = 138,

        e_EagleEye = 139,
        e_EagleEyeBag = 140,
        e_BlackUnicorn = 141,
        e_BlackUnicornBag = 142,

        e_HonorGift = 301,
        e_FirstReborn = 302,       //首次战斗复活
        e_battleItem = 303,       //战斗道具关卡消失
        e_goldBundle= 304,        //金币关卡包
        e_cheapBundle = 305,     //实惠关卡包

        e_SmallGold = 306,    //累充活动 小金币
        e_BigGOld = 307,      //大金币
        e_VeryBigGold = 308,     //超大金币
        e_XunZhang = 309,       //荣耀勋章
        e_ZhiZunXunZhang = 310,   //至尊勋章



        e_AKeyFullLevel = 400,       //完全冲级

        //不提供给
        e_Max = 1000,
        /// <summary>
        /// None of the values from here on appears among the cases of IsHavedByKindId, so for them
        /// ownership falls to that method's default rule.
        /// </summary>
        e_szBUFF = 1001,
        e_szCure = 1002,
        e_szRPG = 1003,
        e_szGrenda = 1004,
        e_EQUIPPART = 1005,
        e_WEAPONPARTUP = 1006,
		e_WEAPONSKILLUP = 1007,
        e_AvarBomb = 1008,
        e_GoldLotteryOnce = 1009,
        e_GoldLotteryTen = 1010,
        e_DiamondLotteryOnce = 1011,
        e_DiamondLotteryTen = 1012,

        e_Golden_1_Buy = 1013,
        e_Golden_2_Buy = 1014,
        e_Golden_3_Buy = 1015,

        e_DiamondStarAdvance = 1016,

        e_DroneDiamondUp = 1017,
        e_DroneRefreshPerk = 1018,
        e_ExchangeGold = 1019,   //金币兑换钻石
    }

    /// <summary>
    /// One goods-table row as the store uses it, filled by GetKindsById or GetKindsByIdNoServer.
    /// The struct is copied by value, but objList is a List reference, so every copy of one
    /// KindsInfo adds to and sees the same object list.
    /// </summary>
    public struct KindsInfo
    {
        public EN_KindType kindId;
        public int showType;
        public bool reBuy;
        /// <summary>
        /// Always stored with the presentUI/ prefix in front of the table's pre_name.
        /// </summary>
        public string preName;
        public string decribe;
        public string goodDes;
        public GameDefine.EN_UnitType goodUnit;
        /// <summary>
        /// Amount in the unit given by goodUnit. GetKindsById replaces it with the HStore sale
        /// price when one is registered, and SubMoney, CostMoney and BuyReturn truncate it to an
        /// int.
        /// </summary>
        public ObscuredFloat goodPrice;
        /// <summary>
        /// Only GetKindsById fills this field and wechatPrice. GetKindsByIdNoServer leaves both at
        /// their defaults.
        /// </summary>
        public ObscuredFloat alipayPrice;
        public ObscuredFloat wechatPrice;
        /// <summary>
        /// Holds only table entries with a positive count, followed by any shop gifts that AddGifts
        /// appends.
        /// </summary>
        public List<GameDefine.ObjectInfo> objList;
        /// <summary>
        /// IsHavedByKindId compares this limit with the saved purchase count, but only for
        /// e_LeaseAk47.
        /// </summary>
        public ObscuredInt buyLimit;
        /// <summary>
        /// When it is above zero, AddObject(string) records honor spending instead of granting
        /// locally, and the default ownership rule never counts the good as owned.
        /// </summary>
        public ObscuredInt isNet;
    }

    public DataReportManager.EN_PAY_WAY m_payWay;

    private static BuyManager m_buyManager;

    /// <summary>
    /// AddObject runs EquipManager.OnceUpgradeMax for e_OnceMaxLevel only when this equals 2.
    /// AddObject resets it to 0 after every grant, whatever the kind.
    /// </summary>
    public static int OnceUpgrade = 0;

    /// <summary>
    /// Buy ids waiting to be reissued by SupplyProccess. Nothing in this class removes entries from
    /// the list.
    /// </summary>
    public List<string> SupplyStrList= new List<string>(); 

    /// <summary>
    /// Diamond-priced goods queued by ReturnSuccessBuy and settled by BuyReturn at the end of the
    /// next AddObject(EN_KindType). m_from is the item source they all share, and it is -1 while
    /// the queue is empty.
    /// </summary>
    private List<KindsInfo> m_goodList = new List<KindsInfo>();
    private int m_from = -1;

    /// <summary>
    /// ShopBuy sets this before calling the SDK. AddObject(string) reads it to recognise an
    /// exchange purchase, because the SDK reports only the buy id of the pay point.
    /// </summary>
    public EN_KindType CurBuyKindType;

    /// <summary>
    /// Reused for every table key that the lookup methods build. Each use starts with Clear and is
    /// read with GetFixedString before the next Clear.
    /// </summary>
    private NonAllocStringBuilder stringBuilder;

    /// <summary>
    /// Creates the single instance on the first call and gives it the string builder that the goods
    /// lookups need. An instance made any other way has no builder.
    /// </summary>
    public static BuyManager GetInstance()
    {
        if (m_buyManager == null)
        {
            m_buyManager = new BuyManager();
            m_buyManager.stringBuilder = new NonAllocStringBuilder(100);
        }
        return m_buyManager;
    }

    /// <summary>
    /// Returns true when the player should be treated as already owning a good, so it is no longer
    /// offered. A PushManager close flag overrides everything else, and a rebuyable good is never
    /// owned. Otherwise the kind selects one rule based on saved or player state.
    /// </summary>
    public bool IsHavedByKindId(EN_KindType kindId)
    {
        bool have = false;

        if (PushManager.Instance.IsNeedClose((int)kindId)) return true;

        KindsInfo _kinfo = GetKindsById(kindId);
        // Loaded for every kind, but only the e_LeaseAk47 rule and the default rule read it.
        SGood _good = SaveManager.Instance.LoadSGoodById((int)kindId);

        if (_kinfo.reBuy)
            have = false;
        else
        {
            List<GameDefine.ObjectInfo> _objList = _kinfo.objList;
            switch (kindId)
            {
                    //单独武器
                    case EN_KindType.e_AWP:
                    case EN_KindType.e_M4A1:
                    case EN_KindType.e_YellowAK47:
                    case EN_KindType.e_FRF2:
                    case EN_KindType.e_YellowM82A1:
                    case EN_KindType.e_BestPre:
                    case EN_KindType.e_JJPre:
                    case EN_KindType.e_TJPre:
                    case EN_KindType.e_DSR1:
                    case EN_KindType.e_MG3:
                    case EN_KindType.e_XingHang95:
                    case EN_KindType.e_KAC:
                    case EN_KindType.e_SCAR:
                    case EN_KindType.e_DRAGON:
                    case EN_KindType.e_SVD:
                    case EN_KindType.e_QBU:
                    case EN_KindType.e_JTL:
                    case EN_KindType.e_RPK:
                    case EN_KindType.e_FAL:
                    case EN_KindType.e_ELITE:
                    case EN_KindType.e_SCAR_NewYear:
                    case EN_KindType.e_NewSpringGift:
                    case EN_KindType.e_DragonGift:
                    case EN_KindType.e_MarsGift:
                    case EN_KindType.e_Thunder:
                    case EN_KindType.e_Gaosi:
                    case EN_KindType.e_Phoenix:
                    case EN_KindType.e_GaosiGift:
                    case EN_KindType.e_DragonPhoenixGift:
                    case EN_KindType.e_Plasma:
                    case EN_KindType.e_LQGift:
                    case EN_KindType.e_FQGift:
                    case EN_KindType.e_GSGift:
                    case EN_KindType.e_JiaTeLinGift:

                    case EN_KindType.e_HonorDragon:
                    case EN_KindType.e_HonorPhoenix:
                    case EN_KindType.e_HonorGaosi:
                    case EN_KindType.e_HonorJiatelin:
                    case EN_KindType.e_HonorDianjiang:
                    case EN_KindType.e_HonorFAL:
                    case EN_KindType.e_HonorAK47:
                    case EN_KindType.e_HonorSVD:
                    case EN_KindType.e_HonorFRF2:
                    case EN_KindType.e_HonorDSR:
                    case EN_KindType.e_HonorQUB88:
                    case EN_KindType.e_HonorM82A1:
                    case EN_KindType.e_HonorMG3:
                    case EN_KindType.e_HonorKAC:
                    case EN_KindType.e_HonorRPD:
                    case EN_KindType.e_HonorXinghong95:
                    case EN_KindType.e_HonorHellCrossBow:
                    case EN_KindType.e_FightDragon:
                    case EN_KindType.e_BioGun:
                    case EN_KindType.e_Electromagnetic:

                    case EN_KindType.e_TestJiPin:
                    case EN_KindType.e_TestXianShi:
                    case EN_KindType.e_TestLongQiang:
                    case EN_KindType.e_TestFengQiang:
                    case EN_KindType.e_TestGaosiJuJi:
                    case EN_KindType.e_LuckyGold:
                    case EN_KindType.e_LuckyHighest:
                    case EN_KindType.e_TestLuckyGold:
                    case EN_KindType.e_TestLuckyHighest:

                    case EN_KindType.e_SixStarSnipe:
                    case EN_KindType.e_GoldSnipe:
                    case EN_KindType.e_FiveStarMachine:

                    case EN_KindType.e_EagleEye:
                    case EN_KindType.e_EagleEyeBag:
                    case EN_KindType.e_BlackUnicorn:
                    case EN_KindType.e_BlackUnicornBag:

                    case EN_KindType.e_goldBundle:
                    case EN_KindType.e_cheapBundle:

                        // Bundle rule: the good counts as owned as soon as any weapon it lists is
                        // already held. For example, a pack with one gun plus diamonds counts as
                        // owned once that gun is held, even if the pack was never bought.
                        for (int i = 0; i < _objList.Count; i++)
                        {
                            GameDefine.ObjectInfo info = _objList[i];
                            if (info.objectType == GameDefine.EN_ObjectType.ObjectWeapen)
                            {
                                if (GunDataManager.Instance.GetSameGun(_objList[i].objectId) >= 1)
                                    have = true;
                            }
                        }
                        break;
                    case EN_KindType.e_NewBiePre:
                        have = SaveManager.loadNewBiePresent();
                        break;

                    case EN_KindType.e_VIPPre:
                    case EN_KindType.e_TestVip:
                        have = SaveManager.loadVIPPresent();
                        break;

                    case EN_KindType.e_EQUIPALLMAX:
                    case EN_KindType.e_TestZhuangBeiMax:
                        have = EquipDataManager.Instance.AllEquipIsMax();
                        break;
                    case EN_KindType.e_CheapGift:
                    case EN_KindType.e_TestChaoZhi:
                        // Both cheap-gift kinds share one answer, so buying either one marks both
                        // as owned.
                        have = (SaveManager.Instance.LoadSGoodById((int)EN_KindType.e_CheapGift).m_count > 0 ||
                                SaveManager.Instance.LoadSGoodById((int)EN_KindType.e_TestChaoZhi).m_count > 0);
                        break;
                    case EN_KindType.e_LeaseAk47:
					    // The lease stays available until the saved count reaches buy_limit. With
					    // a limit of 3, the third recorded purchase makes it owned.
					    if(_good.m_count >= _kinfo.buyLimit)
						    have = true;
						break;
                    case EN_KindType.e_GunExchange:
            
                        // Starts as owned and becomes available if any of the three slots holds a
                        // weapon of star 6 or lower whose exchange gun is not yet held. The
                        // exchange guns are 1106, 1208 and 1307 for slots 0, 1 and 2, the same
                        // targets AddObject swaps in. Empty slots are skipped.
                        have = true;
                        if (PlayerDataManager.GetInstance().m_weaponData[0].gunData != null)
                        {
                            if (PlayerDataManager.GetInstance().m_weaponData[0].gunData.WeaponStar <= 6 &&
                                GunDataManager.Instance.GetSameGun(1106) <= 0)
                                have = false;
                        }
                        if(PlayerDataManager.GetInstance().m_weaponData[1].gunData != null)
                        {
                            if(PlayerDataManager.GetInstance().m_weaponData[1].gunData.WeaponStar <= 6 &&
                               GunDataManager.Instance.GetSameGun(1208) <= 0)
                                have = false;
                        }
                        if (PlayerDataManager.GetInstance().m_weaponData[2].gunData != null)
                        {
                            if (PlayerDataManager.GetInstance().m_weaponData[2].gunData.WeaponStar <= 6 &&
                                GunDataManager.Instance.GetSameGun(1307) <= 0)
                                have = false;
                        }
                        break;
                    case EN_KindType.e_LQExchange:
                        // Owned when slot 0 is empty, its weapon is above star 6, or gun 1106 is
                        // already held. For example, a star-5 weapon without 1106 gives false and
                        // the exchange is offered. The GS and FQ cases repeat this rule for slots
                        // 1 and 2.
                        have = (PlayerDataManager.GetInstance().m_weaponData[0].gunData == null);
                        if (PlayerDataManager.GetInstance().m_weaponData[0].gunData != null)
                        {
                            if (PlayerDataManager.GetInstance().m_weaponData[0].gunData.WeaponStar > 6 ||
                                GunDataManager.Instance.GetSameGun(1106) > 0)
                                have = true;
                        }
                        break;
                    case EN_KindType.e_GSExchange:
                        have = (PlayerDataManager.GetInstance().m_weaponData[1].gunData == null);
                        if (PlayerDataManager.GetInstance().m_weaponData[1].gunData != null)
                        {
                            if (PlayerDataManager.GetInstance().m_weaponData[1].gunData.WeaponStar > 6 ||
                               GunDataManager.Instance.GetSameGun(1208) > 0)
                                have = true;
                        }
                        break;
                    case EN_KindType.e_FQExchange:
                        have = (PlayerDataManager.GetInstance().m_weaponData[2].gunData == null);
                        if (PlayerDataManager.GetInstance().m_weaponData[2].gunData != null)
                        {
                            if (PlayerDataManager.GetInstance().m_weaponData[2].gunData.WeaponStar > 6 ||
                                GunDataManager.Instance.GetSameGun(1307) > 0)
                                have = true;
                        }
                        break;
                    case EN_KindType.e_Female:
                        // Owned once role 2 is saved, the same role that AddObjByCdkey saves for
                        // ObjectModel.
                        have = SaveManager.Instance.HaveRole(2);
                        break;
                    
                    case EN_KindType.e_Drone3:
                        have = SaveManager.Instance.HaveDrone(202);
                        break;
                    default:
                        // Fallback rule: a locally granted good counts as owned after one recorded
                        // purchase, and an isNet good is never owned here.
                        if (_kinfo.isNet <= 0 && _good.m_count > 0)
                            have = true;
                        break;
            }
        }
        return have;
    }

    /// <summary>
    /// Builds a comma-separated list of SDK pay points for every real-money good the player owns.
    /// It reads the column named Sdk_buy_ followed by the current SDK type number and drops the
    /// first character of each cell. A cell s12 contributes 12, and a row without the column
    /// contributes 0, giving output such as 12,0,35.
    /// </summary>
    public string GetALLBoughtSdkPoints()
    {
        var sb = new StringBuilder();
        string dataKeyName = String.Format("Sdk_buy_{0}", ((int)SdkManager.GetInstance().m_type).ToString());

        string points;
        var dic = goods.Instance().DataList[0];
        int unitType = -1, index = 0;
        for (int i = 0; i < goods.Instance().DataList.Count; i++)
        {
            dic = goods.Instance().DataList[i];
            // A failed parse leaves 0, which is then compared like any other unit value.
            int.TryParse(dic["unit"], out unitType);
            var unit = (GameDefine.EN_UnitType)unitType;
            if (unit == GameDefine.EN_UnitType.UnitRMB)
            {
                int.TryParse(dic["goods_ID"], out index);
                var kindId = (EN_KindType)index;
                // Each call runs a full GetKindsById, so the walk reads the goods row once for
                // every real-money good.
                if (IsHavedByKindId(kindId))
                {
                    if (!dic.TryGetValue(dataKeyName, out points))
                        points = "s0";
                    points = points.Remove(0, 1);
                    if (sb.Length == 0)
                    {
                        sb.Append(points);
                    }
                    else
                    {
                        sb.Append(",");
                        sb.Append(points);
                    }
                }
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Collects the IDs of the weapon entries in list order, keeping duplicates. AddObject treats
    /// an empty array as a good with no weapon when it chooses its popup.
    /// </summary>
    public int[] GoodIsHaveWeapon(List<GameDefine.ObjectInfo> infoList)
    {
        List<int> weaponIdList = new List<int>();
        for (int i = 0; i < infoList.Count; i++)
        {
            GameDefine.ObjectInfo _info = infoList[i];
            if (_info.objectType == GameDefine.EN_ObjectType.ObjectWeapen)
            {
                weaponIdList.Add(infoList[i].objectId);
            }
        }

        return weaponIdList.ToArray();
    }

    /// <summary>
    /// Array overload that gives the same result as the list version.
    /// </summary>
    public int[] GoodIsHaveWeapon(GameDefine.ObjectInfo[] infoArray)
    {
        List<int> weaponIdList = new List<int>();
        for (int i = 0; i < infoArray.Length; i++)
        {
            if (infoArray[i].objectType == GameDefine.EN_ObjectType.ObjectWeapen)
                weaponIdList.Add(infoArray[i].objectId);
        }
        return weaponIdList.ToArray();
    }
    /// <summary>
    /// Reads the goods row keyed by the kind's number, then appends shop gifts and applies any
    /// HStore sale price. Object slots 1 to 8 come from the columns object_type_N, object_ID_N and
    /// object_nub_N. Slots with a count of 0 or less are dropped, so a row that fills slots 1 and 3
    /// yields a two-item list.
    /// </summary>
    public KindsInfo GetKindsById(EN_KindType kindId)
    {
        KindsInfo _info = new KindsInfo();
        stringBuilder.Clear();
        stringBuilder.Append((int)kindId);
        var id = stringBuilder.GetFixedString();
        // The kindId in the result comes from the row's goods_ID cell, not from the argument.
        _info.kindId = (EN_KindType)goods.Instance().getIntById(id, "goods_ID");
        _info.showType = goods.Instance().getIntById(id, "show_type");
        _info.reBuy = (goods.Instance().getIntById(id, "rebuy") > 0);
        stringBuilder.Clear();
        stringBuilder.Append("presentUI/");
        stringBuilder.Append(goods.Instance().getById(id, "pre_name"));
        _info.preName = stringBuilder.GetFixedString();
        _info.decribe = goods.Instance().getById(id, "describe");
        _info.goodDes = goods.Instance().getById(id, "word_describe");
        _info.goodUnit = (GameDefine.EN_UnitType)goods.Instance().getIntById(id, "unit");
        _info.goodPrice = goods.Instance().getFloatById(id, "price");
        _info.alipayPrice = goods.Instance().getFloatById(id, "price_zfb");
        _info.wechatPrice = goods.Instance().getFloatById(id, "price_wx");
        _info.buyLimit = goods.Instance().getIntById(id, "buy_limit");
        _info.isNet = goods.Instance().getIntById(id, "net");

        _info.objList = new List<GameDefine.ObjectInfo>();
        GameDefine.ObjectInfo _objInfo;

        for (int i = 1; i <= 8; i++)
        {
            //Type
            stringBuilder.Clear();
            stringBuilder.Append("object_type_");
            stringBuilder.Append(ConstStringTable.GetNumIntern(i));
            _objInfo.objectType =
                (GameDefine.EN_ObjectType)goods.Instance().getIntById(id, stringBuilder.GetFixedString());
            //Id
            stringBuilder.Clear();
            stringBuilder.Append("object_ID_");
            stringBuilder.Append(ConstStringTable.GetNumIntern(i));
            _objInfo.objectId = goods.Instance().getIntById(id, stringBuilder.GetFixedString());
            //Num
            stringBuilder.Clear();
            stringBuilder.Append("object_nub_");
            stringBuilder.Append(ConstStringTable.GetNumIntern(i));
            _objInfo.objectNum = goods.Instance().getIntById(id, stringBuilder.GetFixedString());

            if (_objInfo.objectNum > 0)
                _info.objList.Add(_objInfo);
        }

        // Gifts are looked up by the requested number and appended after the table objects.
        _info = AddGifts(_info, (int)kindId);

        // The HStore lookup uses the kindId read from the row. With no registered entry, the table
        // price stays.
        HStoreData hStoreData = GetHStoreData(_info.kindId);
        if (hStoreData  != null)
        {
            _info.goodPrice = hStoreData.SalePrice;
        }

        return _info;
    }

    /// <summary>
    /// Lighter read of the same goods row. It reads only object slots 1 to 5, adds no shop gifts,
    /// applies no HStore price, and leaves alipayPrice, wechatPrice and isNet at their defaults.
    /// </summary>
    public KindsInfo GetKindsByIdNoServer(EN_KindType kindId)
    {

        KindsInfo _info = new KindsInfo();

        string strId = ConstStringTable.GetNumIntern((int)kindId);

        _info.kindId = (EN_KindType)goods.Instance().getIntById(strId, "goods_ID");
        _info.showType = goods.Instance().getIntById(strId, "show_type");
        _info.reBuy = (goods.Instance().getIntById(strId, "rebuy") > 0);
        stringBuilder.Clear();
        stringBuilder.Append("presentUI/");
        stringBuilder.Append(goods.Instance().getById(strId, "pre_name"));
        _info.preName = stringBuilder.GetFixedString();
        _info.decribe = goods.Instance().getById(strId, "describe");
        _info.goodDes = goods.Instance().getById(strId, "word_describe");
        _info.goodUnit = (GameDefine.EN_UnitType)goods.Instance().getIntById(strId, "unit");
        _info.goodPrice = goods.Instance().getFloatById(strId, "price");
        _info.buyLimit = goods.Instance().getIntById(strId, "buy_limit");

        _info.objList = new List<GameDefine.ObjectInfo>();

        for (int i = 1; i <= 5; i++)
        {
            GameDefine.ObjectInfo _objInfo = new GameDefine.ObjectInfo();
            //Type
            stringBuilder.Clear();
            stringBuilder.Append("object_type_");
            stringBuilder.Append(ConstStringTable.GetNumIntern(i));
            _objInfo.objectType =
                (GameDefine.EN_ObjectType)goods.Instance().getIntById(strId, stringBuilder.GetFixedString());
            //Id
            stringBuilder.Clear();
            stringBuilder.Append("object_ID_");
            stringBuilder.Append(ConstStringTable.GetNumIntern(i));
            _objInfo.objectId = goods.Instance().getIntById(strId, stringBuilder.GetFixedString());
            //Num
            stringBuilder.Clear();
            stringBuilder.Append("object_nub_");
            stringBuilder.Append(ConstStringTable.GetNumIntern(i));
            _objInfo.objectNum = goods.Instance().getIntById(strId, stringBuilder.GetFixedString());

            if (_objInfo.objectNum > 0)
                _info.objList.Add(_objInfo);
        }

        return _info;
    }

    /// <summary>
    /// Reverse of GetBuyIdBuKindId. It scans goods rows in order for the first whose Sdk_buy_ cell,
    /// minus its first character, equals buyId, and returns that row's goods_ID. A missing or empty
    /// cell reads as s0, which is buy id 0. When nothing matches the result is e_Null.
    /// </summary>
    public EN_KindType GetKindIdByBuyId(string buyId)
    {
        EN_KindType id = EN_KindType.e_Null;
        string dataKeyName = String.Format("Sdk_buy_{0}", ConstStringTable.GetNumIntern((int)SdkManager.GetInstance().m_type));
        var dic = goods.Instance().DataList[0];
        string istr = "s0";
        for (int i = 0; i < goods.Instance().DataList.Count; i++)
        {
            dic = goods.Instance().DataList[i];
            try
            {
                istr = dic[dataKeyName];
            }
            catch (Exception)
            {
                istr = "s0";
            }
            // Example: the cell s27 becomes 27 and matches buyId 27.
            istr = !string.IsNullOrEmpty(istr) ? istr.Remove(0, 1) : "s0";
            if (istr == buyId)
            {
                try
                {
                    istr = dic["goods_ID"];
                }
                catch (Exception)
                {
                    istr = "0";
                }
                // A missing or empty goods_ID cell gives 0, which is e_Null. Any other non-numeric
                // cell makes int.Parse throw.
                istr = !string.IsNullOrEmpty(istr) ? istr : "0";
                id = (EN_KindType)int.Parse(istr);
                break;
            }
        }
        return id;
    }

    /// <summary>
    /// Returns the SDK buy id for a kind: its Sdk_buy_ cell with the first character removed, or
    /// null when the cell holds -1.
    /// </summary>
    public string GetBuyIdBuKindId(EN_KindType kindId)
    {
        string strId = ((int)kindId).ToString();
        string dataKeyName = String.Format("Sdk_buy_{0}", ConstStringTable.GetNumIntern((int)SdkManager.GetInstance().m_type));
        string points;
		points = goods.Instance().getById(strId, dataKeyName);
        if (points == "-1")
        {
            return null;
        }
        points = points.Remove(0, 1);
        return points;
    }

    /// <summary>
    /// Grants a one-time bonus on the first purchase of any of the four diamond packs. When
    /// SaveManager reports a first buy, the pack's reward_ID row supplies reward_nub entries, read
    /// from reward_typeN, reward_IDN and reward_numberN.
    /// </summary>
    public void IsFirstBuyDiamond(KindsInfo kindInfo)
    {
        if (kindInfo.kindId == EN_KindType.e_BigBigDiamond || kindInfo.kindId == EN_KindType.e_BigDiamond ||
            kindInfo.kindId == EN_KindType.e_SmallDiamond || kindInfo.kindId == EN_KindType.e_VeryBigDiamond)
        {
            if (SaveManager.Instance.CheckFirstBuyDiamond())
            {
                string rewardid = goods.Instance().getById(ConstStringTable.GetNumIntern((int)kindInfo.kindId), "reward_ID");
                // A value of -1 means the pack has no bonus, but the first-buy flag is still used
                // up below. A later pack that has a reward then grants nothing.
                if (!rewardid.Equals("-1"))
                {
                    int nub = reward.Instance().getIntById(rewardid, "reward_nub");
                    GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
                    // info is reused across iterations, and every field is rewritten before each
                    // grant.
                    for (int i = 1; i <= nub; i++)
                    {
                        info.objectType = (GameDefine.EN_ObjectType)reward.Instance().getIntById(rewardid, "reward_type" + i);
                        info.objectId = reward.Instance().getIntById(rewardid, "reward_ID" + i);
                        info.objectNum = reward.Instance().getIntById(rewardid, "reward_number" + i);
                        AddObjectManager.Instance.AddObjectByObjectInfo(info);
                    }
                }
                SaveManager.Instance.FirstBoughtDiamond();
            }
        }
    }

    /// <summary>
    /// Grants each listed object with the given source. It records no buy count and runs no
    /// first-buy or rebate logic; only AddObject(EN_KindType) adds those.
    /// </summary>
    public void AddItem(KindsInfo kindInfo, DataReportManager.EN_ITEMSOURCE from)
    {
        foreach (GameDefine.ObjectInfo info in kindInfo.objList)
        {
            AddObjectManager.Instance.AddObjectByObjectInfo(info, (int)from);
        }
    }

    /// <summary>
    /// Reads the good fresh and grants its objects tagged with ITEM_WHERE.
    /// </summary>
    public void AddItem(EN_KindType kindId)
    {
        KindsInfo kindInfo = GetKindsById(kindId);
        AddItem(kindInfo, DataReportManager.EN_ITEMSOURCE.ITEM_WHERE);
    }

    /// <summary>
    /// For each open rebate activity, checks each slot j and acts when the slot's pay point equals
    /// this kind. It then adds extra diamonds for every diamond entry in the good, truncated: 600
    /// at rate 0.2 adds 120, and 333 at 0.15 adds 49. The loop bounds j by m_rebates and reads
    /// m_payPoints with the same j, so the two lists are treated as parallel.
    /// </summary>
    public void DiamondRebate(KindsInfo kindInfo)
    {

        for (int i = 0; i < UDActMgr.Instance.m_openRebateList.Count; i++)
        {
            for (int j = 0; j < UDActMgr.Instance.m_openRebateList[i].m_rebates.Count; j++)
            {
                if (UDActMgr.Instance.m_openRebateList[i].m_payPoints[j] == (int)kindInfo.kindId)
                {
                    for (int k = 0; k < kindInfo.objList.Count; k++)
                    {
                        if (kindInfo.objList[k].objectType == GameDefine.EN_ObjectType.ObjectDiamond)
                        {
                            GameDefine.ObjectInfo rebate_diamond = new GameDefine.ObjectInfo();
                            // Uses the same ID that AddGifts gives diamond gifts, and grants with
                            // source 0.
                            rebate_diamond.objectId = 8888;
                            rebate_diamond.objectNum = (int)(kindInfo.objList[k].objectNum * (UDActMgr.Instance.m_openRebateList[i].m_rebates[j]));
                            rebate_diamond.objectType = GameDefine.EN_ObjectType.ObjectDiamond;
                            AddObjectManager.Instance.AddObjectByObjectInfo(rebate_diamond,0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Main grant path for one purchase of a kind. It applies the first-buy bonus and the rebate,
    /// grants the listed objects, records the buy count and settles queued diamond purchases. The
    /// per-kind side effects and the result popup come after that.
    /// </summary>
    public void AddObject(EN_KindType kindId, DataReportManager.EN_ITEMSOURCE from = DataReportManager.EN_ITEMSOURCE.ITEM_SHOP)
    {
        // An unknown SDK buy id resolves to e_Null, so such a call grants and records nothing.
        if (kindId == EN_KindType.e_Null)
            return;
        // The count is loaded before RecodeBuyCount adds 1.
        SGood buyCount = SaveManager.Instance.LoadSGoodById((int)kindId);
        KindsInfo kindInfo = GetKindsById(kindId);

        IsFirstBuyDiamond(kindInfo);
        DiamondRebate(kindInfo);
        AddItem(kindInfo, from);

        SaveManager.Instance.RecodeBuyCount(buyCount, 1);

        // Settles goods queued by ReturnSuccessBuy, then runs and clears its callback, even when
        // the queue is empty.
        BuyReturn();

        if (kindId == EN_KindType.e_NewBiePre)
            SaveManager.saveNewBiePresent();

        if (kindId == EN_KindType.e_VIPPre || kindId == EN_KindType.e_TestVip)
        {
            SaveManager.saveVIPPresent();
            DRAccount.addTag("vip");
        }

        // Stores the purchase count loaded above and sets the reborn flag on PopUiManager.
        // e_PVPReborn sets only the flag.
        if(kindId == EN_KindType.e_ReBornPre || kindId == EN_KindType.e_FirstReborn)
        {
            PlayerPrefs.SetInt("GameFirstReBorn", buyCount.m_count);
            PopUiManager.GetInstance().m_isReborn = true;
        }
        if (kindId == EN_KindType.e_PVPReborn)
        {
            PopUiManager.GetInstance().m_isReborn = true;
        }

        // The good's objects are granted either way; only the extra upgrade depends on OnceUpgrade
        // being 2.
        if (kindId == EN_KindType.e_OnceMaxLevel)
        {
            if (OnceUpgrade == 2)
            {
                EquipManager.Instance.OnceUpgradeMax();
            }  
        }
        //弹窗放最后
        if (kindId == EN_KindType.e_LQExchange)
        {
            // Requires that the slot holds a weapon, which IsHavedByKindId checks before offering
            // the exchange. The slot's current weapon ID is swapped for 1106. The GS and FQ cases
            // below use slots 1 and 2 with 1208 and 1307.
            WeaponExchangeManager.Instance.ExchangeNewGun(
               PlayerDataManager.GetInstance().m_weaponData[0].gunData.WeaponID, 1106);
        }
        if (kindId == EN_KindType.e_GSExchange)
        {
            WeaponExchangeManager.Instance.ExchangeNewGun(
              PlayerDataManager.GetInstance().m_weaponData[1].gunData.WeaponID, 1208);
        }

        if (kindId == EN_KindType.e_FQExchange)
        {
            WeaponExchangeManager.Instance.ExchangeNewGun(
              PlayerDataManager.GetInstance().m_weaponData[2].gunData.WeaponID, 1307);
        }


        // The data-changed event is sent for every kind, before the popup is chosen.
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        int[] weaponIdArray = GoodIsHaveWeapon(kindInfo.objList);
        // A good containing any weapon shows the weapon tip instead of every other branch. An
        // all-max equipment good that also listed a weapon would therefore skip OnceUpgradeAllMax.
        if (weaponIdArray.Length > 0)
        {
            PushManager.PushWeaponTip(weaponIdArray, EN_WEAPONTIPTYPE.e_BuySuccess);
        }
        else if (kindId == EN_KindType.e_EQUIPALLMAX || kindId == EN_KindType.e_TestZhuangBeiMax)
        {
            EquipDataManager.Instance.OnceUpgradeAllMax();
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BuyEquipUpSuccess, true);
        }
        else if (kindId == EN_KindType.e_ThreeStarExchange || kindId == EN_KindType.e_FourStarExchange ||
            kindId == EN_KindType.e_FiveStarExchange || kindId == EN_KindType.e_SixStarExchange)    //无反应以免有卡顿感
        {

        }
        else
        {
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_SuccessBuyBoard, false);
        }

        // Because of this reset, a caller must set OnceUpgrade right before each e_OnceMaxLevel
        // grant.
        OnceUpgrade = 0;
    }


    /// <summary>
    /// Appends the gifts from the shop row tied to this good: gifttype_num entries, each read from
    /// giftN_id and giftN_num. ID 8888 becomes a diamond entry, 9999 a gold entry and any other ID
    /// an item. For example, gift1_id 9999 with gift1_num 500 adds 500 gold.
    /// </summary>
    private KindsInfo AddGifts(KindsInfo kindInfom, int kindId)
    {
        int shopId = GoodsIdGetShopID(kindId);

        // A good without a shop row keeps its list unchanged.
        if (shopId == -1)
            return kindInfom;

        GameDefine.ObjectInfo info;
        int giftCount = shop.Instance().getIntById(ConstStringTable.GetNumIntern(shopId), "gifttype_num");

        for (int i = 1; i <= giftCount; i++)
        {
            info = new GameDefine.ObjectInfo();
            stringBuilder.Clear();
            stringBuilder.Append("gift");
            stringBuilder.Append(i);
            stringBuilder.Append("_id");
            int id = shop.Instance().getIntById(ConstStringTable.GetNumIntern(shopId), stringBuilder.GetFixedString());
            if (id == 8888)
            {
                info.objectId = 8888;
                info.objectType = GameDefine.EN_ObjectType.ObjectDiamond;
            }
            else if (id == 9999)
            {
                info.objectId = 9999;
                info.objectType = GameDefine.EN_ObjectType.ObjectGold;
            }
            else
            {
                info.objectId = id;
                info.objectType = GameDefine.EN_ObjectType.ObjectItem;
            }
            stringBuilder.Clear();
            stringBuilder.Append("gift");
            stringBuilder.Append(i);
            stringBuilder.Append("_num");
            info.objectNum =
                shop.Instance().getIntById(ConstStringTable.GetNumIntern(shopId), stringBuilder.GetFixedString());

            // Adds to the list that the caller's copy shares. Unlike the goods slots, gifts with a
            // zero count are kept.
            kindInfom.objList.Add(info);
        }
        return kindInfom;
    }
    /// <summary>
    /// Linear scan of the shop table for the first row whose goods_ID equals goodsId. It returns
    /// that row's ID, or -1 when no row matches. Missing or empty cells read as -1, and int.Parse
    /// throws on any other non-numeric cell.
    /// </summary>
    public int GoodsIdGetShopID(int goodsId)
    {
        int _result = 0;
        var dict = shop.Instance().DataList[0];
        string _strGood = "-1";
        for (int i = 0; i < shop.Instance().DataList.Count; i++)
        {
            dict = shop.Instance().DataList[i];
            try
            {
                _strGood = dict["goods_ID"];
            }
            catch (System.Exception)
            {
                _strGood = "-1";
            }
            _result = int.Parse(!string.IsNullOrEmpty(_strGood) ? _strGood : "-1");
            if (goodsId == _result)
            {
                try
                {
                    _strGood = dict["ID"];
                }
                catch (System.Exception)
                {
                    _strGood = "-1";
                }
                _result = int.Parse(!string.IsNullOrEmpty(_strGood) ? _strGood : "-1");
                return _result;
            }
        }
        return -1;
    }

    /// <summary>
    /// Grants one redeemed object by type. Diamond, gold and item go through AddObjectManager with
    /// source 15, energy is added and reported directly, and weapons are unlocked. VIP, equipment
    /// max, role 2 and drones are applied only when num is above 0. Other types grant nothing, but
    /// the data-changed event is always sent.
    /// </summary>
    public void AddObjByCdkey(GameDefine.EN_ObjectType type, int id, int num)
    {
        GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
        switch (type)
        {
            case GameDefine.EN_ObjectType.ObjectDiamond:
                info.objectType = type;
                info.objectNum = num;
                info.objectId = id;
                AddObjectManager.Instance.AddObjectByObjectInfo(info,15);
                break;
            case GameDefine.EN_ObjectType.ObjectGold:
                info.objectType = type;
                info.objectNum = num;
                info.objectId = id;
                AddObjectManager.Instance.AddObjectByObjectInfo(info, 15);
                break;
            case GameDefine.EN_ObjectType.ObjectItem:
                info.objectType = type;
                info.objectNum = num;
                info.objectId = id;
                AddObjectManager.Instance.AddObjectByObjectInfo(info, 15);
                break;
            case GameDefine.EN_ObjectType.ObjectEnergy:
                EnergyMgr.Instance.AddEnergy(num);
                DataReportManager.instance.getEnergy(1, num);
                break;
            case GameDefine.EN_ObjectType.ObjectWeapen:
                // Unlocking weapon 1201 first sets the guide mode status to 3.
                if (id == 1201)
                    GuideManager.Instance().SetGuideModeStatus(3);
                WeaponDataManager.instance.weaponUnLock(id);
                break;
            case GameDefine.EN_ObjectType.ObjectVip:
                if (num > 0)
                {
                    SaveManager.saveVIPPresent();
                }
                break;
            case GameDefine.EN_ObjectType.ObjectEquipUpMax:
                if (num > 0)
                {
                    EquipDataManager.Instance.OnceUpgradeAllMax();
                }
                break;
            case GameDefine.EN_ObjectType.ObjectModel:
                if (num > 0)
                {
                    SaveManager.Instance.SaveRoleData(2);
                }
                break;
            case GameDefine.EN_ObjectType.ObjectDrone:
                if (num > 0)
                {
                    SaveManager.Instance.IntializeDrone(id);
                }
                break;
        }
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE); 
    }

    /// <summary>
    /// Completion handler for an SDK payment identified by buyId. For a real-money good it records
    /// the spend, adds 1 to the newpay_paycount counter and reports to the SDK. A good with isNet
    /// at or below 0 is then granted locally; any other good only records honor spending.
    /// </summary>
    public void AddObject(string buyId)
    {
        // For weapon exchanges, the buy id names the star-based pay point chosen by GetOppsiteID.
        // The price comes from that pay point, while the unit, isNet and the granted good come
        // from CurBuyKindType.
        if (CurBuyKindType == EN_KindType.e_LQExchange ||
            CurBuyKindType == EN_KindType.e_GSExchange ||
            CurBuyKindType == EN_KindType.e_FQExchange)
        {
            KindsInfo _curKind = GetKindsById(CurBuyKindType);
            EN_KindType id = GetKindIdByBuyId(buyId);
            KindsInfo kindInfo = GetKindsById(id);
            if (_curKind.goodUnit == GameDefine.EN_UnitType.UnitRMB)
            {
                SaveManager.Instance.SaveCostMoney(kindInfo.goodPrice);
                ObscuredPrefs.SetInt("newpay_paycount", ObscuredPrefs.GetInt("newpay_paycount", 0) + 1);

                LevelEvaluating.Instance.SendPaytoSDK();
            }

            if (_curKind.isNet <= 0)
            {
                AddObject(CurBuyKindType, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
            }
            else
            {
                SaveManager.Instance.SaveHonorCostMoney(kindInfo.goodPrice);
            }
        }
        else
        {
            // Plain path: the buy id alone names the good to charge and grant.
            EN_KindType id = GetKindIdByBuyId(buyId);
            KindsInfo kindInfo = GetKindsById(id);
            if (kindInfo.goodUnit == GameDefine.EN_UnitType.UnitRMB)
            {
                SaveManager.Instance.SaveCostMoney(kindInfo.goodPrice);
                ObscuredPrefs.SetInt("newpay_paycount", ObscuredPrefs.GetInt("newpay_paycount", 0) + 1);
                
                LevelEvaluating.Instance.SendPaytoSDK();
            }
            if (kindInfo.isNet <= 0)
            {
                AddObject(id, DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
            }
            else
            {
                SaveManager.Instance.SaveHonorCostMoney(kindInfo.goodPrice);
            }
        }
    }

    /// <summary>
    /// Reissues one unfinished payment from its buy id and reports it with code 46. It grants the
    /// listed objects only if the good is not already owned, and records real-money spend either
    /// way. It calls AddItem rather than AddObject, so no buy count, first-buy bonus, rebate or
    /// popup follows.
    /// </summary>
    public void SupplyObject(string buyID)
    {
        BuyManager.EN_KindType id = GetKindIdByBuyId(buyID);
        if (id == EN_KindType.e_Null)
            return;
        KindsInfo kindInfo = GetKindsById(id);
        DataReportManager.instance.DataEyeForBuy(id, 46);
        if(!IsHavedByKindId(id))
        {
            AddItem(kindInfo, DataReportManager.EN_ITEMSOURCE.ITEM_SUPPLY);
        }
        if (kindInfo.goodUnit == GameDefine.EN_UnitType.UnitRMB)
        {
            SaveManager.Instance.SaveCostMoney(kindInfo.goodPrice);
            ObscuredPrefs.SetInt("newpay_paycount", ObscuredPrefs.GetInt("newpay_paycount", 0) + 1);
            
            LevelEvaluating.Instance.SendPaytoSDK();
        }
    }

    //充值补单接口
    public void SupplyProccess()
    {
        // Walks SupplyStrList in order, and the entries stay in the list afterwards.
        for (int i = 0; i < SupplyStrList.Count; i++)
        {
            SupplyObject(SupplyStrList[i]);
        }
    }


    /// <summary>
    /// Deducts the price in diamonds or gold and reports the spend with the new balance; real-money
    /// goods deduct nothing here. The price is truncated, so 99.9 deducts 99, and a price of 0 or
    /// less returns early.
    /// </summary>
    public void SubMoney(EN_KindType kindId, GameDefine.EN_UnitType type, float price)
    {
        if (price <= 0)
            return;
        int changeNum = 0;
        switch (type)
        {
            case GameDefine.EN_UnitType.UnitRMB:

                break;
            case GameDefine.EN_UnitType.UnitDiamond:
                changeNum = (int)price;
                PlayerDataManager.GetInstance().DiamondsChange((-1) * changeNum);
                // The balance is read after the deduction and parsed from its string form.
                DataReportManager.instance.useDiamond(kindId, changeNum, int.Parse(PlayerDataManager.GetInstance().Diamonds.ToString()));
                break;
            case GameDefine.EN_UnitType.UnitGold:
                changeNum = (int)price;
                PlayerDataManager.GetInstance().MoneyChange((-1) * changeNum);
                // Gold use is always reported with code 95, whatever kindId is.
                DataReportManager.instance.useGold(95, changeNum, (int)PlayerDataManager.GetInstance().GoldMoney);
                break;
        }
    }

    /// <summary>
    /// Same deduction as SubMoney, but without a kind or any analytics call.
    /// </summary>
    public  void CostMoney(GameDefine.EN_UnitType unit, float price)
    {
        if (price <= 0)
            return;
        int changeNum = 0;
        switch (unit)
        {
            case GameDefine.EN_UnitType.UnitRMB:

                break;
            case GameDefine.EN_UnitType.UnitDiamond:
                changeNum = (int)price;
                PlayerDataManager.GetInstance().DiamondsChange((-1) * changeNum);
                break;
            case GameDefine.EN_UnitType.UnitGold:
                changeNum = (int)price;
                PlayerDataManager.GetInstance().MoneyChange((-1) * changeNum);
                break;
        }
    }

    /// <summary>
    /// Grants first and then deducts, with no balance check here; GoodBuy runs MoneyCheck before
    /// calling it.
    /// </summary>
    public void ShopBuy(EN_KindType kindId, GameDefine.EN_UnitType type, float price, DataReportManager.EN_ITEMSOURCE from)
    {
        AddObject(kindId,from);
        SubMoney(kindId,type,price);
    }
    private static int m_count;
    /// <summary>
    /// Starts a real-money purchase. CurBuyKindType is set even when the cap check in IsOutUpLine
    /// cancels the buy. With SDK type 0, the SDK callback runs at once with a free result instead
    /// of opening a payment. Otherwise a default SDK choice is replaced by NewPayManager's SDK
    /// name. In both cases the buy id comes from the pay point that GetOppsiteID maps the kind to.
    /// </summary>
    public void ShopBuy(EN_KindType kindId, string posID = "0", EN_PAYMENT pay = EN_PAYMENT.SDK)
    {
        CurBuyKindType = kindId;
        if (IsOutUpLine(kindId))
        {
            return;
        }

        m_count++;
        if ((int)SdkManager.GetInstance().m_type == 0)
        {
            SdkManager.GetInstance().BuyCallBack(GetBuyIdBuKindId(GetOppsiteID(kindId)), "1", "0", "free", string.Empty);
        }
        else
        {
            pay = (pay != EN_PAYMENT.SDK) ? pay : NewPayManager.Instance.GetSdkName();
            SdkManager.GetInstance().Buy(
                GetBuyIdBuKindId(GetOppsiteID(kindId)),
                posID,
                (int)pay);
        }
        // In the Windows editor the report source is forced to ITEM_WHERE.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_WHERE;
        }
        // Clears the shortage flag that MoneyCheck sets.
        PresentModel.m_isDeficiency = false;
    }

    /// <summary>
    /// Maps a good to the kind whose SDK pay point is charged. Both all-max goods use
    /// e_AKeyFullLevel, and each exchange uses the pay ID that WeaponExchangeManager gives for the
    /// star of the weapon in its slot. Every other kind pays as itself. The exchange cases need
    /// their slot to hold a weapon.
    /// </summary>
    public EN_KindType GetOppsiteID(EN_KindType kindId)
    {
        switch (kindId)
        {
            case EN_KindType.e_WEAPONALLMAX:
            case EN_KindType.e_EQUIPALLMAX:
                return EN_KindType.e_AKeyFullLevel;
            case EN_KindType.e_LQExchange:
                return WeaponExchangeManager.Instance.GetPayIDByStar((int)PlayerDataManager.GetInstance().m_weaponData[0].gunData.WeaponStar);

            case EN_KindType.e_GSExchange:
                return WeaponExchangeManager.Instance.GetPayIDByStar((int)PlayerDataManager.GetInstance().m_weaponData[1].gunData.WeaponStar);
                
            case EN_KindType.e_FQExchange:
                return WeaponExchangeManager.Instance.GetPayIDByStar((int)PlayerDataManager.GetInstance().m_weaponData[2].gunData.WeaponStar);
                 
            default:
                return kindId;
        }
    }

    /// <summary>
    /// Returns true and shows a dialog when the purchase would push diamonds or gold past 9999999.
    /// For example, 9999500 diamonds plus a 600-diamond entry gives 10000100 and blocks the buy.
    /// The check stops after the first entry that hits the cap, so at most one dialog appears. Shop
    /// gifts are counted because the good is read through GetKindsById.
    /// </summary>
    public bool IsOutUpLine(EN_KindType kindId)
    {
        bool flag = false;
        KindsInfo kindinfo = GetKindsById(kindId);
        foreach (GameDefine.ObjectInfo info in kindinfo.objList)
        {
            if (flag)
                break;
            switch (info.objectType)
            {
                case GameDefine.EN_ObjectType.ObjectDiamond:
                    if ((PlayerDataManager.GetInstance().Diamonds + info.objectNum) > 9999999)
                    {
                        flag = true;
                        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "钻石已达上限，无法继续购买");

                    }

                    break;
                case GameDefine.EN_ObjectType.ObjectGold:
                    if ((PlayerDataManager.GetInstance().GoldMoney + info.objectNum) > 9999999)
                    {
                        flag = true;
                        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "金币已达上限，无法继续购买");
                    }

                    break;
            }
        }
        return flag;
    }

    /// <summary>
    /// Entry point for buying a good according to its unit. A real-money good goes to the SDK with
    /// the report source set. A diamond good is checked silently and, when the player is short,
    /// opens the diamond gift popup with the price. A gold good uses the checking overload, which
    /// opens the gold gift popup itself.
    /// </summary>
    public void GoodBuy(EN_KindType kindId, DataReportManager.EN_ITEMSOURCE from, string posID = "0")
    {
        KindsInfo kindInfo = BuyManager.GetInstance().GetKindsById(kindId);

        switch (kindInfo.goodUnit)
        {
            case GameDefine.EN_UnitType.UnitRMB:
                DataReportManager.instance.POP_PLACE = from;
                ShopBuy(kindInfo.kindId, posID, EN_PAYMENT.SDK);
                break;
            case GameDefine.EN_UnitType.UnitDiamond:
                if (MoneyCheck(kindInfo.goodUnit, kindInfo.goodPrice, false))
                {
                    ShopBuy(kindInfo.kindId, GameDefine.EN_UnitType.UnitDiamond, kindInfo.goodPrice, from);
                }
                else
                {
                    DataReportManager.instance.POP_PLACE = from;
                    SpecialProccess(kindInfo);
                }
                break;
            case GameDefine.EN_UnitType.UnitGold:
                if (MoneyCheck(kindInfo.goodUnit, kindInfo.goodPrice))
                {
                    ShopBuy(kindInfo.kindId, GameDefine.EN_UnitType.UnitGold, kindInfo.goodPrice, from);
                }
                break;
        }
    }

    private void SpecialProccess(KindsInfo info)
    {
        EN_KindType id = info.kindId;
        PopUiManager.GetInstance().ShowDiamondGift(info.goodPrice);
    }

    /// <summary>
    /// Returns true only when the balance covers the price in diamonds or gold. On a shortage it
    /// sets the deficiency flag and the report source and opens the matching gift popup. Real-money
    /// units always return false, so this cannot gate SDK purchases.
    /// </summary>
    public bool MoneyCheck(GameDefine.EN_UnitType unit, float needPrice)
    {
        switch (unit)
        {
            case GameDefine.EN_UnitType.UnitRMB:
                break;
            case GameDefine.EN_UnitType.UnitDiamond:
                float _price = needPrice;
                if (PlayerDataManager.GetInstance().Diamonds >= _price)
                    return true;
                else
                {
                    PresentModel.m_isDeficiency = true;
                    DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_MAINDIAMOND;
                    PopUiManager.GetInstance().ShowDiamondGift(_price);
                }
                break;
            case GameDefine.EN_UnitType.UnitGold:
                if (PlayerDataManager.GetInstance().GoldMoney >= needPrice)
                    return true;
                else
                {
                    PresentModel.m_isDeficiency = true;
                    DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_SHOP;
                    PopUiManager.GetInstance().ShowGoldGift();
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// With isShowPush false, this does the same comparison without touching any flag, report
    /// source or popup. With true, it defers to the two-argument overload.
    /// </summary>
    public bool MoneyCheck(GameDefine.EN_UnitType unit, float needPrice, bool isShowPush)
    {
        if (isShowPush)
            return MoneyCheck(unit, needPrice);

        switch (unit)
        {
            case GameDefine.EN_UnitType.UnitRMB:
                break;
            case GameDefine.EN_UnitType.UnitDiamond:
                float _price = needPrice;
                if (PlayerDataManager.GetInstance().Diamonds >= _price)
                    return true;    
                break;
            case GameDefine.EN_UnitType.UnitGold:
                if (PlayerDataManager.GetInstance().GoldMoney >= needPrice)
                    return true;
                break;
        }
        return false;
    }
    /// <summary>
    /// Callback that BuyReturn runs once and then clears; each ReturnSuccessBuy replaces it.
    /// </summary>
    private Action m_successBack;
    /// <summary>
    /// Queues a good to be paid in diamonds when the next AddObject(EN_KindType) finishes. The
    /// callback and source are replaced on every call. With two queued goods, only the last call's
    /// callback and source apply to both.
    /// </summary>
    public void ReturnSuccessBuy(ref KindsInfo info, DataReportManager.EN_ITEMSOURCE from,Action action)
    {
        m_successBack = action;
        m_from = (int)from;
        m_goodList.Add(info);
    }

    /// <summary>
    /// Settles the queue. Each diamond-priced good deducts its price truncated to an int, and only
    /// when DiamondsChange reports success are its objects granted and its buy count recorded.
    /// Goods in other units are dropped without effect. The callback runs whether or not any
    /// deduction succeeded, and then the queue is cleared.
    /// </summary>
    private void BuyReturn()
    {
        for (int i = 0; i < m_goodList.Count; i++)
        {
            if (m_goodList[i].goodUnit == GameDefine.EN_UnitType.UnitDiamond)
            {
                // Example: a price of 120.7 becomes a deduction of 120 diamonds.
                ObscuredInt diamond = (ObscuredInt)(int)(float)m_goodList[i].goodPrice;
                if (PlayerDataManager.GetInstance().DiamondsChange(-(int)diamond))
                {
                    AddItem(m_goodList[i], (DataReportManager.EN_ITEMSOURCE)m_from);
                    SGood buyCount = SaveManager.Instance.LoadSGoodById((int)m_goodList[i].kindId);
                    SaveManager.Instance.RecodeBuyCount(buyCount, 1);
                }
            }

        }
        if (m_successBack != null)
        {
            m_successBack.Invoke();
        }
        ClearReturnBuy();
    }

    public void ClearReturnBuy()
    {
        m_successBack = null;
        m_from = -1;
        m_goodList.Clear();
    }

    #region hstore

    /// <summary>
    /// Sale entries for the store. The list is null until HStoreInit runs; until then GetHStoreData
    /// returns null and prices stay at table values.
    /// </summary>
    private List<HStoreData> hStoreList;

    /// <summary>
    /// Must run before AddHStoreData, which assumes the list exists. Calling it again empties the
    /// list.
    /// </summary>
    public void HStoreInit()
    {
        if (hStoreList == null) hStoreList = new List<HStoreData>();
        hStoreList.Clear();
    }

    public void AddHStoreData(HStoreData data)
    {
        hStoreList.Add(data);
    }

    /// <summary>
    /// Scans the whole list and returns the last entry for the kind, so a later AddHStoreData for
    /// the same kind overrides an earlier one.
    /// </summary>
    public HStoreData GetHStoreData(EN_KindType kindID)
    {
        if (hStoreList == null)
            return null;

        int count = hStoreList.Count;
        HStoreData retData = null;
        for (int i = 0; i < count; ++i)
        {

            if (kindID == hStoreList[i].KindID)
            {
                retData = hStoreList[i];
            }
        }

        return retData;
    }
    #endregion
}
