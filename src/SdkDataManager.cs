/*
 * Defines the string codes for the places a tracked action comes from, and picks which level
 * number to report with a code. Victory, failure and guide codes report the level being played;
 * all other codes report the highest saved level.
 */
using BehaviorDesigner.Runtime.Tasks;
using Debugger = Base.Debug.Debugger;
using CodeStage.AntiCheat.ObscuredTypes;
using BehaviorDesigner.Runtime.Tasks.Enemy;

/// <summary>
/// 数据管理
/// </summary>
public class SdkDataManager
{
    //点击位置
    public const string pos_default = "0";//默认

    public const string pos_shengLi = "1";//胜利
    public const string pos_shiBai = "2";//失败
    public const string pos_jinRuZhu = "3";//进入主
    public const string pos_shangDianTui = "4";//商店推
    public const string pos_wuJinTui = "5";//无尽推
    public const string pos_fanHuiZhuTui = "6";//返回主推
    public const string pos_shanJin1Tui = "7";//闪金推1
    public const string pos_shanJin2Tui = "8";//闪金推2
    public const string pos_huoDong = "9";//活动
    public const string pos_zhuJieMain = "10";//主界面
    public const string pos_shop = "11";//商店
    public const string pos_guide = "12";//指导
    /// <summary>
    /// From this code on, the values are static fields rather than constants, so they can be
    /// reassigned at run time.
    /// </summary>
    public static string pos_buZu = "13";//补足通知
    public static string pos_shanJin3Tui = "14";//闪金推3
    ////////////////wxsdk///////////////
    public static string pos_zhuangBei = "15";//购买时
    public static string pos_wuQi = "16";//武器界面
    public static string pos_zhanDou = "17";//战斗后返回
    public static string pos_pvpShop = "18";//pvp商店
    public static string pos_pvp = "19";//pvp界面
    public static string pos_pvpLack = "20";//pvp缺少装备
    public static string pos_pvpSuccess = "21";//pvp胜利
    public static string pos_pvpFailure = "22";//pvp失败
    public static string pos_Role = "23";//角色界面
    public static string pos_level = "24";//等级未解锁
    public static string pos_CombatGear = "25";//战斗装备界面
    public static string pos_RolePush = "26";//角色界面弹窗
    public static string pos_settlement = "27";//结算

    /// <summary>
    /// 通过需求发送不同等级
    /// </summary>
    /// <returns>The level.</returns>
    /// <param name="pos">Position.</param>
    public static string GetLevel(string pos)
    {
        // String == compares contents, so a code built at run time, such as "1" converted from a
        // number, still matches.
        if (pos == pos_shengLi || pos == pos_shiBai || pos == pos_guide)
            return GetNowLevel();
        else
            return GetMaxLevel();
    }

    //获取最大等级
    public static string GetMaxLevel()
    {
        // Converts the number kept by SaveManager to text; GetNowLevel does the same with the
        // current level held in GlobalLevelData.
        string levelText = SaveManager.Instance.GetMaxLevel().ToString();
        return levelText;
    }

    //获取当前等级
    public static string GetNowLevel()
    {
        string levelText = GlobalLevelData.Instance.levelNum.ToString();
        return levelText;
    }
}
