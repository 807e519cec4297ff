/// <summary>
/// Central table of named constants for the guide system: string event names, state names, data
/// keys, guide types, UI screen names, button and lock-button object names or slash-separated
/// paths, scene object names and state keys, plus integer codes for special types, logic types,
/// dialog arrow directions and true/false flags. It holds no state and no methods; other classes
/// read the values directly, as GuideStateManager does with state_true and wpn_snipe_type. Most
/// string values equal their identifier, but several do not, and some distinct constants share one
/// value, so when tracing where a string is matched, search by its value as well as by its name.
/// </summary>
public class GuideConst
{    
	//事件
	public const string GuideSystemEventName = "GuideSystemEventName";
	public const string GuideSystemStateName = "GuideSystemStateName";
	public const string GuideButtonUnblock = "GuideButtonUnblock";
	public const string GuideCheck = "GuideCheck";
	
    //jsonKey
    public const string ID = "ID";
    public const string EventID = "EventID";
    public const string StateID = "StateID";
    public const string StateID1 = "StateID1";
    public const string GoID = "GoID";
    public const string ShowType = "ShowType";
    public const string dialog = "dialog";
    public const string dialog_X = "dialog_X";
    public const string dialog_Y = "dialog_Y";
    public const string BtnName = "BtnName";
    public const string finger_ctrl = "finger_ctrl";
    public const string finger_X = "finger_X";
    public const string finger_Y = "finger_Y";
    public const string EventIDArg1 = "EventIDArg1";
    public const string EventIDArg2 = "EventIDArg2";
    public const string EventIDArg3 = "EventIDArg3";

    public const string closeUIEvent = "closeUIEvent";
    public const string closeUIEventArg1 = "closeUIEventArg1";
    
    public const string musicName = "musicName";
    public const string guide_word = "guide_word";
    public const string IsPause = "IsPause";
    public const string tipsType = "tipsType";

    public const string GiveType = "GiveType";
    public const string GiveNumber = "GiveNumber";

    public const string LogicType = "LogicType";
    public const string StepID = "StepID";

    public const string specialType = "specialType";
    /// <summary>
    /// The specialType codes 1 through 21 run consecutively with no gaps, and nothing in the type
    /// prevents two constants from sharing a value, so a new code must pick an unused number such
    /// as 22 by hand.
    /// </summary>
    public const int specialType_bossRun = 1;

    public const int specialType_god = 2;
    public const int specialType_wish = 3;
    public const int specialType_Bomb = 4;
    public const int specialType_Medikit = 5;
    public const int specialType_Bazooka = 6;
    public const int specialType_EquipWeapon = 7;
    public const int specialType_openAimPointEff = 8; //打开准星
    public const int specialType_closeAimPointEff = 9; //关闭准星
    public const int specialType_showFree = 10;
    public const int specialType_showFreeWpnStar = 11;
    public const int specialType_openPause = 12;
    public const int specialType_showHand = 13;
    public const int specialType_startSnipe = 14;
	public const int specialType_repetition = 15;
    public const int specialType_noMoveing = 16;
    public const int specialType_noHide = 17;
    /// <summary>
    /// guideCheck1 holds the lower value 18 and guideCheck holds 19, so the suffix does not follow
    /// numeric order; refer to these by constant name rather than assuming an order.
    /// </summary>
    public const int specialType_guideCheck1 = 18;
    public const int specialType_guideCheck = 19;
    public const int specialType_wpnStar = 20;
    public const int specialType_hideHand = 21;

    /// <summary>
    /// The use codes sit in a separate 400 range and are declared out of numeric order: useBomb
    /// 401, useBazooka 402, useMedikit 403. This differs from the Bomb 4, Medikit 5, Bazooka 6
    /// order above.
    /// </summary>
    public const int specialType_useBomb = 401;
    public const int specialType_useMedikit = 403;
    public const int specialType_useBazooka = 402;

    public const string actionCloseName = "actionCloseName";
    public const string Operator = "Operator";
    public const string saveState = "saveState";
    public const string level = "level";
    public const string inBattle = "inBattle";
    public const string isPlot = "isPlot";
	public const string noShowBG = "noShowBG";
	/// <summary>
	/// The value is "save", not "saveStep"; search data for the value, not the identifier.
	/// </summary>
	public const string saveStep = "save";
	
    /// <summary>
    /// Only these two LogicType codes are defined, 1 and 2.
    /// </summary>
    public const int LogicTypy_skip= 1;
    public const int LogicTypy_open = 2;
    //jsonkey

    //lock json key
    //json key
    public const string lock_name = "name";
    //temp条件 临时条件，一次之后回复false
    public const string lock_tempCondition1 = "tempCondition1";
    //always条件 一直生效的条件
    public const string lock_alwaysCondition1 = "alwaysCondition1";
    //lock json key
    //lock json key

    //类型

    //无动作
    public const string NoAction = "NoAction";
    //Cg动画
    public const string NPCTalkUI = "NPCTalkUI";
    //按钮
    public const string ButtonGuide = "ButtonGuide";
    //弹窗提示
    public const string TipsGuide = "TipsGuide";
    public const string CloseUp = "CloseUp";
    //类型

    //event
    public const string NullEvent = "";
    public const string EnterUI = "EnterUI";
    /// <summary>
    /// NowGuideFinish and NowGuideFinish_check1 are separate strings, so a check for the plain one
    /// does not catch the suffixed one.
    /// </summary>
    public const string NowGuideFinish = "NowGuideFinish"; 
    public const string ClickButton = "ClickButton";
    public const string EnterLevel = "EnterLevel";
    public const string LevelStart = "LevelStart";
    public const string EnemyArrive = "EnemyArrive";
	public const string AimBlush = "AimBlush";
    public const string EnemyDie = "EnemyDie";
    public const string ShieldBossAxe = "ShieldBossAxe";
    public const string BloodZonePrecent = "BloodZonePrecent";
    public const string JerricanBomb = "JerricanBomb";                          //炸桶引爆
    public const string BillboardDropped = "BillboardDropped";                  //广告牌掉落
    public const string ClickGuide = "ClickGuide";                              //引导结束点击按钮
    public const string CloseUpOver = "CloseUpOver";                            //镜头结束
    public const string RpgRight = "RpgRight";                                  //boss扔出火箭筒
    public const string RpgLeft = "RpgLeft";                                    //boss扔出火箭筒
    public const string EnemyBornTime = "EnemyBornTime";                        //出兵时间
    public const string FireContinue = "FireContinue";                          //连击
    public const string GunSkillOk = "GunSkillOk";                              //随机奖励
    public const string OutSnipe = "OutSnipe";                              //退出狙击
    public const string NowGuideFinish_check1 = "NowGuideFinish_check1";        //跳转抽奖确认框
    public const string WeakSpot = "WeakSpot";                                  //爆头
    public const string GrenadeExploded = "GrenadeExploded";
    public const string GrenadeAimBlush = "GrenadeAimBlush";
    public const string PvpStart = "PvpStart";
    //event
    //界面状态

    //界面状态action
    public const string All = "all";
    public const string Player = "Player";
    public const string mainUI = "mainUI";
    public const string LevelChoose = "LevelChoose";
    public const string ItemChoose = "ItemChoose";
    public const string LevelInfoBoard = "LevelInfoBoard";
    public const string ItemChooseBuy = "ItemChooseBuy";
    public const string levelEnd = "levelEnd";
    public const string RoleUI = "RoleUI";
    /// <summary>
    /// The value "wpn" is also the value of send_type_wpn, so a comparison against this string
    /// matches both constants.
    /// </summary>
    public const string wpnUI = "wpn";
    public const string wpnLevelUpUI = "wpnLevelUpUI";
    public const string ShopUI = "ShopUI";
    public const string EquipWpnUI = "EquipWpnUI";
    public const string ShopWpnUI = "ShopWpnUI";
    public const string LevelUpEquip = "LevelUpEquip";
    public const string WpnStarUI = "WpnStarUI";
    public const string InWpnUI = "InWpnUI";
    //界面状态action

    //箭头方向
    public const int dialogDown = 6;
    public const int dialogUp = 5;
    public const int dialogLeft = 7;
    public const int dialogRight = 8;
    //箭头方向

    //按钮路径

    //mainUI按钮
    public const string BtnSceneButton = "SceneButton";
    //level开始按钮
    public const string BtnLevel_1 = "MapPanel1/level/level_1";
    //开始战斗按钮
    public const string BtnBattleStart = "battleStart";
    
    //开始战斗道具False按钮
    public const string BtnItemBattleButton = "BattleButton";
    //暂停按钮
    public const string BtnPauseButton = "pauseButton";
    //切换焦点按钮
    public const string BtnAimSwitch = "aimSwitch";
    //恢复游戏按钮
    public const string BtnResumeGame = "resumeGame";
    //退出游戏按钮
    public const string BtnExitButtonFirst = "exitButtonFirst";
    //升级武器界面确认
    public const string BtnBackBtn = "BackBtn";

    public const string BtnImagefuc2 = "Imagefuc2";
    /// <summary>
    /// BtnFreeButton and Btn_wpn_freeButton both hold "freeButton", so they are interchangeable
    /// wherever the value is compared.
    /// </summary>
    public const string BtnFreeButton = "freeButton";
    /// <summary>
    /// Same value as LockBtn_BigSkill.
    /// </summary>
    public const string BtnBigSkill = "BigSkill";
    public const string BtnImagefuc1 = "Imagefuc1";
    /// <summary>
    /// Values with slashes name several nested levels, two segments here and three on the next
    /// line; values without slashes are single names.
    /// </summary>
    public const string BtnUpgrade = "weaponInfoPanel/upgrade";
    public const string BtnWpnLevelUp = "weaponInfoPanel/info/nohave/FreeButton";
    public const string BtnImagefuc6 = "Imagefuc6";
    public const string BtnIcon3 = "Icon3";
    public const string BtnComfrim = "Comfrim";
    //AWP购买
    public const string Btn_AWP_Buy_Icon = "AWP_Buy_Icon";
    public const string Btn_wp_change_button_1 = "wp_change_button_1";
    public const string Btn_select_equip = "equipSingleNormal_0";
    public const string Btn_gotoStarButton = "gotoStarButton";
    public const string Btn_wpn_freeButton = "freeButton";
	public const string Btn_GunSkill = "GunSkill";
    //商店
    public const string Btn_buyWishBuy = "itemChooseBoard_4/buy";
    public const string Btn_buyBombBuy = "itemChooseBoard_2/buy";
    public const string Btn_buyMedikitBuy = "itemChooseBoard_3/buy";
    public const string Btn_buyBazookaBuy = "itemChooseBoard_1/buy";

    public const string Btn_pvp = "PVPButton";
    public const string Btn_drone = "DroneButton";
    //按钮路径

    //锁按钮
    public const string LockBtn_joystickImage = "joystickImage";
	public const string LockBtn_fireButton = "fireButton";
	public const string LockBtn_crouchButton = "crouchButton";
	public const string LockBtn_addBulletButton = "addBulletButton";
	public const string LockBtn_rightDirection = "rightDirection";
	public const string LockBtn_leftDirection = "leftDirection";
	public const string LockBtn_buyWish = "itemChooseBoard_4";
	public const string LockBtn_buyBomb = "itemChooseBoard_2";
	public const string LockBtn_buyMedikit = "itemChooseBoard_3";
	public const string LockBtn_buyBazooka = "itemChooseBoard_1";
	public const string LockBtn_item_2 = "item_2";
	public const string LockBtn_item_3 = "item_3";
	public const string LockBtn_item_1 = "item_1";
	public const string LockBtn_BigSkill = "BigSkill";
	
	//锁按钮
	
	//场景物体
    public const string JerricanName1 = "Pf_Crate01";
    /// <summary>
    /// BillboardCanDrop here is an object name, distinct from the state key State_BillboardCanDrop
    /// and from the GuideStateManager list field with the same identifier.
    /// </summary>
    public const string BillboardCanDrop = "mesh_ite_bui_chinatown_lupai_15";
    //场景物体

    //本场景内状态
    public const string State_JerricanBomb = "State_JerricanBomb";
    public const string State_BillboardCanDrop = "State_BillboardCanDrop";
    public const string State_enemyDie = "State_enemyDie";
    public const string State_LevelUpWpn = "State_LevelUpWpn";

    /// <summary>
    /// Several state values drop the State_ prefix or differ from their identifier:
    /// yet_send_diamond, SelectModeOver and max_level here, and State_skill_is_CD for state_skillCD
    /// below.
    /// </summary>
    public const string State_yet_send_diamond = "yet_send_diamond";       //赠送钻石
    public const string State_is_have_snipe = "State_is_have_snipe";       //是否有m82a1
    public const string State_is_wpn_star = "State_is_wpn_star";           //是否有todt
    public const string State_is_levelUp_equip = "State_is_levelUp_equip"; //引导升级视线枪口
    public const string State_SelectModeOver = "SelectModeOver"; //已选过模式
    public const string State_haveGoldAK = "State_haveGoldAK";    //有金色ak
    public const string State_haveGoldBLT = "State_haveGoldBLT";    //有金色blt
    public const string State_haveFeng = "State_haveFeng";    //有风行礼包
    public const string State_haveLong = "State_haveLong";    //有龙礼包
    public const string State_IsAssistAaim = "State_IsAssistAaim";    //吸附
    public const string State_maxLevel = "max_level";    //最大等级

    public const string state_skillCD = "State_skill_is_CD";             //大招Cd状态
    public const string state_canLeftCover = "state_canLeftCover";             //左移
    public const string state_canRightCover = "state_canRightCover";             //右移
    //本场景内状态

    //武器赠送类型
    public const string send_type_wpn = "wpn";
    public const string send_type_bigSkill = "bigSkill";
    public const string send_type_diamond = "diamond";
    //武器赠送类型
	
	public const int state_true = 1;
    public const int state_false = 0;

    /// <summary>
    /// GuideStateManager.getIsHaveSnipe passes this value to GunDataManager.IsHaveGunByType.
    /// </summary>
    public const int wpn_snipe_type = 2;
}
