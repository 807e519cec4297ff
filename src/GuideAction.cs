/*
 * Starts a guide step by reading its ShowType and creating the matching ActionBase subclass, then
 * passes it to GuideSystem.HideGuide. CloseGuide later ends that action.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GuideAction  {

    public string ShowType = string.Empty;
    public ActionBase actionUI;
    public int m_step;

    public void start(int step) {
        m_step = step;
        ShowGuide(); 
    }

    public void ShowGuide () {
        ShowType = guide_manager.Instance().getIDByString(m_step, "ShowType");
        switch (ShowType)
        {
            case "NPCTalkUI":
                // The subclasses hide Begin and End with new, so calls must go through the
                // concrete type; through an ActionBase reference only the base versions would run.
                actionUI = new ActionNPCTalkUI();
                ((ActionNPCTalkUI)actionUI).Begin(m_step);
                break;
            case "ButtonGuide":
                actionUI = new ActionButtonTalkUI();
                ((ActionButtonTalkUI)actionUI).Begin(m_step);
                break;
            case "TipsGuide":
                actionUI = new ActionTipsGuide();
                ((ActionTipsGuide)actionUI).Begin(m_step);
                break;
            case "CloseUp":
                actionUI = new ActionCloseUpGuide();
                ((ActionCloseUpGuide)actionUI).Begin(m_step);
                break;
        }
        // An unlisted ShowType creates nothing and leaves actionUI as it was.
        GuideSystem.Instance().HideGuide(ShowType, actionUI);
    }

    public void CloseGuide () {
        // Only the close-up action has its own End, so it is cast; the others share
        // ActionBase.End.
        if (ShowType == "CloseUp") {
            ((ActionCloseUpGuide)actionUI).End();
        } else {
            actionUI.End();
        }

    }
}
