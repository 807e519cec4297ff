/*
 * Drives the button for skill item 901. Start loads purchase details and visibility. A click
 * either sends RELEASSKILL when stock exists or opens the buy popup. The "SkillAct" event
 * decrements the count, reports consumption and runs FireDelay, which drops six bombs in a grid in
 * front of the player. Global events refresh or increase the displayed count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlaySkills : MonoBehaviour {
	
	/// <summary>
	/// Item id used when reporting consumption; the other methods hard-code 901 as well.
	/// </summary>
	private int m_ItemnID = 901;
	private GameObject[] m_AvatarBomb;
	private Button m_SkillButton;
	/// <summary>
	/// Cached stock: re-read from ItemManager on PLAYSKILLUPDATE, Start and click, and adjusted
	/// locally on release and purchase.
	/// </summary>
	private int m_curNum;

	private Text m_TextNum;
	
	PlayerData m_playerdata;
	
	private BuyItemTips.ItemData m_buyItem;
	
	void Awake()
	{
		vp_GlobalEvent.Register(EventName.PLAYSKILLUPDATE,updateUIData);
		
		vp_GlobalEvent.Register(EventName.SHOW_BIG_SKILL, showButton);
		
		vp_GlobalEvent.Register(EventName.BUYITEMS, BuyItemsSucess);
		
		vp_GlobalEvent.Register(EventName.UPDATESKILL, UpdateUI);

		vp_GlobalEvent.Register("SkillAct",this.SkillRelease);
		
		m_SkillButton = transform.GetComponent<Button>();
		m_SkillButton.onClick.AddListener(PlaySkillClick);
		
		// One slot per bomb spawned in FireDelay.
		m_AvatarBomb = new GameObject[6];

		m_TextNum = transform.FindChild("BombNumText").GetComponent<Text>();
	}
	
	void OnDestroy()
	{
		vp_GlobalEvent.Unregister(EventName.PLAYSKILLUPDATE,updateUIData);
		
		vp_GlobalEvent.Unregister(EventName.SHOW_BIG_SKILL,showButton);
		
		vp_GlobalEvent.Unregister(EventName.BUYITEMS, BuyItemsSucess);
		
		vp_GlobalEvent.Unregister("SkillAct", this.SkillRelease);
		
		vp_GlobalEvent.Unregister(EventName.UPDATESKILL, UpdateUI);
	}
	
	public void updateUIData()
	{
		int ID = 901;
	
		m_curNum = ItemManager.instance.getItemNumById(ID);

		UpdateUI();
	}

	// Use this for initialization
	void Start () {

		int ID =  901;
		
		m_curNum = ItemManager.instance.getItemNumById(ID);
		
		// Purchase details from the item table; m_Num is the amount added when BUYITEMS arrives.
		m_buyItem.m_Des = item_use.Instance().getById(ID.ToString(),"item_describe");
		
		m_buyItem.m_Num = item_use.Instance().getIntById(ID.ToString(),"item_nub");
		
		m_buyItem.m_Name = item_use.Instance().getById(ID.ToString(),"item_name");
		
		m_buyItem.m_Price = item_use.Instance().getIntById(ID.ToString(),"item_price");
		
		m_buyItem.m_Type = item_use.Instance().getIntById(ID.ToString(),"item_type");
		
		m_playerdata = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
		
		// Initial visibility follows the "BigSkill" unlock state; SHOW_BIG_SKILL can show the
		// button later.
		if(ButtonUnblock.Instance().GetIsShow("BigSkill"))
		{
			SetButtonVisiable(true);
		}
		else
		{
			SetButtonVisiable(false);
		}
		UpdateUI();
	}
	
	private void UpdateUI()
	{
		m_TextNum.text = m_curNum.ToString();
	}
	
	private void PlaySkillClick()
	{
		DataReportManager.instance.RecordFightButton("大落雷");
		
		int ID = 901;
	
		m_curNum = ItemManager.instance.getItemNumById(ID);
		
		// A click only sends RELEASSKILL; the count drops later, in SkillRelease, when "SkillAct"
		// arrives. The timer calls the empty SkillRecover.
		if (m_curNum > 0)
		{		
			vp_GlobalEvent.Send(EventName.RELEASSKILL);
			
			TimerUtil.In ( 0.5f, SkillRecover );
		}
		else{

            // With no stock, tags the purchase source as in-fight and opens the bomb buy board.
            DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_FIGHT;
			PresentModel.m_isDeficiency = true;
	        PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BuyAvatarBombBoard, true);
		}
	}
	
	private void SkillRecover()
	{
	}
	
	private void SkillRelease()
	{
		m_curNum--;
		
		GameDefine.ObjectInfo objInfoaa;
		objInfoaa = new GameDefine.ObjectInfo();
		objInfoaa.objectType = GameDefine.EN_ObjectType.ObjectItem;
		// An object count of -1 reports one item consumed.
		objInfoaa.objectNum = -1;
		objInfoaa.objectId = m_ItemnID;
		AddObjectManager.Instance.AddObjectByObjectInfo(objInfoaa, 16);
		
		StartCoroutine("FireDelay");

		UpdateUI();
	}
	
	private void BuyItemsSucess()
	{
		// Adds the pack size without re-reading ItemManager.
		m_curNum += m_buyItem.m_Num;
		UpdateUI();
	}
	
	IEnumerator FireDelay()
	{
		ItemUseData m_itemData = new ItemUseData();
		
		m_itemData.Item_type = 9;
		
		int id = 901;
		
		m_itemData.Item_range =  item_use.Instance().getIntById(id.ToString(),"item_range");
		
		m_itemData.Item_damage_lower = item_use.Instance().getIntById(id.ToString(),"item_damage_lower");
			
		m_itemData.Item_damage_upper = item_use.Instance().getIntById(id.ToString(),"item_damage_upper");
		// The hero's total item power is added to the bomb's damage factor.
		m_itemData.AddFactor += m_playerdata.HeroData1.hero_total_item_power;
		
		Vector3 m_target = Vector3.zero;
		// The grid origin is 6 units ahead of the player and 4 to the left.
		Vector3 m_basepos = m_playerdata.transform.position + m_playerdata.transform.forward*6;
		m_basepos -= m_playerdata.transform.right*4;
		
		for(int i=0; i<6; ++i)
		{
			m_AvatarBomb[i] = ResoucesLoading.Instance.Instantiate(ResoucesLoading.AVATAR_BOMB);
			
			// i/2 gives columns 0,0,1,1,2,2 spaced 4 to the right, and i%2 gives rows 0,1 spaced 4
			// back. For example, i = 3 lands 0 right and 2 ahead of the player.
			m_target = m_basepos + m_playerdata.transform.right*(i/2)*4 - m_playerdata.transform.forward*(i%2)*4;
			
			// Each bomb spawns 10 units above its target, and the ground target is passed with
			// CREATE_AVATARBOMB.
			m_AvatarBomb[i].transform.position = m_target + Vector3.up*10;
			
			vp_TargetEvent<DamageInfo.DamageType, ItemUseData, Vector3>.Send(m_AvatarBomb[i], EventName.CREATE_AVATARBOMB,
			    DamageInfo.DamageType.PlayerExplosion, m_itemData,m_target,vp_TargetEventOptions.DontRequireReceiver);
			
			// Bombs are spaced 0.267 s apart, so the six waits span about 1.6 s.
			yield return new WaitForSeconds(0.267f);
		}
	}
	
	//修改按钮状态
	public void SetButtonEnable(bool _value)
	{
		m_SkillButton.interactable = _value ;
	}
	
	public void SetButtonVisiable(bool _value)
	{
		m_SkillButton.gameObject.SetActive(_value);
	}
	
	public void showButton()
	{
		SetButtonVisiable(true);
	}
}
