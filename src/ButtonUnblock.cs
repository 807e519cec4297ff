/*
 * Unlocks battle UI buttons as the tutorial advances and tells whether a named button should be
 * shown. init must be called once to register GuideButtonUnblock for the "GuideButtonUnblock"
 * event. That handler maps the step to its StepID, finds the first level_lock row whose
 * tempCondition1 matches, and enables the button named on that row through ShowButton. GetIsShow
 * uses the same table's alwaysCondition1 as the minimum general max level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonUnblock  {

    protected static ButtonUnblock m_Instance;

    /// <summary>
    /// Creates the shared instance on the first call and returns the same one after that.
    /// </summary>
    public static ButtonUnblock Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new ButtonUnblock();
        }
        return m_Instance;
    }
    public void init() {
        vp_GlobalEvent<int>.Register("GuideButtonUnblock", GuideButtonUnblock);
    }
    void GuideButtonUnblock(int stepID) {
        int newState = guide_manager.Instance().getIntById("" + stepID, "StepID");
        // level_lock rows are numbered from 1, so the loop runs up to num() inclusive; for a 5-row
        // table, i goes from 1 to 5. Only the first matching row is unlocked.
        for (int i = 1; i < level_lock.Instance().num() + 1; i++) {
            int targetValue = level_lock.Instance().getIntById("" + i, "tempCondition1");
            string target = level_lock.Instance().getIDByString(i, "name");
            if (targetValue == newState) {
                ShowButton(target);
                break;
            }
        }
    }
    public void ShowButton(string btnName) {
        GameObject obj;
        // BigSkill is looked up by name under the battle UI's JoyRoot rather than with a
        // scene-wide GameObject.Find.
        if (btnName != "BigSkill")
        {
            obj = GameObject.Find(btnName);
        }
        else
        {
            obj = BattleUIManager.Instance.JoyRoot.Find(btnName).gameObject;
        }
        // A button that cannot be found only logs a warning.
        if (!obj) { Debugger.LogWarning("button not find = " + btnName); return; }
        // Names without a case here are found, but nothing is changed.
        switch (btnName)
        {
            case "joystickImage":
                // For the joystick, the component is on joyStickControl, not on the object named
                // in the table.
                obj = GameObject.Find("joyStickControl");
                obj.GetComponent<Joystick>().SetButtonStatus(true);
                break;
            case "fireButton":
                obj.GetComponent<FireButtonPress>().SetButtonStatus(true);
                break;
            case "crouchButton":
                obj.GetComponent<CrouchButtonPress>().SetButtonStatus(true);
                break;
            case "addBulletButton":
                obj.GetComponent<AddBulletButtonPress>().SetButtonStatus(true);
                break;
            case "itemChooseBoard_4":
            case "itemChooseBoard_2":
            case "itemChooseBoard_3":
            case "itemChooseBoard_1":
                // Item boards are unlocked by hiding their greyShader child instead of calling a
                // component.
                obj = GameObject.Find(btnName + "/greyShader");
                if (obj != null)
                {
                    obj.SetActive(false);
                }
                break;
            case "item_2":
                obj.GetComponent<ThrowGrenades>().SetButtonStatus(true);
                break;
            case "item_3":
                obj.GetComponent<AddHpButton>().SetButtonStatus(true);
                break;
            case "item_1":
                obj.GetComponent<ThrowGrenades>().SetButtonStatus(true);
                break;
            case "BigSkill":
                obj.GetComponent<PlaySkills>().showButton();
                break;
        }
    }


    public bool GetIsShow(string name) {
        // With the guide system off, every button is shown.
        if (!GuideSystem.m_isOpen)
        {
            return true;
        }
        for (int i = 1; i < level_lock.Instance().num() + 1; i++)
        {
            string targetInfo = level_lock.Instance().getIDByString(i, "name");
            // The loop returns at the first row whose name matches. For example, a row with
            // alwaysCondition1 of 3 shows its button once the general max level is 3 or more.
            int condition1 =  level_lock.Instance().getIntById(i.ToString(), "alwaysCondition1");
            if (targetInfo == name) {
                if (SaveManager.Instance.getGeneralMaxLevel() >= condition1) {
                    return true;
                } else {
                    return false;
                }
            }
        }
        // Names missing from the table are never shown while the guide is on.
        return false;
    }
}
