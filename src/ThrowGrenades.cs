/*
 * Tracks whether the role holds this button's throwable and how many are left. Clicks only send
 * aim or give-up requests. m_isCatchGrenades changes only when the matching take, throw or give-up
 * event comes back. Counts come from the bag, or in PVP from the first role of the player's team.
 * They refresh on PLAYERDATACHANGE and after each throw. m_itemID is settled in Awake before
 * registering, so Awake and OnDestroy handle the same event set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// An item button of the battle HUD that takes up a throwing weapon: "item_1" the RPG (item 402),
/// "item_2" the grenade (item 401). A click with items left takes the weapon up (RPG_AIM /
/// GRENADE_AIM), a second click puts it down; the throw the role reports (UITHROWRPG /
/// UITHROWGRENADE) uses one item. With none left the buy board opens.
/// </summary>
public class ThrowGrenades : MonoBehaviour, IPointerClickHandler
{
    public const int c_grenadeItemID = 401;
    public const int c_rpgItemID = 402;

    public int m_itemID;
    public CrossHairSight m_crossHairSight;

    private bool m_isCatchGrenades = false;
    private bool m_isShowButton = true;
    private int m_curNum;
    private Text m_textNum;

    void Awake()
    {
        if (m_itemID == 0)
        {
            // An unset id is chosen by object name. An object named "item_2" with id 0 gets 401.
            m_itemID = gameObject.name == "item_1" ? c_rpgItemID : c_grenadeItemID;
        }
        // The count text is optional. Without it, counts are still kept but not shown.
        Transform num = transform.Find("NumText");
        if (num != null)
        {
            m_textNum = num.GetComponent<Text>();
        }
        if (IsRPG())
        {
            vp_GlobalEvent.Register(EventName.UITAKERPG, TakeUp);
            vp_GlobalEvent.Register(EventName.UITHROWRPG, ThrowOut);
            vp_GlobalEvent.Register(EventName.RPG_GIVEUP, GiveUp);
        }
        else
        {
            vp_GlobalEvent.Register(EventName.UITAKEGRENADE, TakeUp);
            vp_GlobalEvent.Register(EventName.UITHROWGRENADE, ThrowOut);
            vp_GlobalEvent.Register(EventName.GRENADE_GIVEUP, GiveUp);
        }
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, UpdateUI);
    }

    void OnDestroy()
    {
        if (IsRPG())
        {
            vp_GlobalEvent.Unregister(EventName.UITAKERPG, TakeUp);
            vp_GlobalEvent.Unregister(EventName.UITHROWRPG, ThrowOut);
            vp_GlobalEvent.Unregister(EventName.RPG_GIVEUP, GiveUp);
        }
        else
        {
            vp_GlobalEvent.Unregister(EventName.UITAKEGRENADE, TakeUp);
            vp_GlobalEvent.Unregister(EventName.UITHROWGRENADE, ThrowOut);
            vp_GlobalEvent.Unregister(EventName.GRENADE_GIVEUP, GiveUp);
        }
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, UpdateUI);
    }

    void Start()
    {
        if (m_crossHairSight == null)
        {
            // The crosshair is requested through a returning event and stays null if no transform
            // is returned.
            Transform point = vp_GlobalEventReturn<Transform>.Send(EventName.GETUISLIP);
            if (point)
            {
                m_crossHairSight = point.GetComponent<CrossHairSight>();
            }
        }
        UpdateUI();
    }

    private bool IsRPG()
    {
        return m_itemID == c_rpgItemID;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A hidden button ignores clicks completely, including the report.
        if (!m_isShowButton)
        {
            return;
        }
        DataReportManager.instance.RecordFightButton(IsRPG() ? "火箭筒" : "手雷");
        // A click while holding sends give-up instead of aiming again. The flag clears only when
        // GiveUp receives that event.
        if (m_isCatchGrenades)
        {
            vp_GlobalEvent.Send(IsRPG() ? EventName.RPG_GIVEUP : EventName.GRENADE_GIVEUP);
            return;
        }
        // The count is read at click time. With none left, the buy board opens instead of aiming.
        m_curNum = GetNum();
        if (m_curNum > 0)
        {
            vp_GlobalEvent.Send(IsRPG() ? EventName.RPG_AIM : EventName.GRENADE_AIM);
        }
        else
        {
            // The source and deficiency flag are set before the buy board opens.
            DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_FIGHT;
            PresentModel.m_isDeficiency = true;
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BuyCommomBoard, true);
        }
    }

    private void TakeUp()
    {
        m_isCatchGrenades = true;
    }

    private void GiveUp()
    {
        m_isCatchGrenades = false;
    }

    /// <summary>
    /// The thrown item is taken from the bag (in PVP the role's own count is used, which the role
    /// lowers itself).
    /// </summary>
    private void ThrowOut()
    {
        m_isCatchGrenades = false;
        // In PVP nothing is taken from the bag. UpdateUI re-reads the role's count.
        if (IsPvp())
        {
            UpdateUI();
            return;
        }
        GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
        info.objectType = GameDefine.EN_ObjectType.ObjectItem;
        // An objectNum of -1 takes one of this item from the bag.
        info.objectNum = -1;
        info.objectId = m_itemID;
        AddObjectManager.Instance.AddObjectByObjectInfo(info, 16);
        UpdateUI();
    }

    private static bool IsPvp()
    {
        return GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP;
    }

    private int GetNum()
    {
        if (IsPvp())
        {
            // Only the first role of the player's team counts, and an empty team reads as 0.
            List<PvpRoleData> team = PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam];
            if (team.Count == 0)
            {
                return 0;
            }
            return IsRPG() ? team[0].m_rpgCount : team[0].m_grenadeCount;
        }
        return ItemManager.instance.getItemNumById(m_itemID);
    }

    private void UpdateUI()
    {
        m_curNum = GetNum();
        if (m_textNum != null)
        {
            m_textNum.text = m_curNum.ToString();
        }
    }

    public bool GetIsCatchGrenades()
    {
        return m_isCatchGrenades;
    }

    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.interactable = buttonStatus;
        }
        // A hidden button is made transparent and, if it has a Button, non-interactable.
        GetComponent<Image>().color = buttonStatus ? new Color(1, 1, 1, 1f) : new Color(1, 1, 1, 0);
    }
}
