/*
 * Click handlers for the two buttons that open the battle-preparation screen. Both report guide
 * step 4 as finished, send a "ClickButton"/"battleStart" guide event and play the UI button sound.
 * They set the static m_isBattle so later code can tell which path was taken. The pre-clear path
 * also shows the MainSceneControl shield panel for 0.2 s, while the post-clear path resets
 * GameStatistics first.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnterChoose : MonoBehaviour {
	//UI界面点击进入战斗准备界面前对静态变量的赋值用于判断是否是通关后的界面选择
	public static bool m_isBattle;

	// Use this for initialization
	void Start () {
	
	}

	//点击通关前进入准备界面按钮
	public void EnterChooseItem()
	{
        m_isBattle = false;
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 4);
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "battleStart");
        AudioMusicManager.PlayEffectByID("UI_button");
        GameObject.Find("Code").GetComponent<MainSceneControl>().ShowShieldPanel(0.2f);
	}	

    //点击通关后进入准备界面按钮
	public void EnterChooseItemInBattle()
	{
        GameStatistics.ResetData();
        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 4);
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "battleStart");
        m_isBattle = true;
        AudioMusicManager.PlayEffectByID("UI_button");
	}
}
