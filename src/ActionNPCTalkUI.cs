/*
 * Shows a dialogue board that waits for a tap anywhere. It picks the plot, battle or normal board
 * and fills in the text. It turns on both shades and routes taps on the touch shade to OnClick.
 * Only then does it run the base pause and highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ActionNPCTalkUI : ActionBase
{


    public void Begin(int step)
    {
        m_step = step;
        init();
        EnableGuide();
        base.Begin(step);
    }

    public new void init()
    {
        base.init();
    }

    public new void EnableGuide()
    {
        Transform targetBoardString = m_inBattle ? m_guideSystemChild.Find("battleBoard") : m_guideSystemChild.Find("normalBoard");

        if (m_isPlot)
        {
            // isPlot wins over inBattle when choosing the board.
            targetBoardString = m_guideSystemChild.Find("plotBoard");
        }

        GameObject screenClick = targetBoardString.Find("screenClick").gameObject;
        targetBoardString.gameObject.SetActive(true);
        screenClick.SetActive(true);
        targetBoardString.Find("boardText").GetComponent<Text>().text = guide_word;
        // Only the battle board moves to dialog_X and dialog_Y; the other boards keep their prefab
        // position.
        if (m_inBattle)
        { 
           
            targetBoardString.localPosition = new Vector3(dialog_X, dialog_Y, 0f);
        }
        m_guideSystemChild.Find("greyShade").gameObject.SetActive(true);
        m_guideSystemChild.Find("touchShade").gameObject.SetActive(true);
        m_guideSystemChild.Find("touchShade").GetComponent<Button>().onClick.AddListener(OnClick);
        base.EnableGuide();

        // After a "NowGuideFinish" event this sends GuideCheck, which blocks OnClick for a little
        // over half a second.
        if (GuideSystem.m_lastEventName == "NowGuideFinish")
        {
            vp_GlobalEvent.Send("GuideCheck");
        }
    }
    public void OnClick()
    {
        if (GuideCheck.m_isTouch)
        {
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickGuide", string.Empty);
            // Steps with specialType 18 send a second event after ClickGuide.
            if (m_specialType == 18)
            {
                vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "NowGuideFinish_check1", string.Empty);
            }
        }
    }
    public new void DisableGuide()
    {
        base.DisableGuide();
    }
    public new void HideGuide()
    {
        base.HideGuide();
    }

}
