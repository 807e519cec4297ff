/*
 * Drives the top bar of the main menu. It finds its child widgets by hierarchy path, fills gold,
 * diamond, level, power and the experience bar from PlayerDataManager, and redraws whenever the
 * global PLAYERDATACHANGE event fires. Other screens steer it through global events: one shows or
 * hides the player info panel, one swaps the back button between a return icon and a settings
 * icon, one toggles a hand marker on that button, and one shows a mode label. Only the first
 * instance created in the process shows the Accidentproof image and fades it out over one second.
 * Handlers registered in Start are removed in OnDestroy, while the mode label handler follows
 * OnEnable and OnDisable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainUiTop : MonoBehaviour
{
    private Text m_textGold;
    private Text m_textDiamond;
    private Text m_textLvl;
    private Text m_textPower;
    private Image m_barExp;
    private Image m_BackBtnImage;
    private GameObject m_playerInfo;
    private GameObject m_backHand;
    /// <summary>
    /// Points to the same PanelTop/PlayerInfo object as m_playerInfo, but is found in Awake.
    /// setBackBtnImage uses this field, while ShowPlayerPanel and Start use the other one.
    /// </summary>
    private GameObject m_PlayerInfo;
    private Image m_ModelLabel;
    private Image m_ModelLabelName;
    private Image m_Accidentproof;
    protected AudioSource m_Audio;
    /// <summary>
    /// Static, so the value is shared by every instance. The first MainUiTop to run Awake clears
    /// it, forces the Setting icon and plays the fade. Every later instance hides the Accidentproof
    /// image at once.
    /// </summary>
    private static bool isstr = true;
    public enum BackState
    {
        Return,
        Setting
    }
    private void Awake()
    {
        m_BackBtnImage = transform.Find("PanelTop/BackBtnImage").GetComponent<Image>();
        m_backHand = transform.Find("PanelTop/BackBtn/backHand").gameObject;
        m_PlayerInfo = transform.Find("PanelTop/PlayerInfo").gameObject;
        m_Accidentproof = transform.Find("Accidentproof").GetComponent<Image>();
        m_ModelLabel = transform.Find("PanelTop/ModelLabel").GetComponent<Image>();
        m_ModelLabelName = transform.Find("PanelTop/ModelLabel/name").GetComponent<Image>();
        if (isstr)
        {
            isstr = false;
            setBackBtnImage(BackState.Setting);
            StartCoroutine(Accidentproof(1f));
        }
        else
        {
            m_Accidentproof.gameObject.SetActive(false);
        } 
    }
    private void Start()
    {
        // These lookups must finish before UpdateUi runs, because UpdateUi writes straight into
        // these fields.
        m_textGold = transform.Find("PanelTop/Gold/TextGold").GetComponent<Text>();
        m_textDiamond = transform.Find("PanelTop/Diamon/TextDiamond").GetComponent<Text>();

        m_textLvl = transform.Find("PanelTop/PlayerInfo/LvText").GetComponent<Text>();
        m_textPower = transform.Find("PanelTop/PlayerInfo/Power/PowerText").GetComponent<Text>();

        m_barExp = transform.Find("PanelTop/PlayerInfo/ImagePlayerExp").GetComponent<Image>();

        m_Audio = transform.gameObject.GetComponent<AudioSource>();

        m_playerInfo = transform.Find("PanelTop/PlayerInfo").gameObject;
        UpdateUi();
        // The handlers are registered only after every field has been found, so an event can never
        // reach them while the fields are null. They are removed in OnDestroy rather than
        // OnDisable, so the bar keeps receiving them while it is disabled.
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, UpdateUi);
        vp_GlobalEvent<bool>.Register(EventName.HIDEPLAYERINFO, this.ShowPlayerPanel);
        vp_GlobalEvent<BackState>.Register(EventName.SETBACKBTNIMAGE, this.setBackBtnImage);
        vp_GlobalEvent<bool>.Register(EventName.UPDATE_BACK_HAND, this.setBackHand);
        // The hand marker starts hidden each time Start runs, until an UPDATE_BACK_HAND event
        // shows it.
        setBackHand(false);
        // The info panel is forced on only when the current menu is the main menu. Otherwise it
        // keeps the state that Awake's setBackBtnImage call or earlier events left.
        if (MainFunc.m_currentMenu == MainFunc.m_mainMenu)
        {
            m_playerInfo.SetActive(true);
        }
    }
    private void UpdateUi()
    {
        m_textGold.text = PlayerDataManager.GetInstance().GoldMoney.ToString();
        m_textDiamond.text = PlayerDataManager.GetInstance().Diamonds.ToString();
        m_textLvl.text =  "LV."+ PlayerDataManager.GetInstance().GetPlayerLevel().ToString();
        // Current EXP is cut to an int and then divided by the maximum as a float, which gives the
        // fill fraction. For example, 150 of 600 gives 0.25. A maximum of zero gives infinity or
        // NaN instead of throwing.
        m_barExp.fillAmount = (int)PlayerDataManager.GetInstance().m_playerData.hero_cur_EXP 
                            / (float)PlayerDataManager.GetInstance().m_playerData.hero_MaxEXP;
        m_textPower.text = PlayerDataManager.GetInstance().AllPower().ToString();
    }

    /// <summary>
    /// buyId picks the popup. 0 opens the diamond gift, 1 opens the gold gift and 2 opens the
    /// energy buy board. 3 and any other id only play the click sound.
    /// </summary>
    public void BuyBut(int buyId)
    {
        AudioMusicManager.PlayEffectByID("UI_button", m_Audio);
        switch (buyId)
        {
            case 0:
                // The entry point is stored in DataReportManager and the deficiency flag is
                // cleared before the popup opens. The gold branch below does the same in the other
                // order.
                DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_MAINDIAMOND;
                PresentModel.m_isDeficiency = false;               
                PopUiManager.GetInstance().ShowDiamondGift(2000);

                //是否一个新手礼包
                if (SaveManager.Instance.CheckFirstBuyDiamond())
                {
                    PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_FirstBuyDiamond);
                }
                break;

            case 1:
                PresentModel.m_isDeficiency = false;
                DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_MAINGOLD;
                PopUiManager.GetInstance().ShowGoldGift();
                break;
            case 2:
                EnergyMgr.Instance.ShowBuyBoard("作战行动力");
                break;
            case 3:
                break;
        }
    }

	/// <summary>
	/// Each time the bar is enabled it starts listening for the mode event and hides the label. The
	/// label stays hidden until a MODEMAINTAG event arrives.
	/// </summary>
	void OnEnable()
    {
		vp_GlobalEvent<int>.Register(EventName.MODEMAINTAG,ShowModelLabel);
		m_ModelLabel.gameObject.SetActive(false);

    }

    void OnDisable()
    {
        vp_GlobalEvent<int>.Unregister(EventName.MODEMAINTAG,ShowModelLabel);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, UpdateUi);
        vp_GlobalEvent<bool>.Unregister(EventName.HIDEPLAYERINFO, this.ShowPlayerPanel);
        vp_GlobalEvent<BackState>.Unregister(EventName.SETBACKBTNIMAGE, this.setBackBtnImage);
        vp_GlobalEvent<bool>.Unregister(EventName.UPDATE_BACK_HAND, this.setBackHand);
    }

    void ShowPlayerPanel(bool _hide)
    {
        m_playerInfo.SetActive(_hide);
    }

	/// <summary>
	/// Casts the int to EN_MODETYPE and loads matching sprites named
	/// "ModeType/ModeType_&lt;n&gt;_icon" and "_text". For example, E_Infinite loads ModeType_2.
	/// Both PVP modes share 202, and all five Golden modes share 105. Any other mode hides the
	/// label again after the first line showed it.
	/// </summary>
	void ShowModelLabel(int itype)
	{
		m_ModelLabel.gameObject.SetActive(true);
		EN_MODETYPE type = (EN_MODETYPE)itype;
		switch (type)
		{
			case EN_MODETYPE.E_Adventure:
				m_ModelLabel.sprite = IconManager.Instance.GetSpriteByImgName("ModeType/ModeType_" + 1 + "_icon");
			    m_ModelLabelName.sprite = IconManager.Instance.GetSpriteByImgName("ModeType/ModeType_" + 1 + "_text");
			    break;
			case EN_MODETYPE.E_Infinite:      
			    m_ModelLabel.sprite =IconManager.Instance.GetSpriteByImgName("ModeType/ModeType_" + 2 + "_icon");
			     m_ModelLabelName.sprite = IconManager.Instance.GetSpriteByImgName("ModeType/ModeType_" + 2 + "_text");
			     break;
			case EN_MODETYPE.E_PVP:
			case EN_MODETYPE.E_PvpAsyn:
				//pvp
                m_ModelLabel.sprite = IconManager.Instance.GetSpriteByImgName("ModeType/ModeType_" + 202 + "_icon");
                m_ModelLabelName.sprite = IconManager.Instance.GetSpriteByImgName("ModeType/ModeType_" + 202 + "_text");
			    break;
			case EN_MODETYPE.E_Golden1:
			case EN_MODETYPE.E_Golden2:
			case EN_MODETYPE.E_Golden3:
			case EN_MODETYPE.E_Golden4:
			case EN_MODETYPE.E_Golden5:
				//黄金矿工
                m_ModelLabel.sprite = IconManager.Instance.GetSpriteByImgName("ModeType/ModeType_" + 105 + "_icon");
                m_ModelLabelName.sprite = IconManager.Instance.GetSpriteByImgName("ModeType/ModeType_" + 105 + "_text");
			    break;
			default:
				m_ModelLabel.gameObject.SetActive(false);
			    break;
		}
	}

    /// <summary>
    /// Return shows the back sprite and hides the player info. Setting shows the settings sprite
    /// and shows the player info. Any other value changes neither. SetNativeSize then resizes the
    /// image to its current sprite's pixel size in every case.
    /// </summary>
    private void setBackBtnImage(BackState state)
    {
        switch (state)
        {
            case BackState.Return:
                m_BackBtnImage.sprite = IconManager.Instance.GetSpriteByImgName("back");
                m_PlayerInfo.SetActive(false);
                break;
            case BackState.Setting:
                m_BackBtnImage.sprite = IconManager.Instance.GetSpriteByImgName("settingMain");
                m_PlayerInfo.SetActive(true);
                break;
            default:
                break;
        }

        m_BackBtnImage.SetNativeSize();
    }

    private void setBackHand(bool isShow)
    {
        m_backHand.SetActive(isShow);
    }

    /// <summary>
    /// Splits the fade into 20 steps. With waitTime 1, each step waits 0.05 s and removes a
    /// twentieth of the starting alpha, so alpha reaches about zero after the last step. Then the
    /// object is deactivated. Color is a struct, so the changed copy must be assigned back on every
    /// step.
    /// </summary>
    IEnumerator Accidentproof(float waitTime)
    {
        m_Accidentproof.gameObject.SetActive(true);
        float Interval = 20;
        float TimeInterval = waitTime / Interval;
        Color AccidentproofColor = m_Accidentproof.color;
        float ColorInterval = m_Accidentproof.color.a / Interval;
        for (var i = 0; i < Interval; i++)
        {
            yield return new WaitForSeconds(TimeInterval);
            AccidentproofColor.a -= ColorInterval;
            m_Accidentproof.color = AccidentproofColor;
        }
        
        m_Accidentproof.gameObject.SetActive(false);
        StopCoroutine("Accidentproof");

    }

}
