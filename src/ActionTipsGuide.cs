/*
 * Shows a hint step. After the base pause and highlight, it turns on the hand and places it beside
 * the highlighted button when there is one. It picks the hand images by tipsType and sets up the
 * text board at dialog_X and dialog_Y. For tipsType 2 and 3, a timer sends a ClickButton event
 * with a right or left direction three seconds later, without waiting for a tap.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ActionTipsGuide : ActionBase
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
        base.EnableGuide();
        Transform targetBoardString = m_inBattle ? m_guideSystemChild.Find("battleBoard") : m_guideSystemChild.Find("normalBoard");
        GameObject screenClick = targetBoardString.Find("screenClick").gameObject;
        Transform hand = m_guideSystemChild.Find("hand");
        hand.gameObject.SetActive(true);
        // A Transform tests false when there is no button, as when BtnName is "-1"; the hand then
        // keeps its prefab position.
        if (m_Highlightbutton)
        {
            hand.localPosition = new Vector3(m_Highlightbutton.localPosition.x + finger_X, m_Highlightbutton.localPosition.y + finger_Y, m_Highlightbutton.localPosition.z);
            hand.SetSiblingIndex(m_Highlightbutton.GetSiblingIndex() + 1);
        }
        // tipsType 1 shows only the slide image, 2 shows the tap image and effect, and 3 shows the
        // alternate tap image. Other values leave the hand's children as the prefab has them.
        if (m_tipsType == 1)
        {
            hand.Find("handImage").gameObject.SetActive(false);
            hand.Find("uief_dianji_2D").gameObject.SetActive(false);
            hand.Find("slideImage").gameObject.SetActive(true);
        }
        else if (m_tipsType == 2)
        {
            hand.Find("handImage").gameObject.SetActive(true);
            hand.Find("uief_dianji_2D").gameObject.SetActive(true);
            hand.Find("slideImage").gameObject.SetActive(false);
            TimerUtil.In(3.0f, () =>
            {
                vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "rightDirection");
            });
        }
        else if (m_tipsType == 3)
        {
            hand.Find("handImage").gameObject.SetActive(false);
            hand.Find("handImage1").gameObject.SetActive(true);
            hand.Find("uief_dianji_2D").gameObject.SetActive(true);
            hand.Find("slideImage").gameObject.SetActive(false);
            TimerUtil.In(3.0f, () =>
            {
                vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "leftDirection");
            });
        }
        targetBoardString.gameObject.SetActive(true);
        // screenClick is shown for any dialog value except 6.
        screenClick.SetActive(dialog != 6);
        targetBoardString.localPosition = new Vector3(dialog_X, dialog_Y, 0.0f);
        targetBoardString.Find("boardText").GetComponent<Text>().text = guide_word;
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
