/*
 * Handles a press on the back control in the main UI. Unless GuideManager.is_pb is set, it plays a
 * click and opens the settings popup when the main menu is current. Otherwise it sends
 * MAINMENUBACK to whichever known menu matches MainFunc.m_currentMenu. Each menu is tested by a
 * separate if, with a null check before the comparison. A HIDEPLAYERINFO event carrying true is
 * sent at the end of every press that passes the guide check.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuBack : MonoBehaviour,IPointerDownHandler
{
	
    void Start ()
    {

	}

    /// <summary>
    /// The tests are not exclusive: if two MainFunc fields referred to the same object as the
    /// current menu, each would receive its event.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        // While this guide flag is set the press is ignored entirely, including the final
        // player-info event.
        if (GuideManager.is_pb)
        {
            return;
        }
        AudioMusicManager.PlayEffectByID("UI_button");
        if (MainFunc.m_currentMenu == MainFunc.m_mainMenu)
        {
            // From the main menu, back opens settings instead of leaving a menu.
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_SettingPanelBoard, true);
        }
        if (MainFunc.m_shopMenu != null && MainFunc.m_currentMenu == MainFunc.m_shopMenu)
        { 
            // The shop and equip menus also broadcast UPDATE_BACK_HAND with false before their
            // back event.
            vp_GlobalEvent<bool>.Send(EventName.UPDATE_BACK_HAND, false);
            vp_TargetEvent.Send(MainFunc.m_shopMenu.transform, EventName.MAINMENUBACK);
        }

        if (MainFunc.m_missionMenu != null && MainFunc.m_currentMenu == MainFunc.m_missionMenu)
        {
            vp_TargetEvent.Send(MainFunc.m_missionMenu.transform, EventName.MAINMENUBACK);
        }

        if (MainFunc.m_rankCanvas != null && MainFunc.m_currentMenu == MainFunc.m_rankCanvas)
        {
            vp_TargetEvent.Send(MainFunc.m_rankCanvas.transform, EventName.MAINMENUBACK);
        }

        if (MainFunc.m_roleCanvas != null && MainFunc.m_currentMenu == MainFunc.m_roleCanvas)
        {
            vp_TargetEvent.Send(MainFunc.m_roleCanvas.transform, EventName.MAINMENUBACK);
        }

        if (MainFunc.m_levelMenu != null && MainFunc.m_currentMenu == MainFunc.m_levelMenu)
        {
            vp_TargetEvent.Send(MainFunc.m_levelMenu.transform, EventName.MAINMENUBACK);
        }

        if (MainFunc.m_adventureMenu != null && MainFunc.m_currentMenu == MainFunc.m_adventureMenu)
        {
            vp_TargetEvent.Send(MainFunc.m_adventureMenu.transform, EventName.MAINMENUBACK);
        }

        if (MainFunc.m_equipMenu != null && MainFunc.m_currentMenu == MainFunc.m_equipMenu)
        {
            vp_GlobalEvent<bool>.Send(EventName.UPDATE_BACK_HAND, false);
            // The equip menu's handler is reached through its Panel child rather than the menu
            // root.
            vp_TargetEvent.Send(MainFunc.m_equipMenu.transform.Find("Panel"), EventName.MAINMENUBACK);
        }

        if (MainFunc.m_weponMenu != null && MainFunc.m_currentMenu == MainFunc.m_weponMenu)
        {
            vp_TargetEvent.Send(MainFunc.m_weponMenu.transform, EventName.MAINMENUBACK);
        }

        if (MainFunc.m_itemMenu != null && MainFunc.m_currentMenu == MainFunc.m_itemMenu)
        {
            vp_TargetEvent.Send(MainFunc.m_itemMenu.transform, EventName.MAINMENUBACK);
        }

        if (MainFunc.GoldenCanvas != null && MainFunc.m_currentMenu == MainFunc.GoldenCanvas)
        {
            vp_TargetEvent.Send(MainFunc.GoldenCanvas.transform, EventName.MAINMENUBACK);
        }

        if (MainFunc.m_PVPCanvas != null && MainFunc.m_currentMenu == MainFunc.m_PVPCanvas)
        {
            vp_TargetEvent.Send(MainFunc.m_PVPCanvas.transform, EventName.MAINMENUBACK);
        }

        if (MainFunc.m_baseMenu != null && MainFunc.m_currentMenu == MainFunc.m_baseMenu)
        {
            vp_TargetEvent.Send(MainFunc.m_baseMenu.transform, EventName.MAINMENUBACK);
        }
        if (MainFunc.HonorShop != null && MainFunc.m_currentMenu == MainFunc.HonorShop)
        {
            vp_TargetEvent.Send(MainFunc.HonorShop.transform, EventName.MAINMENUBACK);
        }
        if (MainFunc.TurnCanvas != null && MainFunc.m_currentMenu == MainFunc.TurnCanvas)
        {
            vp_TargetEvent.Send(MainFunc.TurnCanvas.transform, EventName.MAINMENUBACK);
        }
        if (MainFunc.m_droneCanvas != null && MainFunc.m_currentMenu == MainFunc.m_droneCanvas)
        {
            vp_TargetEvent.Send(MainFunc.m_droneCanvas.transform, EventName.MAINMENUBACK);
        }
        if (MainFunc.m_turnActCanvas != null && MainFunc.m_currentMenu == MainFunc.m_turnActCanvas)
        {
            vp_TargetEvent.Send(MainFunc.m_turnActCanvas.transform, EventName.MAINMENUBACK);
        }
        // Sent after every press that passes the guide check, whichever menu, if any, matched.
        vp_GlobalEvent<bool>.Send(EventName.HIDEPLAYERINFO, true);
    }
}
