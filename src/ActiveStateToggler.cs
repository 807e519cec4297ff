/*
 * Shows and hides a pause panel and switches game, audio and UI camera state with it. Awake finds
 * child widgets by fixed names and the UI camera two levels up, then wires the exit button to
 * ToggleActive. OnEnable chooses a PVP layout with a kill target or a mission layout. ToggleActive
 * branches on the panel's own active flag. When the panel is shown, it unmutes, hides the panel,
 * resumes the game and restores effects. When hidden, it mutes, shows the panel, pauses outside
 * PVP, raises the camera depth and sends guide events.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveStateToggler : MonoBehaviour
{
	private Camera m_UICameca;
	private Button m_exit;
	private Text m_PauseText;
	private Text m_Pvptargettext;
	private Text m_title;
	private GameObject m_missionManager;

	void Awake()
	{
		// The camera is found by name on the grandparent, so this object must sit two levels below
		// the object that holds "UICamera". If Find returns null, GetComponent throws here.
		m_UICameca = transform.parent.parent.Find("UICamera").GetComponent<Camera>();
		m_exit = transform.Find("exitGame").GetComponent<Button>();
		m_exit.onClick.AddListener(PauseExit);
		m_PauseText = transform.Find("Pausetext").GetComponent<Text>();
		m_Pvptargettext = transform.Find("Pvptargettext").GetComponent<Text>();
		m_title = transform.Find("title").GetComponent<Text>();
		m_missionManager = transform.Find("missionManager").gameObject;
	}

	void OnEnable()
	{
		// OnEnable runs on each activation, including the SetActive(true) inside ToggleActive, so
		// the layout is refreshed on every pause.
		if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP)
		{
			m_missionManager.SetActive(false);
			m_Pvptargettext.gameObject.SetActive(true);
			// The kill count comes from the PVP table row keyed by the integer value of the
			// current PVP type, in the "PVP_kill" column.
			m_Pvptargettext.text = "目标:击杀敌人 " + PVP_mode.Instance().getIntById(((int)GlobalData.CurPvpType).ToString(), "PVP_kill") + " 个";
			m_title.text = "pvp暂停界面";
		}else
		{
			m_missionManager.SetActive(true);
			m_Pvptargettext.gameObject.SetActive(false);
		}
	}
	void OnDisable()
	{
	}

	void OnDestroy()
	{
		// Removes the PauseExit listener added in Awake.
		m_exit.onClick.RemoveAllListeners();
	}

	private void PauseExit()
	{
		ToggleActive();
	}

	public void ToggleActive()
	{
		// activeSelf is used, so the panel's own flag chooses the branch even when a parent is
		// inactive.
		if (gameObject.activeSelf == true)
		{
			AudioMusicManager.Mute(false);
			gameObject.SetActive(false);
			PauseGameManager.Instance().ResumeGame();
			vp_GlobalEvent<int>.Send("GUIDE_FINISH", 46);
			vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "resumeGame");
			AudioMusicManager.PlayEffectByID("UI_button");
			AudioMusicManager.isPause = false;
			AudioMusicManager.RecoverAllEffect();
			// Puts the camera back to depth 0, undoing the raise made when pausing.
			if (m_UICameca.depth != 0)
			{
				m_UICameca.depth = 0;
			}
		}
		else
		{
			AudioMusicManager.Mute(true);
			// The Java-side "gamePause" call is made only on Android, and only when the current
			// guide start type is not 58.
			if (GuideManager.Instance().getCurrStartType() != 58 && Application.platform == RuntimePlatform.Android)
			{
				GlobalData.Instance.jaro.Call("gamePause");
			}
			AudioMusicManager.PlayEffectByID("UI_button");
			// SetActive(true) triggers OnEnable, which picks the PVP or mission layout before the
			// steps below run.
			gameObject.SetActive(true);
            // In PVP the panel appears but PauseGame is not called. The resume branch calls
            // ResumeGame in every mode.
            if(GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_PVP)
            {
                PauseGameManager.Instance().PauseGame();
            }
			vp_GlobalEvent<int>.Send("GUIDE_FINISH", 45);
			AudioMusicManager.isPause = true;
			AudioMusicManager.PauseAllEffect();
			//暂停界面切换相机,打断引导，取消所有遮罩
			BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_commom);
			// A running guide with special type 12 keeps the UI camera at depth 0. Otherwise depth
			// 20 draws it over lower-depth cameras while paused.
			if (GuideSystem.Instance().isGuideIng() && GuideSystem.Instance().getSpecialType() == 12)
			{
				m_UICameca.depth = 0;
			}
			else
			{
				m_UICameca.depth = 20;
			}
			vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "pauseButton");
			if (GlobalLevelData.Instance.IsGolden())
			{
				m_PauseText.gameObject.SetActive(true);
			}
			else
			{
				m_PauseText.gameObject.SetActive(false);
			}
			vp_GlobalEvent<string, string>.Send("GuideSystemEventName","NowGuideFinish_check1", string.Empty);
		}
	}
	
	// 如果之前点击过继续游戏
	private bool GetIsPauseBoardGuide()
	{
		// Reads the "button" column of the guide table row for the current guide ID and returns
		// true only for 46 or 43.
		int startType = guide.Instance().getIntById(GuideManager.Instance().GetCurrentID().ToString(), "button");
		if (startType == 46 || startType == 43)
		{
			return true;
		}
		return false;
	}
}
