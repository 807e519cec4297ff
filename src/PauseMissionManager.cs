/*
 * Fills in the pause screen's title and its three level-objective icons. Awake runs once: it hides
 * the objective icons in endless, golden or async-PvP modes, and in adventure mode it caches the
 * icons and texts, reads each objective's type and parameter from the level table, and sets the
 * level name as the title. OnEnable runs each time the panel is shown. It rewrites the title from
 * the mode and wave count, or in adventure mode marks each objective done or not. The two methods
 * must run in that order, because showMission uses the fields that Awake sets.
 */
using UnityEngine;
using UnityEngine.UI;

//多加一个父节点，挂脚本 objctive
public class PauseMissionManager : MonoBehaviour {
	
	//完成等级
	[SerializeField]
	private Sprite m_sucessImage;
	//未完成等级
	[SerializeField]
	private Sprite m_failImage;

	//图片
	private Image m_awardOne;
	private Image m_awardTwo;
	private Image m_awardThree;

	//文字
	private Text m_awardTextOne;
	private Text m_awardTextTwo;
	private Text m_awardTextThree;

	//任务类型
	private int m_awardOneType;
	private int m_awardTwoType;
	private int m_awardThreeType;

	//任务类型参数
	private float m_awardOneValue;
	private float m_awardTwoValue;
	private float m_awardThreeValue;

	//标题
	private Text m_title;

	void Awake()
	{
		// The title sits on the parent, not on this node, so it is fetched before any mode check.
		m_title = transform.parent.Find("title").GetComponent<Text>();

		//如果是无尽模式或者是竞技场模式,厄运号是挑战模式
		if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite ||
		  GlobalLevelData.Instance.IsGolden()||
			GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
		{
			// In these modes the award fields are never assigned, which is safe only because
			// OnEnable calls showMission just for adventure mode.
			transform.Find("award_1").gameObject.SetActive(false);
			transform.Find("award_2").gameObject.SetActive(false);
			transform.Find("award_3").gameObject.SetActive(false);
		}
		//普通关卡模式
		else if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
		{
			m_awardOne = transform.Find("award_1").GetComponent<Image>();
			m_awardTwo = transform.Find("award_2").GetComponent<Image>();
			m_awardThree = transform.Find("award_3").GetComponent<Image>();

			m_awardTextOne = m_awardOne.transform.Find("awardText").GetComponent<Text>();
			m_awardTextTwo = m_awardTwo.transform.Find("awardText").GetComponent<Text>();
			m_awardTextThree = m_awardThree.transform.Find("awardText").GetComponent<Text>();

			// The current level number is turned into an adventure level id, and that id picks the
			// row. Each objective then has its type and parameter in the columns obj_N_type and
			// obj_N_param.
			m_awardOneType = (int)level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId((int)GlobalLevelData.Instance.levelNum),"obj_1_type");
			m_awardTwoType = (int)level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId((int)GlobalLevelData.Instance.levelNum),"obj_2_type");
			m_awardThreeType = (int)level.Instance().getIntById(GlobalLevelData.GetAdventrureLevelId((int)GlobalLevelData.Instance.levelNum),"obj_3_type");

			m_awardOneValue = level.Instance().getFloatById(GlobalLevelData.GetAdventrureLevelId((int)GlobalLevelData.Instance.levelNum),"obj_1_param");
			m_awardTwoValue = level.Instance().getFloatById(GlobalLevelData.GetAdventrureLevelId((int)GlobalLevelData.Instance.levelNum),"obj_2_param");
			m_awardThreeValue = level.Instance().getFloatById(GlobalLevelData.GetAdventrureLevelId((int)GlobalLevelData.Instance.levelNum),"obj_3_param");
			
			// This name is the title in adventure mode, since OnEnable leaves the text alone for
			// that mode.
			m_title.text = level.Instance().getById(GlobalLevelData.GetAdventrureLevelId((int)GlobalLevelData.Instance.levelNum),"name");
		}
	}

	void OnEnable()
	{
		// Modes that match no branch keep whatever title the text had before.
		if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Infinite) 
		{
			// The wave shown is one more than the scroll level count, so a count of 2 reads as
			// wave 3.
			m_title.text = string.Format("挑战模式-第{0}波",GlobalLevelData.Instance.GetScrollLevelCount() + 1);;
		} else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden1) {
			m_title.text = string.Format("竞技场模式1-第{0}波",GlobalLevelData.Instance.GetScrollLevelCount() + 1);
		}else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden2) {
			m_title.text = string.Format("竞技场模式2-第{0}波",GlobalLevelData.Instance.GetScrollLevelCount() + 1);
		}else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden3) {
			m_title.text = string.Format("竞技场模式3-第{0}波",GlobalLevelData.Instance.GetScrollLevelCount() + 1);
		}else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden4) {
			m_title.text = string.Format("竞技场模式4-第{0}波",GlobalLevelData.Instance.GetScrollLevelCount() + 1);
		}else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden5) {
			// The last golden mode shows a fixed title with no wave number.
			m_title.text = string.Format("竞技场");
		}
		else if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
		{
			m_title.text = string.Format("Pvp模式-{0}区",GlobalLevelData.Instance.GetScrollLevelCount() + 1);
		}else if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
		{
			showMission();
		}
	}

	//显示任务
	private void showMission(){

		// Each objective's type and parameter, read in Awake, pick the success or fail sprite.
		if(MissionInfo.isFinishMission(m_awardOneType,m_awardOneValue))
		{
			m_awardOne.sprite = m_sucessImage;
		}else{
			m_awardOne.sprite = m_failImage;
		}

		if(MissionInfo.isFinishMission(m_awardTwoType,m_awardTwoValue))
		{
			m_awardTwo.sprite = m_sucessImage;
		}else{
			m_awardTwo.sprite = m_failImage;
		}

		if(MissionInfo.isFinishMission(m_awardThreeType,m_awardThreeValue))
		{
			m_awardThree.sprite = m_sucessImage;
		}else{
			m_awardThree.sprite = m_failImage;
		}

		// The objective text is looked up by level number and objective index, from 1 to 3.
		m_awardTextOne.text = MissionInfo.GetMissionInfo((int)GlobalLevelData.Instance.levelNum,1);
		m_awardTextTwo.text = MissionInfo.GetMissionInfo((int)GlobalLevelData.Instance.levelNum,2);
		m_awardTextThree.text = MissionInfo.GetMissionInfo((int)GlobalLevelData.Instance.levelNum,3);
	}
}
