/*
 * Controls the level-selection canvas. Awake caches the info, unlock, item-choose and
 * battle-button panels and wires the three difficulty buttons to save mode 0, 1 or 2 and then
 * reapply difficulty through LevelManager. It also listens for the global SET_HAND event to toggle
 * two guide hand icons. While enabled it handles the targeted MAINMENUBACK event and announces
 * mode tag 1, then sends -1 when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCanvasManager : MonoBehaviour 
{
	private GameObject m_itemChoose;
	private GameObject m_levelInfo;
    private GameObject m_unLockInfo;
    private GameObject m_startFight;
    private Button m_simpleMode;
    private Button m_difficultMode;
    private Button m_hellMode;
    private LevelManager levelManager;
	public static bool m_isShowHand = false;
    private GameObject[] m_handObj;
	void Awake()
	{
		m_itemChoose = transform.Find ("background/infoBoard/itemChoose").gameObject;
		m_levelInfo = transform.Find ("background/infoBoard/info").gameObject;
        m_unLockInfo = transform.Find("background/infoBoard/unlockInfo").gameObject;
        m_startFight = transform.Find("background/infoBoard/itemBattleButton").gameObject;
        m_handObj = new GameObject[2];
        m_handObj[0] = transform.Find("background/infoBoard/itemBattleButton/itemBattleHand").gameObject;
        m_handObj[1] = transform.Find("background/infoBoard/battleStart/battleHand").gameObject;
        // Registered in Awake and removed in OnDestroy, so the hand toggle keeps working while the
        // canvas is disabled.
        vp_GlobalEvent<bool>.Register(EventName.SET_HAND, setShowHand);
        m_simpleMode = transform.Find("background/difficultyManager/simple").GetComponent<Button>();
        m_difficultMode = transform.Find("background/difficultyManager/hard").GetComponent<Button>();
        m_hellMode = transform.Find("background/difficultyManager/hell").GetComponent<Button>();
        m_simpleMode.onClick.AddListener(() =>
        {
            SaveManager.Instance.SaveLevelMode(0);
            levelManager.SetDifficulty();
        });
        m_difficultMode.onClick.AddListener(() =>
        {
            SaveManager.Instance.SaveLevelMode(1);
            levelManager.SetDifficulty();

        }
        );
        m_hellMode.onClick.AddListener(() =>
        {
            SaveManager.Instance.SaveLevelMode(2);
            levelManager.SetDifficulty();
        }

        );

        // Assigned after the listeners are added. The lambdas read it only when clicked, by which
        // time it is set.
        levelManager = this.transform.GetComponent<LevelManager>();     
	}

    public void showHand002()
    {
        
       // The starting hand state comes from MainUiControl on each enable.
       setShowHand(MainUiControl.isShowHand());
    }

    

    public void setShowHand(bool isShow)
    {
        m_handObj[0].SetActive(isShow);
        m_handObj[1].SetActive(isShow);
    }

    void OnEnable()
    {
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, backFormLevel);
        showHand002();
        vp_GlobalEvent<int>.Send(EventName.MODEMAINTAG, 1);
    }
    void OnDisable()
    {
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, backFormLevel);
        vp_GlobalEvent<int>.Send(EventName.MODEMAINTAG, -1);
    }
    void OnDestroy()
    {
        vp_GlobalEvent<bool>.Unregister(EventName.SET_HAND, setShowHand);
    }

	void backFormLevel()
	{
		// From the item-choose view, back restores the info and unlock panels and hides item
		// choose and the battle button. From any other view it leaves the level screen.
		if(m_itemChoose.activeSelf)
		{
			m_levelInfo.SetActive(true);
            m_unLockInfo.SetActive(true);
			m_itemChoose.SetActive(false);
            m_startFight.SetActive(false);
		}
		else
		{
			MainFunc.back ();
		}
	}
    /// <summary>
    /// Does the same panel swap as backFormLevel, but does nothing when item choose is already
    /// hidden.
    /// </summary>
    public void ItemChooseReturn()
    {
        if (m_itemChoose.activeSelf)
        {
            m_levelInfo.SetActive(true);
            m_unLockInfo.SetActive(true);
            m_itemChoose.SetActive(false);
            m_startFight.SetActive(false);
        }
    }
}
