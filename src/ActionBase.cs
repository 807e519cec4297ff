/*
 * Runs one step of a tutorial guide. init creates the guide prefab and reads that step's settings
 * from guide_manager, keyed by m_step, so m_step must be set before init runs. EnableGuide pauses
 * the game when IsPause is 1 and moves the target button into the guide canvas. HideGuide and
 * DisableGuide hide and re-show the overlay. End resumes the game, gives the end-of-step reward,
 * puts the button back and destroys the overlay. Begin only gives the start-of-step reward; the
 * subclasses set the step, call init and enable the guide first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class ActionBase {

    public string BtnName = string.Empty;
    public string guide_word = string.Empty;
    public string m_showType = string.Empty;
    /// <summary>
    /// Pause and resume happen only when this equals 1; init replaces the -1 default with the
    /// step's IsPause value.
    /// </summary>
    public int m_pause = -1;
    public int m_tipsType;
    public int m_step;
    public int dialog;
    public int dialog_X;
    public int dialog_Y;
    public int finger_X;
    public int finger_Y;
    public GameObject m_guideSystem;
    public Transform m_closeUp;
    public Transform m_guideSystemChild;
    public string m_GiveType;
    public string m_GiveNumber;
    string m_musicName;
    public bool m_inBattle;
    public bool m_isPlot;
    public bool m_noShowBG;

    public Transform m_hand;
    public Transform m_Highlightbutton;
    public Vector3 m_value;

    /// <summary>
    /// These fields hold a snapshot of the highlighted button's parent, sibling index, scale and
    /// local position. showHighlightButton takes it and HighlightButtonBack writes it back.
    /// </summary>
    public Transform m_orginParent;
    public int m_orginIndex;
    public Vector3 m_orginLocalScale;
    public Vector3 m_orginLocalPos;
    public string m_actionCloseName;
    public int m_specialType;
    private int _index;

    public void init() {
        // Each init creates a new overlay instance. End destroys it; HideGuide only deactivates
        // it.
        m_guideSystem = UnityEngine.Object.Instantiate(Resources.Load("items/guideSystemNew")) as GameObject;
        m_guideSystemChild = m_guideSystem.transform.Find ("guideCanvas/guideSystem");
        m_closeUp = m_guideSystem.transform.Find ("closeUp");

        m_hand = m_guideSystemChild.transform.Find("hand");

        dialog = guide_manager.Instance ().getIntById (m_step.ToString (), "dialog");
        dialog_X = guide_manager.Instance ().getIntById (m_step.ToString (), "dialog_X");
        dialog_Y = guide_manager.Instance ().getIntById (m_step.ToString (), "dialog_Y");

        finger_X = guide_manager.Instance().getIntById(m_step.ToString(), "finger_X");
        finger_Y = guide_manager.Instance().getIntById(m_step.ToString(), "finger_Y");

        BtnName = guide_manager.Instance().getById(m_step.ToString(), "BtnName");
        guide_word = guide_manager.Instance().getById(m_step.ToString(), "guide_word");
        m_pause = guide_manager.Instance().getIntById(m_step.ToString(), "IsPause");
        m_showType = guide_manager.Instance().getById(m_step.ToString(), "ShowType");
        m_tipsType = guide_manager.Instance().getIntById(m_step.ToString(), "tipsType");
        m_GiveType = guide_manager.Instance().getIDByString(m_step, "GiveType");
        m_GiveNumber = guide_manager.Instance().getIDByString(m_step, "GiveNumber");
        m_actionCloseName = guide_manager.Instance().getIDByString(m_step, "actionCloseName");
        m_musicName = guide_manager.Instance().getIDByString(m_step, "musicName");
        m_specialType = guide_manager.Instance().getIntById(m_step.ToString(), "specialType");
        // These flags are true only when the stored value is exactly 1.
        m_inBattle = guide_manager.Instance().getIntById(m_step.ToString(), "inBattle") == 1;
        m_isPlot = guide_manager.Instance().getIntById(m_step.ToString(), "isPlot") == 1;
        m_noShowBG = guide_manager.Instance().getIntById(m_step.ToString(), "noShowBG") == 1;
        GuideSystem.Instance().playMusic(m_musicName);
    }

    /// <summary>
    /// The step argument is not read. The step comes from m_step, which must already be set and
    /// loaded by init.
    /// </summary>
    public void Begin(int step) {
        SendItemStart();
    }

    public void EnableGuide()
    {
        PauseGame();
        showHighlightButton();
    }
    /// <summary>
    /// Re-shows an overlay hidden by HideGuide. When GuideSystem.m_isMoveHid is set, the button is
    /// snapshotted again from where it is now; otherwise it is moved back in using the snapshot
    /// already held. The flag is cleared afterwards in both cases.
    /// </summary>
    public void DisableGuide()
    {
        PauseGame();

        m_guideSystem.SetActive(true);
        if (GuideSystem.m_isMoveHid)
        {
            showHighlightButton();
        }
        else
        {
            showHighlightButtonToHide();
        }
        GuideSystem.m_isMoveHid = false;
    }
    /// <summary>
    /// Deactivates the overlay instead of destroying it, so DisableGuide can bring the same
    /// instance back.
    /// </summary>
    public void HideGuide()
    {
        ResumeGame();
        HighlightButtonBack();
        m_guideSystem.SetActive(false);
    }
    public void End()
    {
        ResumeGame();
        SendItemEnd();
        // The button must go back to its own parent before Destroy, because destroying the overlay
        // also destroys every object parented under it.
        HighlightButtonBack();
        GameObject.Destroy(m_guideSystem);
    }

    /// <summary>
    /// Only the "wpn" gift type acts at the end of a step, and m_GiveNumber is passed on unparsed.
    /// </summary>
    public void SendItemEnd()
    {
        switch (m_GiveType)
        {
            case "wpn":
                PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_WeaponShowBoard, true);
                vp_GlobalEvent<string>.Send(EventName.WEAPON_SHOW, m_GiveNumber);
                break;
        }
    }
    public void SendItemStart()
    {
        int ItemCount = 0;
        switch (m_GiveType)
        {
            case "bigSkill":
                // int.Parse throws FormatException when the configured GiveNumber is not an
                // integer.
                ItemCount = int.Parse(m_GiveNumber);
                ItemManager.instance.AddItem(901, ItemCount);
                vp_GlobalEvent.Send(EventName.PLAYSKILLUPDATE);
                break;
            case "diamond":
                ItemCount = int.Parse(m_GiveNumber);
                PlayerDataManager.GetInstance().DiamondsChange(ItemCount);
                GuideStateManager.Instance().setYetSendDiamond1();
                break;
        }
    }

    /// <summary>
    /// m_GiveNumber is read as "id|star": "12|3" gives every weapon slot weapon 12 at 3 stars. A
    /// value without '|' makes msgs[1] throw IndexOutOfRangeException.
    /// </summary>
    public void ChangeWeapon() {
        string[] msgs = m_GiveNumber.Split ('|');
        vp_GlobalEvent<bool>.Send (EventName.SET_CHANGE_WPN, false);
        PlayerData playerdata = vp_GlobalEventReturn<PlayerData>.Send (EventName.GETPLAYERDATA);

        for (int i = 0; i<playerdata.P_weapondata.Length; i++) {
            playerdata.P_weapondata[i].m_weaponID = int.Parse(msgs[0]);
            playerdata.P_weapondata[i].m_weaponStar = int.Parse(msgs[1]);
        }
        vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECT, GameDefine.E_EffectType.E_ChangeWeapon);
        // overChangeWeapon closes the change-weapon effect five seconds later.
        TimerUtil.In(5,overChangeWeapon);
        vp_GlobalEvent<int>.Send(EventName.SWAPWEAPON, 1);//change wpn
    }

    public void overChangeWeapon() {
        vp_GlobalEvent<GameDefine.E_EffectType>.Send(EventName.ROLEEFFECTCLOSE, GameDefine.E_EffectType.E_ChangeWeapon);
    }

    /// <summary>
    /// PauseGame and ResumeGame check the same flag, so each pause here is matched by a resume in
    /// HideGuide or End.
    /// </summary>
    public void PauseGame()
    {
        if (m_pause == 1)
        {
            PauseGameManager.Instance().PauseGame();
        }
    }
    public void ResumeGame()
    {
        if (m_pause == 1)
        {
            PauseGameManager.Instance().ResumeGame();
        }
    }

    //find button by btnName
    public Transform ReturnHighLightButton() {
        // Step 108 also sends GETWEAPONFREE before the button is looked up.
        if (m_step == 108) {
            vp_GlobalEvent.Send(EventName.GETWEAPONFREE); 
        }
        // GameObject.Find matches by name and returns only active objects.
        GameObject obj = GameObject.Find (BtnName);
        if (obj == null) {
            Debug.LogError ("obj is null = " + BtnName + "  step = " + m_step);
        }
        return obj.transform;
    }

    public void showHighlightButton()
    {
        // "-1" in BtnName means the step has no target button.
        if (BtnName != "-1")
        {
            m_Highlightbutton = ReturnHighLightButton();
        }

        // Only ButtonGuide steps move the button; other show types just keep the reference so the
        // hand can be placed.
        if (BtnName != "-1"&&m_showType == "ButtonGuide")
        {
            m_orginParent = m_Highlightbutton.parent;
            m_orginIndex = m_Highlightbutton.GetSiblingIndex();
            m_orginLocalScale = m_Highlightbutton.localScale;
            m_orginLocalPos = m_Highlightbutton.localPosition;

            // SetParent makes the button and then the hand the last children of the guide canvas.
            // UGUI therefore draws them after the grey shade, with the hand drawn over the button.
            m_Highlightbutton.SetParent(m_guideSystemChild);
            m_hand.SetParent(m_guideSystemChild);
        }
    }
    public void showHighlightButtonToHide()
    {
        if (BtnName != "-1")
        {
            m_Highlightbutton = ReturnHighLightButton();
        }

        // Unlike showHighlightButton, this takes no new snapshot, so HighlightButtonBack later
        // restores the one from the first show. The saved scale and position are written under the
        // new parent.
        if (BtnName != "-1" && m_showType == "ButtonGuide")
        {
            m_Highlightbutton.SetParent(m_guideSystemChild);
            m_Highlightbutton.localScale = m_orginLocalScale;
            m_Highlightbutton.localPosition = m_orginLocalPos;
            m_hand.SetParent(m_guideSystemChild);
        }
    }
    public void HighlightButtonBack()
    {

        if (BtnName != "-1" && m_showType == "ButtonGuide")
        {
            // Setting the sibling index after SetParent returns the button to its old draw order
            // among its original siblings.
            m_Highlightbutton.SetParent(m_orginParent);
            m_Highlightbutton.SetSiblingIndex(m_orginIndex);
            m_Highlightbutton.localScale = m_orginLocalScale;
            m_Highlightbutton.localPosition = m_orginLocalPos;
        }
    }

    public void updateButton()
    {

    }

}
