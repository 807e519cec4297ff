/*
 * Builds the game's analytics events. Each public method passes an event name and its values to
 * Report, which joins the values with '|' and hands the line to DREvent.onEvent. The shared
 * singleton also holds POP_PLACE, the screen that last offered a purchase, which the payView,
 * payClose and payBuy events carry. It also holds GameBeginTime, from which the level event
 * derives the battle length. Events sent before DataReportInit are still sent, tagged with a
 * suffix.
 */
using System.Text;
using UnityEngine;

/// <summary>
/// Analytics reports of the game (buttons, levels, purchases, currencies, guide steps). Each report
/// goes to the DataEye SDK as one event (DREvent.onEvent); POP_PLACE
/// remembers from which screen the current purchase was offered, and GameBeginTime when the
/// current battle began.
/// </summary>
public class DataReportManager
{
    /// <summary>Where an offer, purchase or reward came from.</summary>
    public enum EN_ITEMSOURCE
    {
        ITEM_WHERE = 0,
        ITEM_SHOP,
        ITEM_SUPPLY,
        ITEM_MAINDIAMOND,
        ITEM_MAINGOLD,
        ITEM_MAINGIFT,
        ITEM_MAININTERFACE,
        ITEM_LEVEL,
        ITEM_FIGHT,
        ITEM_BUFF,
        ITEM_NOSTRENGTH,
        ITEM_DIALOGOPEN,
        ITEM_CARDBOARD,
        ITEM_BASE,
        ITEM_BASEINTERFACE,
        ITEM_EQUIPMENU,
        ITEM_EQUIPUPGRADE,
        ITEM_WEAPON,
        ITEM_WEAPONUPGRADE,
        ITEM_WEAPONUPSTAR,
        ITEM_WEAPON_GRADE_UP,
        ITEM_DIAMONDLOTTERYONCE,
        ITEM_DIAMONDLOTTERYTEN,
        ITEM_GOLDLOTTERYTEN,
        ITEM_DIAMONDLUCKY,
        ITEM_GOLDLUCKY,
        ITEM_HONORSHOP,
        ITEM_PVPINTERFACE,
        ITEM_PVPFIGHT,
        ITEM_PVP_ACTIViTY,
        ITEM_PVPAYSN_SUCCESS_PUSH,
        ITEM_PVPAYSN_FAILE_PUSH,
        ITEM_enterPush,
        ITEM_shopPush,
        ITEM_endnessPush,
        ITEM_successPush,
        ITEM_failPush,
        ITEM_returnPush,
        ITEM_golden_1Push,
        ITEM_golden_2Push,
        ITEM_golden_3Push,
    }

    /// <summary>Pop-up offers that lead to a payment, reported by number.</summary>
    public enum EN_PAY_WAY
    {
        POPUP_RESURGENCE = 55,
        POP_UP_EQUIP_MAXLEVEL = 57,
    }

    private static DataReportManager m_instance;

    public static DataReportManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new DataReportManager();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Callers set this before opening an offer (the HP button sets ITEM_FIGHT). It keeps its value
    /// until the next caller sets it, so later pay events report the last origin set.
    /// </summary>
    public EN_ITEMSOURCE POP_PLACE = EN_ITEMSOURCE.ITEM_WHERE;

    /// <summary>Time.time at which the current battle began.</summary>
    public float GameBeginTime = 0f;

    /// <summary>Chapter of the star-award box last opened.</summary>
    public int STARS_TEMP = 0;

    /// <summary>
    /// Only affects the suffix; reporting never waits for init.
    /// </summary>
    private bool m_inited = false;

    public void DataReportInit()
    {
        m_inited = true;
        // The manager is marked ready first, so the init event itself carries no before-init
        // suffix.
        Report("init", FunctionSwitch.DATAEYEID, FunctionSwitch.CHANNEL, FunctionSwitch.VERSION);
    }

    public void RecordButton(string buttonName)
    {
        Report("button", buttonName);
    }

    public void RecordFightButton(string buttonName)
    {
        Report("fightButton", buttonName);
    }

    public void guideRecord(int step)
    {
        Report("guide", step);
    }

    public void DotPointRecord(int point)
    {
        Report("dotPoint", point);
    }

    public void levelRecord(string levelName, int state)
    {
        // Battle length is sent in whole seconds, truncated. With GameBeginTime 20.0 and Time.time
        // 95.7, the line for ("L1", 1) is "L1|1|75".
        Report("level", levelName, state, (int)(Time.time - GameBeginTime));
    }

    public void LevelDetail(string levelName, int wave)
    {
        Report("levelDetail", levelName, wave);
    }

    public void LevelAction(int level, int action)
    {
        Report("levelAction", level, action);
    }

    /// <summary>The weapons carried into the level just ended.</summary>
    public void Levelcrop()
    {
        Report("levelCrop", GlobalLevelData.Instance.GetCurrentSelectLevelName());
    }

    public void Gunchange()
    {
        Report("gunChange", GlobalLevelData.Instance.GetCurrentSelectLevelName(), GameStatistics.GetForGunNum());
    }

    public void DataEyeForView(BuyManager.EN_KindType kindId, int source = 0)
    {
        // Kind, source and origin are cast to int, so these lines carry numbers, e.g. "3|0|8" for
        // kind 3, source 0 and origin ITEM_FIGHT.
        Report("payView", (int)kindId, source, (int)POP_PLACE);
    }

    public void DataEyeForClose(BuyManager.EN_KindType kindId, int source)
    {
        Report("payClose", (int)kindId, source, (int)POP_PLACE);
    }

    public void DataEyeForBuy(BuyManager.EN_KindType kindId, int source = 0)
    {
        Report("payBuy", (int)kindId, source, (int)POP_PLACE);
    }

    public void PaySdk(string buyId, string price, string result, string returnCode, string payMethod)
    {
        Report("paySdk", buyId, price, result, returnCode, payMethod);
    }

    public void BuyGun(string gunName, int count)
    {
        Report("buyGun", gunName, count);
    }

    public void useDiamond(BuyManager.EN_KindType kindId, int cost, int left)
    {
        Report("useDiamond", (int)kindId, cost, left);
    }

    public void useGold(int reason, int cost, int left)
    {
        Report("useGold", reason, cost, left);
    }

    public void getGoldNew(int source, int amount, int total)
    {
        Report("getGold", source, amount, total);
    }

    public void getEnergy(int source, int amount)
    {
        Report("getEnergy", source, amount);
    }

    public void GetItemForGame(int itemType, int itemId, int count, int source)
    {
        Report("getItem", itemType, itemId, count, source);
    }

    public void CEChange(string weaponName, int star, EN_ITEMSOURCE source, int lastCE, int curCE)
    {
        // Here source is passed as the enum itself, so the line carries its name (e.g.
        // ITEM_WEAPONUPGRADE) rather than its number. MissionComplete does the same with the
        // mission type.
        Report("ceChange", weaponName, star, source, lastCE, curCE);
    }

    public void IntensifyCardPoint(string weaponName, int star, int level)
    {
        Report("intensify", weaponName, star, level);
    }

    public void GunStarUp(string weaponName, int star, int gunLevel, int skillLevel)
    {
        Report("gunStarUp", weaponName, star, gunLevel, skillLevel);
    }

    public void MissionComplete(MissionDataManager.EN_MissionType type, string missionName)
    {
        Report("mission", type, missionName);
    }

    public void SevenDay(int day, int openMode)
    {
        Report("sevenDay", day, openMode);
    }

    /// <summary>
    /// Values are appended with StringBuilder.Append(object), which writes their ToString text. A
    /// null value adds nothing but keeps its separator, and a call with no values sends an empty
    /// line, or only the suffix.
    /// </summary>
    private void Report(string name, params object[] values)
    {
        StringBuilder line = new StringBuilder();
        for (int i = 0; i < values.Length; i++)
        {
            // The separator goes before every value except the first, so three values give
            // "a|b|c".
            line.Append(i == 0 ? "" : "|");
            line.Append(values[i]);
        }
        if (!m_inited)
        {
            line.Append(" (before init)");
        }
        DREvent.onEvent(name, line.ToString());
    }
}
