/*
 * A level-up popup that shows the player's level before and after, plus HP, defense and move speed
 * for both levels. Awake caches the text fields from fixed child paths. Start plays the level-up
 * sound, takes the earlier level from PopUiManager.m_exeLv and the current one from the player
 * data, and writes the current level back into m_exeLv so the next popup compares from here. It
 * then fills each stat from GetHeroDataByLevel. RemoveSelf asks PopUiManager to remove the popup's
 * parent object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayLvUp : MonoBehaviour
{
    private Text m_bmAftLv;
    private Text m_bmBefLv;
    private Text m_hpBef;
    private Text m_hpAft;
    private Text m_defenseBef;
    private Text m_defenseAft;
    private Text m_moveBef;
    private Text m_moveAft;
    private Text m_EnergyBef;
    private Text m_EnergyAft;

    private GameObject m_lvupEffect;   

    [SerializeField]private GameObject m_effect;
    // Use this for initialization
    void Awake()
    {
        m_bmAftLv = transform.Find("lvUpBg/lvUpMatel/bmAfterLvup").GetComponent<Text>();
        m_bmBefLv = transform.Find("lvUpBg/lvUpMatel/bmBeforeLvup").GetComponent<Text>();
        m_hpBef = transform.Find("lvUpBg/lvUpInfoBg/hpbeforfText").GetComponent<Text>();
        m_hpAft = transform.Find("lvUpBg/lvUpInfoBg/hpafterText").GetComponent<Text>();
        m_defenseBef = transform.Find("lvUpBg/lvUpInfoBg/defensebeforfText").GetComponent<Text>();
        m_defenseAft = transform.Find("lvUpBg/lvUpInfoBg/defenseafterText").GetComponent<Text>();
        m_moveBef = transform.Find("lvUpBg/lvUpInfoBg/movebeforfText").GetComponent<Text>();
        m_moveAft = transform.Find("lvUpBg/lvUpInfoBg/moveafterText").GetComponent<Text>();
        m_EnergyBef = transform.Find("lvUpBg/lvUpInfoBg/itemUp/energybeforfText").GetComponent<Text>();
        m_EnergyAft = transform.Find("lvUpBg/lvUpInfoBg/itemUp/energyafterText").GetComponent<Text>();
    }

    // Use this for initialization
    void Start ()
    {
        AudioMusicManager.PlayEffectByID("UI_levelup_hero");

        int tempAftsetLv = (int)PlayerDataManager.GetInstance().P_playerData.m_level;
        int tempBefsetLv = PopUiManager.GetInstance().m_exeLv;
        // The earlier level has to be read into tempBefsetLv first, because this line overwrites
        // it.
        PopUiManager.GetInstance().m_exeLv = (int)PlayerDataManager.GetInstance().P_playerData.m_level;
        m_bmBefLv.text = tempBefsetLv.ToString();
        m_bmAftLv.text = tempAftsetLv.ToString();
        HeroData tempAftsetdata = PlayerDataManager.GetInstance().GetHeroDataByLevel(tempAftsetLv);
        m_hpAft.text = ((int)tempAftsetdata.hero_total_HP).ToString();
        // Defense is read as a float and truncated to int, so 12.9 shows as 12; speed is shown as
        // a float without truncation.
        m_defenseAft.text = ((int)(float)tempAftsetdata.hero_total_def).ToString();
        m_moveAft.text =((float)tempAftsetdata.hero_total_speed).ToString();
        
        HeroData tempBefsetdata = PlayerDataManager.GetInstance().GetHeroDataByLevel(tempBefsetLv);
        m_hpBef.text = ((int)tempBefsetdata.hero_total_HP).ToString();
        m_defenseBef.text = ((int)(float)tempBefsetdata.hero_total_def).ToString();
        m_moveBef.text = ((float)tempBefsetdata.hero_total_speed).ToString();
    }

    void Update ()
    {
        
    }

    

    public void RemoveSelf()
    {
        // The popup root is the parent, so removing it takes this object with it.
        PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);
    }
}
