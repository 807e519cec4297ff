/*
 * Shows a guide step that points at a button. The base class pauses the game and moves the button
 * into the guide canvas. This class then turns on the grey shade, a text board unless noShowBG is
 * set, and a hand placed next to the button. Begin must run init before EnableGuide, because init
 * loads every setting used here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ActionButtonTalkUI : ActionBase
{

    /// <summary>
    /// Hides ActionBase.Begin with new, so this version runs only when called through a reference
    /// of this type.
    /// </summary>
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
        m_guideSystemChild.Find("greyShade").gameObject.SetActive(true);

        if (!m_noShowBG)
        {
            showTipsBoard();
        }
        showHand();
    }

    public void showTipsBoard()
    {
        Transform targetBoardString = m_inBattle ? m_guideSystemChild.Find("battleBoard") : m_guideSystemChild.Find("normalBoard");
        GameObject buttonClick = targetBoardString.Find("buttonClick").gameObject;
        GameObject screenClick = targetBoardString.Find("screenClick").gameObject;
        targetBoardString.gameObject.SetActive(true);
        // When dialog is 6, the board shows its screenClick part instead of buttonClick.
        buttonClick.SetActive(dialog != 6);
        screenClick.SetActive(dialog == 6);
        targetBoardString.localPosition = new Vector3(dialog_X, dialog_Y, 0.0f);
        targetBoardString.Find("boardText").GetComponent<Text>().text = guide_word;


        if (m_tipsType == 2)
        {
            m_guideSystemChild.Find("touchShade").gameObject.SetActive(true);
            // Taps on the touch shade go to OnClick, which forwards them only while
            // GuideCheck.m_isTouch is true.
            m_guideSystemChild.Find("touchShade").GetComponent<Button>().onClick.AddListener(OnClick);
        }
    }
    public void OnClick()
    {
        if (GuideCheck.m_isTouch)
        {
            vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickGuide", string.Empty);
        }
    }

    void showHand()
    {
        Transform hand = m_guideSystemChild.Find("hand");
        hand.gameObject.SetActive(true);
        // The hand sits at the button's local position plus the finger offsets. A button at (100,
        // -50) with offsets (20, 30) puts the hand at (120, -20). This needs m_Highlightbutton, so
        // BtnName must not be "-1".
        hand.localPosition = new Vector3(m_Highlightbutton.localPosition.x + finger_X, m_Highlightbutton.localPosition.y + finger_Y, m_Highlightbutton.localPosition.z);
        // Placing the hand at the index right after the button draws it on top of the button.
        hand.SetSiblingIndex(m_Highlightbutton.GetSiblingIndex() + 1);
        if (m_tipsType == 2)
        {
            hand.gameObject.SetActive(false);
        }
        else if (m_tipsType == 4)
        {
            hand.Find("handImage").gameObject.SetActive(false);
            hand.Find("handImage1").gameObject.SetActive(true);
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
