/*
 * Drives a table-driven tutorial from a lazily created singleton that holds the current guide step
 * id; init must run first to load saved progress and register the event handlers. Game code
 * reports events as name and argument strings on the "GuideSystemEventName" global event. For each
 * event, candidate table rows sharing the current StepID are tested against the event, game state,
 * display state and movement. The first match is recorded, the step jumps to its GoID,
 * special-type effects are applied, and for LogicType 2 a guide UI is shown. While a guide is
 * shown, only its closeUIEvent closes it, and static flags share state with other game code.
 */
using UnityEngine;
using System.Collections.Generic;
using Base;

public class GuideSystem {

	/// <summary>
	/// Step id that init jumps to when m_isDebug is true.
	/// </summary>
	public static int m_debugID = 75;
	public static bool m_isDebug = false;     //是否开启debug
	/// <summary>
	/// Set by isNeedHide: true when the hide is caused by movement, false when it is caused by the
	/// big-skill camera.
	/// </summary>
	public static bool m_isMoveHid = false;
	protected static GuideSystem m_Instance = null;
	/// <summary>
	/// Replaced by each ShowGuide call; closeGuide, DisableGuide and GuideFinishEvent act on it.
	/// </summary>
	public GuideAction guideAction = null;
	public bool m_guideIsShow = false;   //判断引导是否正在显示
	/// <summary>
	/// Re-read from the current step's row on every guide event; only 1 and 2 are handled.
	/// </summary>
	public int LogicType = -1;   //判断引导的类别
	/// <summary>
	/// Holds the list returned by getStepAll, which is the stepAll cache itself rather than a copy.
	/// </summary>
	public List<int> m_allStep = null;    //存储当前发生事件的所有step引导

	//管理统计步骤
	int m_step = 1;   //脚本里设置的

	//存储触发过的Step阶段
	public List<int> m_saveTriggerStep = new List<int>(); 
	/// <summary>
	/// Set by special type 1.
	/// </summary>
	public static bool m_level1BossIsShow = false;
	public static bool m_isHideGuide = false;  //是否是像ButtonGuide这样 需要显示半透明遮罩的步骤

	/// <summary>
	/// Copied from FunctionSwitch.m_isGuide in init; when false, no handlers are registered, so
	/// guide events are ignored.
	/// </summary>
	public static bool m_isOpen = true;
	/// <summary>
	/// Name of the event that last opened a LogicType 2 guide.
	/// </summary>
	public static string m_lastEventName = string.Empty; 
	/// <summary>
	/// GuideLevelPass sets it, and while it is true isFightScene reports false; this class only
	/// ever sets it to true.
	/// </summary>
	public static bool m_isNoFight = false;
	/// <summary>
	/// Set by special types 401 and 402.
	/// </summary>
	public static bool m_grenadeGuide = false;
	/// <summary>
	/// Stored from the GETFIRSTGRENADE and GETFIRSTWEAKSPOT events; static, so shared across
	/// callers.
	/// </summary>
	private static GameObject m_firstEnemyGrenade = null;
	private static GameObject m_firstWeakSpot = null;

	public NonAllocStringBuilder stringBuilder = null;
	/// <summary>
	/// checkEventStr is rebuilt for each event, while originEventStr keeps the last accepted
	/// name+arg+step; if they are equal, the event is a repeat and is skipped.
	/// </summary>
	private NonAllocStringBuilder checkEventStr = new NonAllocStringBuilder(80); // to optimize memory
	private NonAllocStringBuilder originEventStr = new NonAllocStringBuilder(80);
	/// <summary>
	/// Caches each arg string split on '|', keyed by the raw string, so a repeated arg is split
	/// only once; entries are never removed.
	/// </summary>
	private Dictionary<string, string[]> dics = new Dictionary<string, string[]>();

	/// <summary>
	/// Cache of candidate row ids for the current step; setStep and ClearLevelData empty it so that
	/// getStepAll rebuilds it.
	/// </summary>
	private List<int> stepAll = new List<int>(20);

	public static GuideSystem Instance()
	{	
		if (m_Instance == null)
		{
			m_Instance = new GuideSystem();	
		}
		return m_Instance;
	}
	//启动时初始化保存数据
	public void init()
	{
		// Must be read before receiveGuideEvent, which registers handlers only when it is true.
		m_isOpen = FunctionSwitch.m_isGuide;

		GuideSaveManager.Instance().loadSetp ();

		GuideStateManager.Instance().GameStartInit ();

		// Runs after the saved step is loaded, so the debug step overrides it.
		if (m_isDebug)
		{
			setStep(m_debugID);
		}

		receiveGuideEvent();
		checkGlobal ();		
	}

	public void stopFire()
	{
		if(isFightScene())
		{
			// Queries the role state; firing, or the state whose numeric value is 0, makes the
			// player give up firing.
			if(vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE) == GameDefine.RoleActionType.E_Fire || 
			   (int)vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE) == 0) //为了方便统计单机未死亡状态
			{
				vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
			}		
		}

	}

	public bool isMoveCheck(int step)
	{
		// Only rows with specialType 16 are suppressed, and only while moving in a fight scene;
		// every other type passes.
		int type= guide_manager.Instance().getIntById(step.ToString(),"specialType"); 

		if(type == 16)
		{
			if (Instance().isFightScene () && isMoveIng())  //移动时触发 便不会引导
			{
				return false;			
			}		
		}

		return true;
	}

	public void startGlobal()
	{
		// The reply arrives through the same message event and is handled by noEnemyGlobal,
		// registered in checkGlobal.
		vp_GlobalEvent<GameDefine.MessageType,object>.Send("GlobalMessageType",GameDefine.MessageType.MSG_CHECKENEMYISINSNAPER,"null");
	}

	public void checkGlobal()
	{
		vp_GlobalEvent<GameDefine.MessageType,object>.Register("GlobalMessageType",noEnemyGlobal);		
	}

	public void noEnemyGlobal(GameDefine.MessageType _msgType,object _arg)
	{
		if(_msgType == GameDefine.MessageType.MSG_NOENEMYINSNAPER)
		{
			// Turns the no-enemy reply into an "OutSnipe" guide event so that table rows can react
			// to it.
			vp_GlobalEvent<string , string>.Send("GuideSystemEventName", "OutSnipe", string.Empty); 
		}
	}

	public void playMusic(string name)
	{
		// Both "-1" and empty mean no sound.
		if (name != "-1" && name != string.Empty) 
		{
			AudioMusicManager.PlayEffectForceByID(name, TitleMain.s_audioSource);
		}	
	}

	public static void ShieldTouch()
	{
		// Does nothing when the canvas is absent; the greyShade child is expected under it.
		if (GameObject.Find ("shieldCanvas") != null) 
		{
			GameObject.Find ("shieldCanvas").transform.Find ("greyShade").gameObject.SetActive (true);
		}	
	}

	public static void NoShieldTouch()
	{
		if (GameObject.Find ("shieldCanvas") != null) 
		{
			GameObject.Find ("shieldCanvas").transform.Find ("greyShade").gameObject.SetActive (false);
		}

	}
	/// <summary>
	/// 当前是否正在显示步骤引导
	/// </summary>
	/// <returns><c>true</c>, if guide ing was ised, <c>false</c> otherwise.</returns>
	public bool isGuideIng()
	{
		if(m_guideIsShow)
		{
			return true;
		}
		return false;
	}	

	/// <summary>
	/// 关闭步骤引导
	/// </summary>
	public void closeGuide()
	{
		// CloseGuide is reached only when the flag says a guide is shown, and the flag is cleared
		// first.
		if (isGuideIng ()) 
		{
			m_guideIsShow = false;
			guideAction.CloseGuide();
		}
	}

	/// <summary>
	/// 隐藏正在显示的步骤引导
	/// </summary>
	public void HideGuide(string type,ActionBase action)
	{
		// Hides only in a fight while moving or in the big skill; m_isHideGuide marks the hide so
		// DisableGuide acts later, and the cast must match the show type.
		if (Instance ().isNeedHide())
		{
			switch (type) {
			case "NPCTalkUI":
				{
					m_isHideGuide = true;
					((ActionNPCTalkUI)action).HideGuide();
				}
                    break;
			case "ButtonGuide":
				{
					m_isHideGuide = true;
					((ActionButtonTalkUI)action).HideGuide();
				}
				break;
			default:
				break;
			}							
		}
	}

	public void DisableGuide()
	{
		// Acts once per HideGuide, because the flag is cleared; it dispatches on the current
		// guideAction's ShowType.
		if (m_isHideGuide) 
		{
			m_isHideGuide = false;
			switch (guideAction.ShowType) 
			{
			case "NPCTalkUI":
				{
					((ActionNPCTalkUI)guideAction.actionUI).DisableGuide();
				}
				break;
			case "ButtonGuide":
				{
					((ActionButtonTalkUI)guideAction.actionUI).DisableGuide();
				}
				break;
			default:
				break;
			}	
		}
	}

	public bool isNeedHide()
	{
		// Returns true when either condition holds; m_isMoveHid records which one, and movement
		// wins when both hold.
		if (Instance ().isFightScene ()) 
		{
			if (isMoveIng () || isInBigSkill ()) 
			{
				if (isMoveIng ()) 
				{
					m_isMoveHid = true;
				} 
				else 
				{
					m_isMoveHid = false;			
				}
				return true;
			    			
			}
		}
		return false;
	}

	/// <summary>
	/// 当前是否是战斗场景
	/// </summary>
	/// <returns><c>true</c>, if fight scene was ised, <c>false</c> otherwise.</returns>
	public bool isFightScene()
	{	
		// The scene name must equal "mini_" exactly, and no level result may have been processed
		// yet.
		if (GlobalLevelData.Instance.m_curScene.Equals("mini_") && !m_isNoFight) 
		{
			return true;		
		}

		return false;
	}

	/// <summary>
	/// 当前角色是否正在移动中
	/// </summary>
	/// <returns><c>true</c>, if move ising was ised, <c>false</c> otherwise.</returns>
	public bool isMoveIng()
	{
		// With a single cover position the player cannot move, so this counts as not moving.
		if(CoversManager.Instance.GetPosListCount() == 1)//当前只有一个视角无法移动
		{
			return false;		
		}
		bool leftMove = false;
		if (GameObject.Find ("leftDirection") != null) 
		{
			leftMove = GameObject.Find ("leftDirection").GetComponent<LeftDirectionButtonPress> ().isEnabled();
		}

		bool rightMove = false;
		if (GameObject.Find ("rightDirection") != null) 
		{
			rightMove = GameObject.Find ("rightDirection").GetComponent<RightDirectionButtonPress> ().isEnabled();
		}

		// Reports not moving only when the role is not running and at least one direction button
		// is enabled; if the role runs, or neither button is found or enabled, it reports moving.
		if(vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE) != GameDefine.RoleActionType.E_Run)
		{
			if (rightMove || leftMove) 
			{
				return false;
			}				
		}	

		return true;
	}

	/// <summary>
	/// 当前是否大招中
	/// </summary>
	/// <returns><c>true</c>, if in big skill was ised, <c>false</c> otherwise.</returns>
	public bool isInBigSkill()
	{
		// Expects a "Main Camera" object with an FPSCameraController; its m_IsDeltaShack flag
		// stands for the big skill.
		FPSCameraController mainC=GameObject.Find("Main Camera").GetComponent<FPSCameraController>();

		if (mainC.m_IsDeltaShack) 
		{
			return true;		
		}

		return false;
	}	

	/// <summary>
	/// Clears the level data.
	/// </summary>
	public void ClearLevelData()
	{
		// Emptying both lists rebuilds the candidates on the next event and lets previously
		// triggered rows fire again.
		stepAll.Clear ();
		m_saveTriggerStep.Clear ();
	}

	/// <summary>
	/// Determines whether this instance is in save trigger the specified step.
	/// </summary>
	/// <returns><c>true</c> if this instance is in save trigger the specified step; otherwise, <c>false</c>.</returns>
	/// <param name="step">Step.</param>
	public bool isInSaveTrigger(int step)
	{
		for (int i = 0; i < m_saveTriggerStep.Count; i++) 
		{
			if(m_saveTriggerStep[i] == step)
			{
				return true;			
			}		
		}	
		return false;
	}

	/// <summary>
	/// Shows the guide.
	/// </summary>
	public void ShowGuide()
	{	
		guideAction = new GuideAction (); 		
		guideAction.start (getStep ());
	
	}

	/// <summary>
	/// 设置步骤idstep
	/// </summary>
	/// <param name="step">Step.</param>
	public void setStep(int step)
	{
		stepAll.Clear ();
		m_step = step;	
	}

	/// <summary>
	/// 获得当前引导步骤id
	/// </summary>
	/// <returns>The step.</returns>
	public int getStep()
	{
		return m_step;
	}

	/// <summary>
	/// Gets the step by identifier.
	/// </summary>
	/// <returns>The step by identifier.</returns>
	/// <param name="stepID">Step identifier.</param>
	public static int getStepByID(int stepID)
	{
		// Table rows are keyed 1..num(); returns the ID of the first row whose StepID matches, or
		// -1. Example: if row 3 has StepID 20 and ID 7, passing 20 returns 7.
		for(int i= 1; i < guide_manager.Instance().num()+1; i++)
		{
			int tempStepID = guide_manager.Instance().getIntById(i.ToString(),"StepID"); 
			int tempId = guide_manager.Instance().getIntById(i.ToString(),"ID"); 
			if(tempStepID == stepID)       
			{					
				return tempId;			
			}	
		}		
		return -1;
	}

	/// <summary>
	/// 根据通关结果更新引导步骤
	/// </summary>
	public void GuideLevelPass(bool isPass)
	{
		// Set before the level check, so fight-scene checks stop even when the level differs.
		m_isNoFight = true;
		// Acts only when the current step belongs to the level just finished.
		if (getLevelID () == (int)GlobalLevelData.Instance.levelNum) 
		{			
			closeGuide ();
			if (isPass) 
			{							
				for (int i = 1; i < guide_manager.Instance ().num () + 1; i++) 
				{
					int tempStepID = guide_manager.Instance ().getIntById (i.ToString (), "StepID"); 
					int tempId = guide_manager.Instance ().getIntById (i.ToString (), "ID"); 
					int tempLevel = guide_manager.Instance ().getIntById (i.ToString (), "level"); 

					// Picks the first row in key order whose level exceeds the finished one and
					// saves it; after level 2, the first row with level 3 or more wins. If no row
					// qualifies, the step is left unchanged.
					if (tempLevel > (int)GlobalLevelData.Instance.levelNum) {
						setStep (tempId);
						GuideSaveManager.Instance ().saveStep ();					
						return ;
					}	
				}			
			} 
			else 
			{
				// On failure, the saved step is reloaded, discarding steps reached during the
				// level.
				GuideSaveManager.Instance().loadSetp ();
			}		
		}	
	}

	/// <summary>
	/// 获得当前步骤的类别
	/// </summary>
	/// <returns>The special type.</returns>
	public int getSpecialType()
	{
		// These getters read the current step's row, using m_step directly as the row key.
		return guide_manager.Instance().getIntById(ConstStringTable.GetNumIntern(getStep()),"specialType"); 	
	}
	
	public int getGoID()
	{
		return guide_manager.Instance().getIntById(ConstStringTable.GetNumIntern(getStep()),"GoID"); 	
	}
	public int getStepID()
	{
		return guide_manager.Instance().getIntById(ConstStringTable.GetNumIntern(getStep()),"StepID"); 	
	}

	/// <summary>
	/// 获得当前步骤所在的关卡
	/// </summary>
	/// <returns>The level I.</returns>
	public int getLevelID()
	{
		return guide_manager.Instance().getIntById(ConstStringTable.GetNumIntern(getStep()),"level"); 	
	}

	/// <summary>
	/// 当前步骤是否进行保存
	/// </summary>
	/// <returns><c>true</c>, if save was ised, <c>false</c> otherwise.</returns>
	public bool isSave()
	{
		// Only the exact value "save" counts.
		string result = guide_manager.Instance().getIDByString(getStep(),"saveState"); 
		if (result == "save") 
		{
			return true;		
		}
		return false;
	}

	private void GuideSystemStateName(string name, string arg)
	{
		// Only the first '|' part is used; unknown names are ignored.
		string[] args=arg.Split ('|');

		switch (name) 
		{
		case "State_JerricanBomb":
			{
					GuideStateManager.Instance().AddJerricanBomb(args[0]);
				break;
			}
		case "State_BillboardCanDrop":
			{
					GuideStateManager.Instance().AddBillboardCanDrop(args[0]);
				break;
			}
		case "State_enemyDie":
			{
					GuideStateManager.Instance().AddEnemyDie(args[0]);
				break;
			}
		default:
			break;
		}	
	}

	/// <summary>
	/// 对接游戏事件激活引导	
	/// </summary>
	/// <param name="name">名字.</param>
	/// <param name="arg">参数.</param>
	private void GuideSystemEventName(string name, string arg)    
	{
		// Uses the LogicType of the step that is current when the event arrives; other values do
		// nothing.
		LogicType = guide_manager.Instance().getIntById(ConstStringTable.GetNumIntern(getStep()),"LogicType");   

		switch (LogicType) 
		{
		case 1:
			{
				// LogicType 1 steps never count as showing, so they cannot block later matches.
				m_guideIsShow = false;
				GuideStartEvent(name,arg);

			}		
			break;

		case 2:
			{
				// While a LogicType 2 guide shows, events only test its close condition; start
				// conditions are tested only when nothing shows.
				if(m_guideIsShow)
				{
					GuideFinishEvent(name,arg);					
				}
				else
				{				
					GuideStartEvent(name,arg);

				}
				break;
			}	
		}
	}
	private void GuideStartEvent(string name,string arg)
	{
		// The key is name, arg and step concatenated; the same combination arriving twice in a row
		// returns here.
		this.checkEventStr.Clear ();
		this.checkEventStr.Append (name);
		this.checkEventStr.Append (arg);
		this.checkEventStr.Append (getStep ());
		
		if (this.checkEventStr.GetStringNonAlloc().Equals (this.originEventStr.GetStringNonAlloc())) 
		{
			return ;		
		}

		this.originEventStr.Clear ();
		this.originEventStr.Append (name);
		this.originEventStr.Append (arg);
		this.originEventStr.Append (getStep ());

		// Candidates are tested in table order, and the loop stops at the first match.
		m_allStep= getStepAll ();  

		for(int i = 0; i < m_allStep.Count; i++)
		{
			if (isShowGuide(name,arg, m_allStep[i]) ) 
			{			
				DataReportManager.instance.guideRecord (m_allStep[i]);

				// Recording the row keeps it out of later candidate lists unless its specialType
				// is 15.
				m_saveTriggerStep.Add (m_allStep[i]);

				int nextStep = guide_manager.Instance().getIntById(ConstStringTable.GetNumIntern(m_allStep[i]),"GoID"); 
				//跳转步骤
				guideNext (nextStep);

				int LogicType = guide_manager.Instance().getIntById(ConstStringTable.GetNumIntern(getStep()),"LogicType");   
				int type= guide_manager.Instance().getIntById(ConstStringTable.GetNumIntern(getStep()),"specialType"); 

				SpecialTypeFun(type);

				if(LogicType == 2)
				{
					// GIVEUPFIRE is sent 0.1 s later through the timer, not immediately.
					TimerUtil.In(0.1f, stopFire);
					m_lastEventName = name;

					m_guideIsShow = true;
					vp_GlobalEvent<int>.Send("GuideButtonUnblock", getStep());   //如果是按钮引导允许按钮进行点击引导
					ShowGuide ();				
				}
				break;
			}
		}	
	}

	/// <summary>
	/// 判断当前游戏事件是否符合登录的条件
	/// </summary>
	/// <returns><c>true</c>, if event ok was ised, <c>false</c> otherwise.</returns>
	/// <param name="name">Name.</param>
	/// <param name="arg">Argument.</param>
	/// <param name="step">Step.</param>
	public bool isEventOk(string name,string arg,int step)
	{
		bool result=false;

		string[] args = null;
		if (!dics.TryGetValue (arg, out args)) 
		{
			args=arg.Split ('|');			
			dics[arg] = args;

		} 

		string myKey = guide_manager.Instance().getIDByString(step,"EventID");  
		string myVal = guide_manager.Instance().getIDByString(step,"EventIDArg1");  
		string myVal2 = guide_manager.Instance().getIDByString(step,"EventIDArg2");
		string myVal3 = guide_manager.Instance().getIDByString(step,"EventIDArg3");
		// The expected arg is Arg1 plus "|Arg2" when Arg2 is non-empty, otherwise plus "|Arg3"
		// when Arg3 is non-empty; for example, Arg1 "a", Arg2 "", Arg3 "c" gives "a|c".
		string myvals = myVal;

		if (myVal2 != string.Empty)   
		{
			myvals+= "|" + myVal2;	
		}			
		else if(myVal3!= string.Empty)  
		{
			myvals+= "|" + myVal3;	
		}

		// The name must equal EventID; an empty EventID accepts any event.
		if(myKey == name)
		{
			switch (myKey) 
			{
				case "BloodZonePrecent":
				{
					if (args [0] == myVal) 
					{
						// Passes when the first part equals Arg1 and the second, as an integer,
						// lies in [Arg2, Arg3] inclusive; with 30 and 50, "x|40" passes and "x|51"
						// fails.
						if (int.Parse(args [1])  >= int.Parse(myVal2) && int.Parse(args [1]) <= int.Parse(myVal3)) 
						{  
							result = true;
						}	
					}
				}
					break;
				default:
				{
					if (arg == myvals)
					{
						result = true;
					}
				}
					break;
			}			
		}
		else if(myKey == string.Empty)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// 判断当前游戏状态值是否符合要求
	/// </summary>
	/// <returns><c>true</c>, if state ok was ised, <c>false</c> otherwise.</returns>
	/// <param name="step">Step.</param>
	public bool isStateOk(int step)
	{
		bool result=false;

		// StateID selects the check and StateID1 is its parameter; empty passes, and an unknown id
		// fails.
		string type = guide_manager.Instance().getIDByString(step,"StateID");

		string val = guide_manager.Instance().getIDByString(step,"StateID1");  

		switch(type)
		{	
			case "":
			{
				result = true;
			}
				break;
			case "State_JerricanBomb":
				{
					// These three pass only while GuideStateManager reports false for val;
					// GuideSystemStateName is the handler here that adds such entries.
					if(GuideStateManager.Instance().isJerricanBomb(val) == false)
					{
						result = true;
					}

				}		
				break;
			case "State_BillboardCanDrop":		
				{
					if(GuideStateManager.Instance().isBillboardCanDrop(val) == false)
					{
						result = true;
					}

				}
				break;
			case "State_enemyDie":			
				{
					if(GuideStateManager.Instance().isEnemyDie(val) == false)
					{
						result = true;					
					}
				}
				break;	
			case "State_LevelUpWpn":
				{
					if(GuideStateManager.Instance().isLevelUpWpn == 1) 
					{
						result = true;					
					}			
				}
				break;
			case "yet_send_diamond":
				{
					// Needs both the manager flag at 1 and a parameter of 1.
					if(GuideStateManager.Instance().isYetSendDiamond1 == 1 && int.Parse(val) == 1) 
					{
						result = true;					
					}				
				}
				break;
			case "State_is_have_snipe":
				{
					result = GuideStateManager.Instance().getIsHaveSnipe();
				}
				break;
			case "State_is_wpn_star":
				{
					result = GuideStateManager.Instance().getIsWpnStar();	
				}
				break;
			case "State_is_levelUp_equip":
				{
					if(GuideStateManager.Instance().isLevelUpEquip == 1) 
					{
						result = true;					
					}				
				}
				break;
			case "SelectModeOver":
				{
					if (GuideStateManager.Instance ().isSelectModeOver) 
					{
						result = true;
					}
				}
				break;
			case "State_haveGoldAK":
				{
					result = GuideStateManager.Instance().isHaveYellowAK();	
					// For this and the similar cases below, a parameter of "no" inverts the check.
					if (val == "no")		
					{
						result = !result;
					}
				}
				break;
			case "State_haveGoldBLT":
				{
					result = GuideStateManager.Instance().isHaveYellowM82A1();	
					if (val == "no")		
					{
						result = !result;
					}
				}
				break;
			case "State_haveFeng":
				{
					result = GuideStateManager.Instance().isHaveFQGift();	
					if (val == "no")		
					{
						result = !result;
					}
				}
				break;
			case "State_haveLong":
				{
					result = GuideStateManager.Instance().isHaveDRAGON();		
					if (val == "no")		
					{
						result = !result;
					}
				}
				break;
			case "State_IsAssistAaim":	
				{
					result = PlayerDataManager.GetInstance ().m_SaveIsAssistAaim; 
					if (val == "no")		
					{
						result = !result;
					}
				}
				break;
			case "max_level":
				{
					// Passes only when the parameter equals the saved max level.
					if (int.Parse (val) == SaveManager.Instance.GetMaxLevel ()) 
					{
						result = true;
					}
				}
				break;
			case "State_skill_is_CD":
				{	
					result = GuideStateManager.Instance().isSkillCD();
				}
				break;

			case "state_canLeftCover":
				{	
					result = GuideStateManager.Instance().canLeftCoverMove();
				}
				break;

			case "state_canRightCover":
				{	
					result = GuideStateManager.Instance().canRightCoverMove();
				}
				break;
			default:
				break;
		}		
		return result;	
	}

	public bool isShowGuide(string name, string arg, int step)
	{
		// Evaluated left to right, so the state and movement checks run only after the event
		// matches.
		if ( isEventOk (name,arg,step) && isStateOk(step) && !m_guideIsShow && isMoveCheck (step))
		{
		    return true;		
		}  
		return false;
	}

	/// <summary>
	/// 获得当前接受事件的所有步骤
	/// </summary>
	/// <returns>The step all.</returns>
	public List<int> getStepAll()
	{
		// A non-empty cache is returned as is, even if m_saveTriggerStep changed since; it is
		// rebuilt only after setStep or ClearLevelData empties it.
		if (stepAll.Count > 0)
		{
			return stepAll;
		}

		for(int i= 1; i < guide_manager.Instance().num()+1; i++)
		{
			string key = ConstStringTable.GetNumIntern(i);
			int tempStep = guide_manager.Instance().getIntById(key,"StepID");  
			int tempID = guide_manager.Instance().getIntById(key,"ID");  
			int type= guide_manager.Instance().getIntById(key,"specialType"); 
			// Several rows can share a StepID; rows not yet triggered, and type 15 rows even after
			// triggering, become candidates.
			if(tempStep == getStepID())       
			{	
				if(type == 15 || !isInSaveTrigger(tempID))
				{
					stepAll.Add(tempID);						
				}
			}
		}	

		return stepAll;
	}

	/// <summary>
	/// 跳转到下一个步骤
	/// </summary>
	/// <param name="StepID">Step I.</param>
	public void guideNext(int StepID)  
	{
		// The first row in key order with a matching StepID becomes current; if none matches, the
		// step is unchanged and nothing is saved.
		for(int i= 1; i < guide_manager.Instance().num()+1; i++)
		{
			string key = ConstStringTable.GetNumIntern(i);
			int tempID = guide_manager.Instance().getIntById(key,"ID");  
			int tempStepID = guide_manager.Instance().getIntById(key,"StepID");  
			if(StepID == tempStepID)       
			{	
				setStep(tempID);
			    // isSave reads the row that setStep just made current.
			    if(isSave())
				{
					GuideSaveManager.Instance().saveStep();                                                               
			    }
				break;
			}
		}
	}

	/// <summary>
	/// 处理一些特殊的类别 例如要向玩家动态发放数据等
	/// </summary>
	/// <param name="type">Type.</param>
	public void SpecialTypeFun(int type)
	{
		// Applied on entering the destination step. Types 401–403 grant one item whose id equals
		// the type when the player has none, and 401 and 402 also set the grenade flag.
		switch (type) 
		{
			case 1:
				{
					m_level1BossIsShow = true;
				}
					break;
			case 2:
				{
				  PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_God; //无敌
				}
					break;
			case 8: //开启瞄准
				{
					vp_GlobalEvent<bool>.Send(EventName.SET_ZHUNXIN, true);			
				}
				break;
			case 9: //关闭瞄准
				{
					vp_GlobalEvent<bool>.Send(EventName.SET_ZHUNXIN, false);			
				}
				break;
			case 14 :
				{
					startGlobal();
				}
				break;
			case 401:
			case 402:
			{
				m_grenadeGuide = true;
				if (ItemManager.instance.getItemNumById (type) <= 0) 
				{	
					ItemManager.instance.AddItem (type, 1);	
					vp_GlobalEvent.Send (EventName.PLAYERDATACHANGE);         
				}
			}
				break;
			case 403:
			{
				if (ItemManager.instance.getItemNumById (type) <= 0) 
				{	
					ItemManager.instance.AddItem (type, 1);	
					vp_GlobalEvent.Send (EventName.PLAYERDATACHANGE);         
				}
			}
				break;
			case 21:
			{
				vp_GlobalEvent<bool>.Send(EventName.SET_HAND, false);			
			}
				break;
			default:{
				
				}
				break;
		}	
	}
	/// <summary>
	/// 执行引导结束后的步骤
	/// </summary>
	public void SpecialTypeFunEnd()
	{
		// Reads the current step's specialType; only 13 has an end action.
		int type= Instance().getSpecialType();

		switch (type) 
		{
			case 13 :
			{	
				vp_GlobalEvent<bool>.Send(EventName.UPDATE_BACK_HAND, true);		
			}
			break;
			default :
			{	
				
			}
			break;
		}

	}
	/// <summary>
	/// 对走完全部引导后的操作
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="arg">Argument.</param>
	private void GuideFinishEvent(string name,string arg)
	{	
		// Closes only when name and arg both exactly equal the current row's closeUIEvent and
		// closeUIEventArg1.
		string myKey = guide_manager.Instance().getIDByString(getStep(),"closeUIEvent");
		string myVal = guide_manager.Instance().getIDByString(getStep(),"closeUIEventArg1");

		if (name == myKey && arg == myVal) 
		{
			SpecialTypeFunEnd ();

			m_guideIsShow = false;
			guideAction.CloseGuide();
			// Announces "NowGuideFinish" on the same guide event with the flag already cleared, so
			// rows keyed on it can start.
			vp_GlobalEvent<string , string>.Send("GuideSystemEventName", "NowGuideFinish", string.Empty);
		}  

	}

	/// <summary>
	/// 接受到触发的游戏事件
	/// </summary>
	private void receiveGuideEvent()
	{
		// When guides are off, nothing registers and every guide event is ignored.
		if (m_isOpen) 
		{
			vp_GlobalEvent<string, string>.Register ("GuideSystemEventName", GuideSystemEventName);
			vp_GlobalEvent<string, string>.Register ("GuideSystemStateName", GuideSystemStateName);
			vp_GlobalEvent<GameObject>.Register (EventName.GETFIRSTGRENADE, ReceiveGrenade);
			vp_GlobalEvent<GameObject>.Register (EventName.GETFIRSTWEAKSPOT, ReceiveWeakSpot);
		}

	}

	private void ReceiveGrenade(GameObject _obj)
	{
		// Only stored here; GetFirstGrenade returns it.
		m_firstEnemyGrenade = _obj;
	}

	private void ReceiveWeakSpot(GameObject _obj)
	{
		m_firstWeakSpot = _obj;
	}

	public GameObject GetFirstGrenade()
	{
		return m_firstEnemyGrenade;
	}

	public GameObject GetFirstWeakSpot()
	{
		return m_firstWeakSpot;
	}

	private void OnDestory()
	{

		// Mirrors the registration in receiveGuideEvent under the same switch.
		if (m_isOpen) 
		{
			vp_GlobalEvent<string, string>.Unregister ("GuideSystemEventName", GuideSystemEventName);
			vp_GlobalEvent<string, string>.Unregister ("GuideSystemStateName", GuideSystemStateName);
			vp_GlobalEvent<GameObject>.Unregister (EventName.GETFIRSTGRENADE, ReceiveGrenade);
			vp_GlobalEvent<GameObject>.Unregister (EventName.GETFIRSTWEAKSPOT, ReceiveWeakSpot);
		}
	}
}
