/*
 * Drives one role's animation actions from queued events. Awake builds one instance of each action
 * class around the shared Animator and RoleController and subscribes to global events. Events
 * addressed to this role's m_RoleID go into a queue whose front is m_EventID. Each frame Update
 * ticks every action, checks the active ones against the StateData transition table for the front
 * event, ends the active actions the table names and starts their follow-up actions, then drops
 * the front event. Animation event callbacks on this component feed more events back into the same
 * queue or open result popups.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ActionManager : MonoBehaviour
{
    public Animator m_animator;

    private ActionFire m_actFire;
    private ActionIdle m_actIdle;
    private ActionGrendeAim m_actGrendeAim;
    private ActionGrendeFire m_actGrendeFire;
    private ActionRun m_actRun;
    private ActionSlide m_actSlide;
    private ActionCrouch m_actCrouch;
    private ActionDead m_actDead;
    private ActionReload m_actReload;
    private ActionRPGAim m_actRPGAim;
    private ActionRPGFire m_actRPGFire;
	private ActionSwap	m_actSwap;
	private ActionVictory	m_actVictory;
	private ActionUpIdle m_actUpIdle;
    private ActionUpEmpty m_actUpEmpty;
    private ActionCall m_ActionCall;
    private ActionSkill m_ActionSkill;
    private ActionSceneRun m_ActionSceneRun;
    private ActionHitHeavy m_actHitHeavy;
    /// <summary>
    /// Role this component answers to; events for any other role ID are ignored. It is copied into
    /// every action once in Init, so a later change here does not reach them.
    /// </summary>
    public int m_RoleID;
    public RoleController m_RoleController;
    /// <summary>
    /// Front of m_EventList, or Event_Empty once the queue drains. The transition lookup in
    /// CheckList and ActList keys on this value.
    /// </summary>
    public GameDefine.ActionEvent m_EventID;

    
    bool m_IsFire = false;


    /// <summary>
    /// Every action in the order it is ticked and matched each frame; this order decides which
    /// active action's table rows are handled first.
    /// </summary>
    List<BaseAction> m_ActionList = new List<BaseAction>();

    /// <summary>
    /// Result of the last CheckList that ran in Update. It is only reassigned while some action is
    /// active, so with no active action it keeps the previous frame's value.
    /// </summary>
    public bool m_AllowAct = true;

    /// <summary>
    /// Pending events for this role, oldest first; Update drops one per frame whether or not it
    /// caused a transition.
    /// </summary>
    List<GameDefine.ActionEvent> m_EventList = new List<GameDefine.ActionEvent>();

    /// <summary>
    /// Whether dying may offer a revive; set true in Init and cleared by the NO_REBORN event.
    /// </summary>
    bool m_reborn = true;

    void Awake()
    {
        Init();
    }

    void Init()
    {
        // Init clears the game-over flag; while it is set, EventReceve drops every event for this
        // role.
        PlayerDataManager.GetInstance().m_IsGameOver = false;
        m_animator = GetComponent<Animator>();
        m_RoleController = GetComponent<RoleController>();
        m_actFire = new ActionFire(m_animator);
        m_actIdle = new ActionIdle(m_animator);
        m_actGrendeAim = new ActionGrendeAim(m_animator);
        m_actGrendeFire = new ActionGrendeFire(m_animator);
        m_actRun = new ActionRun(m_animator);
        m_actSlide = new ActionSlide(m_animator);
        m_actCrouch = new ActionCrouch(m_animator);
        m_actDead = new ActionDead(m_animator);
        m_actReload = new ActionReload(m_animator);
        m_actRPGAim = new ActionRPGAim(m_animator);
        m_actRPGFire = new ActionRPGFire(m_animator);
		m_actSwap = new ActionSwap(m_animator);
		m_actVictory = new ActionVictory(m_animator);
        m_actUpIdle = new ActionUpIdle(m_animator);
        m_ActionCall = new ActionCall(m_animator);
        m_ActionSkill = new ActionSkill(m_animator);
        m_ActionSceneRun = new ActionSceneRun(m_animator);
        m_actHitHeavy = new ActionHitHeavy(m_animator);

        // Idle and upper idle are started here, before the loop below hands the controller to
        // every action, so they need it set first.
        m_actUpIdle.m_RoleController = m_RoleController;
        m_actIdle.m_RoleController = m_RoleController;

        m_actUpIdle.OnStart();
        m_actIdle.OnStart();

        m_ActionList.Add(m_actIdle);
        m_ActionList.Add(m_actFire);
        m_ActionList.Add(m_actGrendeAim);
        m_ActionList.Add(m_actGrendeFire);
        m_ActionList.Add(m_actRun);
        m_ActionList.Add(m_actSlide);
        m_ActionList.Add(m_actCrouch);
        m_ActionList.Add(m_actDead);
        m_ActionList.Add(m_actReload);
        m_ActionList.Add(m_actRPGAim);
        m_ActionList.Add(m_actRPGFire);
		m_ActionList.Add(m_actSwap);
		m_ActionList.Add(m_actVictory);
        m_ActionList.Add(m_actUpIdle);
        m_ActionList.Add(m_ActionCall);
        m_ActionList.Add(m_ActionSkill);
        m_ActionList.Add(m_ActionSceneRun);
        m_ActionList.Add(m_actHitHeavy);

        for (int i = 0; i < m_ActionList.Count; i++)
        {
            m_ActionList[i].m_RoleID = m_RoleID;
            m_ActionList[i].m_RoleController = m_RoleController;
        }
        
        // ROLEACTIONDIR and both action channels filter by role ID in their handlers. Every
        // subscription made here has its twin in UnregisterAll.
        RegisterAll1();
        m_reborn = true;
    }

    public void RegisterAll1()
    {
        vp_GlobalEvent<float, int>.Register(EventName.ROLEACTIONDIR, EventSetRoleDir);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Register(EventName.ACTIONEVENT, EventReceve);
        // Upper-body events use the same handler, so both kinds share one queue and one transition
        // table.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Register(EventName.UPACTIONEVENT, EventReceve);
        vp_GlobalEvent.Register(EventName.NO_REBORN, NoReborn);
        vp_GlobalEvent.Register(EventName.COUNTDOWNEND, PvpDelayReborn);
    }

    void OnDestroy()
    {
        // Unsubscribes before the actions are torn down, so global events stop reaching this
        // component.
        UnregisterAll();
        for (int i = 0; i < m_ActionList.Count; i++)
        {
            m_ActionList[i].OnDestory();
        }
    }

    void EventSetRoleDir(float _dir, int _roleID)
    {
        if (_roleID == m_RoleID)
        {
            m_animator.SetFloat("Dir", _dir);
        }
    }

    void UnregisterAll()
    {
        vp_GlobalEvent<float, int>.Unregister(EventName.ROLEACTIONDIR, EventSetRoleDir);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Unregister(EventName.ACTIONEVENT, EventReceve);
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Unregister(EventName.UPACTIONEVENT, EventReceve);
        vp_GlobalEvent.Unregister(EventName.NO_REBORN, NoReborn);
        vp_GlobalEvent.Unregister(EventName.COUNTDOWNEND, PvpDelayReborn);
    }

    // Use this for initialization
    void Start()
    {

    }

    void AniGrenadeFireEnd()
    {
        // Crouch is requested only while layer 0 is in the FireGrenadeTree state; otherwise the
        // event is ignored.
        if(m_animator.GetCurrentAnimatorStateInfo(0).IsName("FireGrenadeTree"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
        }
    }

    void AniEventAimBegin()
    {

    }
    void AniEventFireBegin()
    {
        m_animator.SetFloat("FireSpeed", 1f*4);
    }
    void AniEventCrouchBegin()
    {

    }

    void AniEventReloadBegin()
    {

    }

    void AniEventReloadEnd()
    {

    }

    void AniAvatarCallEnd()
    {

        // After game over, no crouch is requested when the call animation ends.
        if (!PlayerDataManager.GetInstance().m_IsGameOver)
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
        }
    }

    void AniEventRPGAimEnd()
    {
        // Lets ActList end the RPG aim through a C_NO or C_Allow row; until this animation event,
        // such rows make ActList return early.
        m_actRPGAim.m_IsCanChange = true;
    }

    void AniEventRPGFireEnd()
    {

    }

	public virtual void AniEventStandEnd()
	{
	}

    public void AniGrenadeAimEnd()
    {

    }

    public virtual void AniGrenadeFire()
    {
    }
    public void GrenadeThrowOut()
    {
        // Same gate as the RPG aim: a normal-ending row can end grenade fire only after the throw
        // event.
        m_actGrendeFire.m_IsCanChange = true;
    }

    public virtual void AniEventFireEnd()
    {
        
    }


    public virtual  void AniEventSucessEnd()
    {
        // Endless mode builds its own success screen; every other mode opens the shared success
        // board through a global event.
        if (GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_Infinite)
        {
            vp_GlobalEvent.Send(EventName.POPSUCESSBOARD);
        }
        else
        {
            BattleUIManager.Instance.CreateEndlessSuccess();
        }
    }

    void NoReborn()
    {
        m_reborn = false;
    }

    public virtual void AniEventDieEnd()
    {
        // PVP deaths are not handled here; revival there comes from the COUNTDOWNEND event.
        if (GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_PVP)
        {
            // Each revive spends one of m_DeadNum. For example, with 2 left, two deaths open the
            // revive popup and the third ends the battle, as does any death after NO_REBORN.
            if (m_reborn && m_RoleController.m_DeadNum > 0)
            {
                m_RoleController.m_DeadNum--;
                if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
                {
                    PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_PVPRebon, true);
                }
                else
                {
                    PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_ReBorn, true);
                }
            }
            else
            {
                //主角死亡结算复活点
                if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
                {
                    DataReportManager.instance.Levelcrop();
                    DataReportManager.instance.Gunchange();
                }
                PlayerDataManager.GetInstance().BattleOver();
                // Golden levels end the battle without the fail board.
                if (!GlobalLevelData.Instance.IsGolden())
                {
                    vp_GlobalEvent.Send(EventName.POPFAILBOARD);
                }

            }
        }
    }

    public virtual void AniEventSwapEnd()
    {
        // Swap end returns the upper body to idle.
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_UpIdle, m_RoleID);
    }

    public virtual void AniEventCrouchEnd()
	{
    }

    public virtual void AniEventThrowEnd()
    {
    }

    public virtual void ThrowGrenades()
    {

    }


    // Update is called once per frame
    void Update()
    {

        //只有小虚拟人可以输入
        if (m_RoleID == 11&&FunctionSwitch.m_isDebug)
        {
            // Keyboard input is read only for role ID 11, and only when FunctionSwitch.m_isDebug
            // is set.
            Controll();
        }

        // Every action is ticked, but the first active action whose matching table row has
        // condition 0 stops the loop. Later actions then miss their Update this frame, and no
        // transition runs.
        for (int i = 0; i < m_ActionList.Count; i++)
        {
            m_ActionList[i].Update();

            if (m_ActionList[i].m_Act)
            {
                m_AllowAct = CheckList(m_ActionList[i]);
                if (!m_AllowAct)
                {
                    break;
                }
            }
        }

        // Both scratch lists are rebuilt each frame. They gather every table row that pairs the
        // current event with an active action, in m_ActionList order.
        if (m_AllowAct)
        {
            ActionList.Clear();
            ActionIndexList.Clear();
            for (int i = 0; i < m_ActionList.Count; i++)
            {
                if (m_ActionList[i].m_Act)
                {
                    ActList(m_ActionList[i]);
                }
            }
            ActList();
        }

        // One event is consumed per frame, so a burst of three events takes three frames;
        // m_EventID moves to the next event or to Event_Empty.
        if (m_EventList.Count > 0)
        {
            m_EventList.RemoveAt(0);
            if (m_EventList.Count > 0)
            {
                m_EventID = m_EventList[0];
            }
            else
            {
                m_EventID = GameDefine.ActionEvent.Event_Empty;
            }
        }
    }

    /// <summary>
    /// Queues an event only for this role and never after game over. m_EventID keeps pointing at
    /// the oldest queued event, not the newest.
    /// </summary>
    public void EventReceve(GameDefine.ActionEvent _eventID, int _roleID)
    {

        if (PlayerDataManager.GetInstance().m_IsGameOver)
            return;

        if (_roleID == m_RoleID)
        {
            m_EventList.Add(_eventID);
            m_EventID = m_EventList[0];
        }
    }

    /// <summary>
    /// 判断动作队列     能否执行
    /// 因为动作队列       先按照动作的優先级      执行一遍的
    /// </summary>
    /// <param name="_Action"></param>
    /// <returns></returns>
    public bool CheckList(BaseAction _Action)
    {
        // Only the first row that matches the current event and this action's type counts.
        // Condition 0 blocks; anything else allows, and no matching row also allows.
        for (int i = 0; i < StateData.GetInstance().m_EventList.Count; i++)
        {

            if (StateData.GetInstance().m_EventList[i] == (int)m_EventID && StateData.GetInstance().m_ActionList[i] == (int)_Action.m_ActionType)
            {
                // 当前事件没有执行的，禁止执行
                if ((int)StateData.GetInstance().m_ConditionIDList[i] == (int)0)
                {
                    return false;
                }
                return true;
            }

        }
        return true;
    }



    //存储返回的动作索引号
    List<int> ActionIndexList = new List<int>();
    //存储动作列表
    List<BaseAction> ActionList = new List<BaseAction>();


    /// <summary>
    /// Unlike CheckList, every matching row is collected, so one action can contribute several
    /// transitions. Index i of ActionIndexList pairs with index i of ActionList.
    /// </summary>
    public void ActList(BaseAction _Action)
    {
        for (int i = 0; i < StateData.GetInstance().m_EventList.Count; i++)
        {
            if (StateData.GetInstance().m_EventList[i] == (int)m_EventID && StateData.GetInstance().m_ActionList[i] == (int)_Action.m_ActionType)
            {
                ActionIndexList.Add(i);
                ActionList.Add(_Action);
            }
        }
    }

    /// <summary>
    /// Applies the collected rows in order. C_NO and C_Allow end the action normally only if it can
    /// change; otherwise processing stops. C_Force and C_Break end it as a break, C_Reject stops
    /// processing, and any other condition ends nothing. Each row not stopped then starts its
    /// m_EndActionList entry. For example, a row pairing Event_Run with active idle under C_Allow
    /// ends idle with T_End and then starts the run action.
    /// </summary>
    public void ActList()
    {
        for (int i = 0; i < ActionIndexList.Count; i++)
        {
            int index = ActionIndexList[i];
            //判断是否可执行
            switch (StateData.GetInstance().m_ConditionIDList[index])
            {
                case GameDefine.ConditiopnID.C_NO:
                case GameDefine.ConditiopnID.C_Allow:
                    if (ActionList[i].m_IsCanChange)
                    {
                        ActionList[i].OnEnd(GameDefine.ActionEndType.T_End);
                    }
                    else
                    {
                        // Returning skips this row and every later row, including their follow-up
                        // actions.
                        return;
                    }
                    break;
                case GameDefine.ConditiopnID.C_Force:
                    ActionList[i].OnEnd(GameDefine.ActionEndType.T_Break);
                    break;
                case GameDefine.ConditiopnID.C_Break:
                    ActionList[i].OnEnd(GameDefine.ActionEndType.T_Break);

                    break;
                case GameDefine.ConditiopnID.C_Reject:
                    return;
            }


            ActByActionID(StateData.GetInstance().m_EndActionList[index]);
        }
    }

    /// <summary>
    /// Each listed action whose type equals the given type receives it through its
    /// EventActionReceve.
    /// </summary>
    public void ActByActionID(GameDefine.RoleActionType _actionID)
    {

        for (int i = 0; i < m_ActionList.Count; i++)
        {
            if (m_ActionList[i].m_ActionType == _actionID)
            {
                m_ActionList[i].EventActionReceve(_actionID, m_RoleID);
            }
        }
    }

    /// <summary>
    /// Keyboard shortcuts mostly turn straight into action events for this role; a few send UI,
    /// scene or guide messages instead.
    /// </summary>
    public virtual void Controll()
    {
        if (Input.GetKeyDown("a"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Run, m_RoleID);
        }

		if(Input.GetKeyDown("c"))
		{
			LeaseWeaponData  missedKillWeapondata=WeaponDataManager.instance.GetMaxCeWithLeaseWeapon();
			if(missedKillWeapondata!=null)
			{
				int id=WeaponStarManager.Instance.GetWeaponID(missedKillWeapondata.wpnStarID);
				int stars=	WeaponStarManager.Instance.GetWeaponStar(missedKillWeapondata.wpnStarID);					
				// Weapon ID is scaled by 1000 plus 40; id 7 gives 7040.
				int iWpnID = id*1000+40;
   				vp_GlobalEvent<int,int,int>.Send(EventName.SENDGUIDEAWARD,1,iWpnID,stars);
			}
			else 
			{		
				vp_GlobalEvent<int,int,int>.Send(EventName.SENDGUIDEAWARD,1,1106040,3);
			}
		}

        if (Input.GetKeyDown("d"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Crouch, m_RoleID);
        }
        if (Input.GetKeyUp("e"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, m_RoleID);
        }
        if (Input.GetKeyDown("f"))
        {
            if(!GameModeManager.Instance.IsVehicleMode())
            {
                // On press, the first fire event goes to the upper-body channel through TimerUtil
                // with zero delay. While m_IsFire stays set, the block below also sends a fire
                // event on the action channel every frame until the key is released.
                float time = 0f;
                float delaytime = 0.08f;
                SendMessageDelay(GameDefine.ActionEvent.Event_Fire, time);
                time += delaytime;
                m_IsFire = true;
            }
            else
            {
                vp_GlobalEvent.Send(EventName.TURRET_FIRE_F);
            }
            
        }
        else if (Input.GetKeyUp("f"))
        {
            if (!GameModeManager.Instance.IsVehicleMode())
            {
                m_IsFire = false;
                vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Idle, m_RoleID);
            }
            else
            {
                vp_GlobalEvent.Send(EventName.GIVEUPFIRE);
            }
        }

        if (m_IsFire)
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Fire, m_RoleID);

        }

        if (Input.GetKeyDown("g"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_GrendeAim, m_RoleID);
        }

        if (Input.GetKeyDown("h"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_SceneRun, m_RoleID);
        }
        if (Input.GetKeyDown("j"))
        {
            // Loads the effect and spawns it five units above the role, with the role's rotation.
            GameObject sweep = Resources.Load("effect/GoldEffect3D") as GameObject;
           sweep = GameObject.Instantiate(sweep, this.gameObject.transform.position + transform.up*5, this.gameObject.transform.rotation) as GameObject;

        }
        if (Input.GetKeyDown("m"))
        {
            BattleUIManager.Instance.ShowTips("z_zuanshi", "获得xxxx  X5");
        }
        if (Input.GetKeyUp("n"))
        {
            vp_GlobalEvent.Send(EventName.NEWLEVEL);
        }

        if (Input.GetKeyUp("o"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Dead, m_RoleID);
        }

        if (Input.GetKeyUp("p"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Reborn, m_RoleID);
        }
        if (Input.GetKeyUp("q"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Swap, m_RoleID);
        }
        if (Input.GetKeyDown("r"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_RPGAim, m_RoleID);
        }
        if (Input.GetKeyDown("s"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Slide, m_RoleID);
        }
        if (Input.GetKeyDown("t"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_RPGFire, m_RoleID);
        }
        if (Input.GetKeyUp("u"))
        {
            vp_GlobalEvent<GameDefine.MessageType, object>.Send("GlobalMessageType", GameDefine.MessageType.MSG_SCENECHANGE, 2);
        }

        if (Input.GetKeyUp("v"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Victory, m_RoleID);
        }

        if (Input.GetKeyUp("w"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, GameDefine.ActionEvent.Event_Reload, m_RoleID);
        }

        if (Input.GetKeyUp("x"))
        {
            vp_GlobalEvent<GameDefine.MessageType, object>.Send("GlobalMessageType", GameDefine.MessageType.MSG_CHECKENEMYISINSNAPER,"null");
        }

        if (Input.GetKeyUp("y"))
        {
            vp_GlobalEvent<GameDefine.MessageType, object>.Send("GlobalMessageType", GameDefine.MessageType.MSG_HIDEMASK,"HIDE MASK");
        }
        if (Input.GetKeyUp("z"))
        {
            vp_GlobalEvent<GameDefine.MessageType, object>.Send("GlobalMessageType", GameDefine.MessageType.MSG_SHOWUIMASK,"SHOW MASK");
        }
        if (Input.GetKeyDown("space"))
        {
            vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_GrendeFire, m_RoleID);
        }
        
    }
    void SendMessageDelay(GameDefine.ActionEvent _type, float _delay = 0.2f)
    {
        TimerUtil.In(_delay, SendMsg, _type);
    }

    /// <summary>
    /// TimerUtil passes the event boxed; it is unboxed as int and cast back, which holds only while
    /// the enum is int-based. It always goes out on the upper-body channel.
    /// </summary>
    void SendMsg(object _value)
    {
        GameDefine.ActionEvent type = (GameDefine.ActionEvent)(int)_value;
        vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.UPACTIONEVENT, type, m_RoleID);
    }

    /// <summary>
    /// COUNTDOWNEND triggers resurgence at once, with no check of role or mode here.
    /// </summary>
    private void PvpDelayReborn()
    {
        vp_GlobalEvent.Send(EventName.RESURGENCE);
    }
}
