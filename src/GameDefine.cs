/*
 * Holds game-wide named string and number constants, a set of enums with explicitly numbered
 * values, and plain data structs whose numeric and flag fields use the Anti-Cheat Toolkit obscured
 * types. The static fields are initialized in text order the first time a non-const static member
 * is used. That first use reads the last row of the hero_up table into MaxLevel. It also builds
 * the language-folder map and the action-name map, which is keyed by action numbers cast to int
 * and maps them to animation names. CheckActive reads the shared SIGN_ACT record and reports
 * whether it is switched on and the given time falls inside its window.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class GameDefine
{ 
	//延迟隐藏敌人时间
	public const float DELAY_DISAPEAR_ENEMY = 4.0f;
	//增加道具时的Item字段
	public const string ACTIVE_APPID = "1";
    //增加PVE的渠道
    public const int PVE_APPID = 2;
    //增加MENU场景和TITLE场景的界面截图
    public const string MENU_SCENE = "MenuScene";
    public const string TITLE_SCENE = "TitleScene";

	public const string PLAY_SCENE = "mini_";
	//PVE最高无限战斗
	public const string MAX_INFINITE = "maxInfinite";
	//PVE最高淘金战斗
	public const string MAX_GOLDEN = "maxGolden";
	//PVE最高冒险战斗
	public const string MAX_ADVENTURE = "maxAdventure";
	//PVP1V1最高段位战斗
	public const string MAX_PVP1 = "maxPvp1"; 
	//PVP2V2/PVP3V3最高段位战斗
	public const string MAX_PVP = "maxPvp";
	//守护神州Boss
	public const string GUID_BOSS_1_1_1 = "guid_boss_1_1_1";
	//守护神州特殊模式
	public const string GUIDSPECIAL = "m_guidspecial";
	/// <summary>
	/// 玩家最大拥有金钱，超过这个数值无法领取，FirstFundActive暂时用到了这个数值（其他的可能也要用到）
	/// </summary>
	public const int MONEY_UP_LINE = 9999999; 
	public const int TurnActItemID = 7002; //获得抽奖卷章Item
	public const int MaxBaseRobNum = 5;   //每天
	public const int MaxBaseFinanceLV = 10;  //VIP0每日等级上限
	public const int MaxBaseRankNum = 5;   //最大排名数 

	public const int LevelMissionNum = 3;//关卡任务数（包括冒险，无限，淘金）

	public const string FemaleID = "302";//女主
	public const string BossEnterAni = "Enter";//BOSS入场的动作名字

	//Pve随机伙伴
	public const int EndlessMaxCount = 5;//最大伙伴数
	public const int EndlessMaxLevel = 60;

    public const int MaxAdvLevel = 60;

    public const int MaxWpnUp = 400;
    public const int MaxEquipUp = 200;
	//动作名字
	public const string ActionString = "State";
	public const string UpActionString = "UpState"; 
	//ui
	public const string MUSIC_BUTTON = "UI_button";
	public const string MUSIC_EQUIPLEVELUP = "UI_levelup_wpn";
	//bg
	public const string BG_out_music = "BG_out_music";
	public const string BG_in_music = "BG_in_music";
	public const string BG_success = "BG_sucess";
	public const string BG_fail = "BG_fail";
	//wpn_MP5	
	public const string wpn_MP5_reload = "wpn_MP5_reload";
	public const string wpn_MP5_ready = "wpn_MP5_ready";
	public const string wpn_MP5_fire = "wpn_MP5_fire";
	//wpn_AK	
	public const string wpn_AK_reload = "wpn_AK_reload";
	public const string wpn_AK_ready = "wpn_AK_ready";
	public const string wpn_AK_fire = "wpn_AK_fire";
	//wpn_M4	
	public const string wpn_M4_reload = "wpn_M4_reload";
	public const string wpn_M4_ready = "wpn_M4_ready";
	public const string wpn_M4_fire = "wpn_M4_fire";
	//wpn_sniper	
	public const string wpn_sniper_reload = "wpn_sniper_reload";
	public const string wpn_sniper_ready = "wpn_sniper_ready";
	public const string wpn_sniper_fire = "wpn_sniper_fire";//枪击声 
	public const string wpn_switch = "wpn_switch";//换枪
	//Bullet
	public const string Bullet_BodyImpact = "Bullet_BodyImpact";
	public const string Bullet_Impact1 = "Bullet_Impact1";
	public const string Bullet_Impact2 = "Bullet_Impact2";
	public const string Bullet_Impact3 = "Bullet_Impact3";
	public const string Bullet_Impact4 = "Bullet_Impact4";
	public const string Bullet_Impact5 = "Bullet_Impact5";
	public const string Bullet_Impact6 = "Bullet_Impact6";
	//player 
	public const string player_pain_small = "player_pain_small";
	public const string player_Dead = "player_Dead";
	public const string player_footstep1 = "player_footstep1";
	public const string player_footstep2 = "player_footstep2";
	public const string player_footstep3 = "player_footstep3";
	public const string player_footstep4 = "player_footstep4";
	public const string player_footstep5 = "player_footstep5";
	public const string player_die1 = "player_die1";
	public const string player_die2 = "player_die2";
	//button
	public const string UI_button = "UI_button";
	public const string UI_levelup_hero = "UI_levelup_hero";
	public const string UI_levelup_wpn = "UI_levelup_wpn";
	public const string UI_score = "UI_score";
	public const string UI_loading = "UI_loading";
	//fight
	public const string fight_heart = "fight_heart";
	public const string fight_bomb = "fight_bomb";
	public const string fight_head_shot = "fight_head_shot";
	public const string fight_yes = "fight_yes";
	public const string fight_grenade_countdown = "fight_grenade_countdown";
	public const string fight_grenade_fly = "fight_grenade_fly";
	public const string fight_grenade_throw = "fight_grenade_throw";
	public const string fight_add_hp = "fight_add_hp";
	public const string fight_rocket = "fight_rocket";
	public const string fight_wonderful = "fight_wonderful";
	public const string fight_fabulous = "fight_fabulous";
	//combo
	public const string combo_audio1 = "combo_3_killingspree";
	public const string combo_audio2 = "combo_5_dominating";
	public const string combo_audio3 = "combo_7_multikill";
	public const string combo_audio4 = "combo_9_unstoppable";
	public const string fight_bullet_fly = "fight_bullet_fly";//子弹飞过
	//Goldman
	public const string Goldman_Hit_01 = "Goldman_Hit_01";
	public const string Gold_Fall_Ground_01 = "Gold_Fall_Ground_01";
	public const string Gold_Fall_Ground_02 = "Gold_Fall_Ground_02";
	//Subway
	public const string SubwayHit = "SubwayHit";
	public const string ModeDescribeSound = "UI_level_type";//模式介绍声音
	//Hostage
	public const string Hostage_Die = "rz_die";
	
	public const string BOSS_warning = "BOSS_warning";
	
	public const string fight_cool = "fight_cool";
	public const string fight_great = "fight_great";
	public const string fight_perfect = "fight_perfect";
	public const string BOSS_CowBoy_Dead = "BOSS_CowBoy_Dead";
	public const string Boss_Helicopter_Propeller = "Boss_Helicopter_Propeller";

	public const string SkillReleaseMSG = "SkillReleaseMSG";
	public const string MESSAGE_GLOBAL = "GlobalMessageType";//全局发送消息用
	public const string MESSAGE_TARGET = "TargetMessageType";//针对某个用
	public const string Level_Text = "Lv.";//等级前缀(Lv.1)

	/// <summary>
	/// As a struct, copies of MessageStu share one m_Arguments array. In a default-constructed
	/// value the array is null.
	/// </summary>
	public struct MessageStu{
		public object[]  m_Arguments;
	}
	/// <summary>
	/// Every entry has an explicit number, running without gaps from 0 through 39 with MSG_NONE at
	/// -1. Code that stores or compares these as integers depends on those numbers, not on the
	/// order of the lines.
	/// </summary>
	public enum MessageType{
		MSG_NONE=-1,
		MSG_CameraEnd=0,
		MSG_INITDATA=1,
		MSG_INITDAMAGEDATA=2,
		MSG_INITPLAYERAI=3,
		MSG_CREAFESKILLEFFECT=4,
		MSG_SKILLRELEASECLICK=5,
		MSG_SKILLRELEASE=6,
		MSG_CHANGEWEAPONDONE=7,
		MSG_GUIDECHANGEWEAPONDONE=8,
		MSG_INITEFFECTDATA=9,
		MSG_SKILLCHANGESHOOT=10,
		MSG_SKILLCHANGERECOVER=11,
		MSG_BREAKSKILL=12,
		MSG_SKILLCREATESHRAPNEL=13,
		MSG_SKILLFIRESHRAPNEL=14,
		MSG_SKILLCREATELASERATTACK=15,
		MSG_SKILLDESTORYLASERATTACK=16,
		MSG_DAWNLIGHTCREATE=17,
		MSG_DAWNLIGHTDESTORY=18,
		MSG_SPLITDESTORY=19,
		MSG_SINGLELIGHTCHAIN=20,
		MSG_SUCKINGBLOOD=21,
		MSG_SHOWUIMASK=22,
		MSG_HIDEMASK=23,
		MSG_SCENECHANGE=24,
		MSG_MASKSHOWDONE=25,
		MSG_CHECKENEMYISINSNAPER=26,
		MSG_CHECKBULLETNOENEMY=27,
		MSG_NOENEMYINSNAPER=28,
		MSG_CHECKDONE=29,
		MSG_PLAYERAGENTENABLE=30,
		MSG_INITSCENEOBJDATA=31,
		MSG_DESTORYSCENEOBJ=32,
		MSG_UNLIMITBULLE=33,
		MSG_BIGBOOM=34,
		MSG_SHOWTIPS3D=35,
		MSG_HIDEENEMYBLOOD=36,
		MSG_CREATE_PLAYERUAC=37,
		GameUpdataApperance=38,
		GameChangeSkin=39,
	}
	/// <summary>
	/// These two ints equal CHARACTER.C_Male and CHARACTER.C_FEMALE, so an int from either source
	/// compares directly.
	/// </summary>
	public const int CHARACTER_ZESAR = 1, CHARACTER_CAYAH = 2;
	public enum CHARACTER{
		C_Male=1,
		C_FEMALE=2,
	}
	public enum CannonState{
		S_None=0,
		S_Lock=1,
		S_UnLock=2,
		S_Scan=3,
		S_Idle=4,
		S_Fire=5,
		S_Aim=6,
		S_Die=7,
	}
	public enum AIActType{
		Act_None=0,
		Act_Idle=1,
		Act_Move=2,
		Act_Walk=3,
		Act_Run=4,
		Act_Dead=5,
		Act_Aim=6,
		Act_Fire=7,
		Act_Reload=8,
		Act_Call=9,
		Act_Flash=10,
		Act_FlashHide=11,
		Act_FlashShow=12,
		Act_RPGAim=13,
		Act_RPGFire=14
	}
	public enum EN_ItemType{
		//道具
		ItemItem = 1,
		//配件
		ItemComponent = 2,
		//勋章
		ItemMedal = 3,
		//特殊子弹
		ItemSpecialBullet = 4,
	}
	//消费类型
	public enum EN_UnitType{
		/// <summary>
		/// UnitMax has no initializer, so it takes the value after UnitHonor: 4 + 1 = 5.
		/// </summary>
		UnitNull=-1,
		UnitRMB=1,
		UnitDiamond=2,
		UnitGold=3,
		UnitHonor=4,
		UnitMax,
	}

	/// <summary>
	/// Apart from E_RunForward (10001), every value here has an ActionEvent entry with the same
	/// number; for example, E_Fire and Event_Fire are both 2. This is why the action-name map can
	/// mix keys from both enums once they are cast to int.
	/// </summary>
	public enum RoleActionType
	{
		E_UpEnable=-11,
		E_UpIdle =-10,
		E_Empty=-1,
		E_Idle = 0,
		E_Run = 1,
		E_RunForward=10001,
		E_Fire = 2,
		E_Crouch = 3,
		E_Reload = 4,
		E_SwapWeapon = 5,
		E_GrenadesAim = 6,
		E_GrenadesFire = 7,
		E_CrouchAim = 8,
		E_Slide = 9,
		E_SlideRight=91,
		E_SlideLeft=92,
		E_Dead = 10,
		E_RunRight=11,
		E_RunLeft=12,
		E_CrouchRight=31,    //蹲姿向右横向匍匐
		E_CrouchLeft = 32,   //蹲姿向左横向匍匐
		E_ReloadRight = 41,  //换弹右
		E_ReloadLeft = 42,   //换弹左
		E_RPG_Aim=100,
		E_RPG_Fire=101,
		E_AvatarSkill=102,
		E_SkillRelease=103,
		E_SceneRun=104,
		E_HitHeavy = 105,
		E_Vectory=1000//胜利	
	} 
	
	/// <summary>
	/// Event_ForceRun (998), Event_ForceCrouch (999) and Event_Reborn (1001) have no RoleActionType
	/// entry with the same number. Event_UpEnable, Event_Empty, Event_CrouchAim and these three
	/// have no key in the action-name map, so an indexer lookup for them throws
	/// KeyNotFoundException.
	/// </summary>
	public enum ActionEvent
	{
		Event_UpEnable=-11,
		Event_UpIdle=-10,
		Event_Empty=-1, 
		Event_Idle=0,
		Event_Run=1, 
		Event_Fire=2,
		Event_Crouch=3, 
		Event_Reload=4, 
		Event_Swap=5, 
		Event_GrendeAim=6, 
		Event_GrendeFire=7, 
		Event_CrouchAim=8, 
		Event_Slide=9, 
		Event_Dead=10, 
		/// <summary>
		/// Worked out: Event_Run + 10 = 11 and Event_Run + 11 = 12, matching E_RunRight and
		/// E_RunLeft.
		/// </summary>
		Event_RunRight=Event_Run+10, 
		Event_RunLeft=Event_Run+11,
		Event_CrouchRight=31,    //蹲姿向右横向匍匐
		Event_CrouchLeft = 32,   //蹲姿向左横向匍匐
		Event_ReloadRight = 41,  //换弹右
		Event_ReloadLeft = 42,   //换弹左
		Event_SlideRight=91,
		Event_SlideLeft=92,
		Event_RPGAim=100,
		Event_RPGFire=101,
		Event_AvatarSkill=102,
		Event_SkillRelease=103,
		Event_SceneRun=104,
		Event_HitHeavy = 105,
		Event_ForceRun=998,
		Event_ForceCrouch=999,
		Event_Victory=1000,//胜利
		Event_Reborn=1001//复活
	}
	/// <summary>
	/// T_End is 0, so a default ActionEndType value is T_End.
	/// </summary>
	public enum ActionEndType{ 
		T_End=0,
		T_Break=1,
	} 
	public enum ConditiopnID{
		C_NO=-1,
		C_Reject=0, //拒绝请求
		C_Allow=1,  //允许执行
		C_Break=2,  //打断动作
		C_Force=3,  //强行执行
	}
	//数据类型定义
	public enum DailyDataType{
		e_null = 0,
		e_showVip = 1,
		e_fightLevel =2,//用于狙击手跳级战斗
		e_useBuff = 3,
		e_headShoot = 4,
		e_killNum = 5,
		e_weaponUp = 6,
		e_equipUp = 7,
		e_useItem = 8,
		e_login = 9,
		e_max = 10};
	/// <summary>
	/// GetItemId turns one of these values into its decimal text: E_Grenades gives "401" and
	/// E_DropDownItem gives "1101", whatever the entry's position in the list.
	/// </summary>
	public enum itemIDs{
		E_Grenades = 401,
		E_RPG = 402,
		E_Cure = 403,
		E_PvpCure=404,
		E_AVATARBOMB=901,
		E_LuckBag=7001,
		E_WightStarItem = 8001,
		E_BaseStoneItem = 8012,
        E_DropDownItem = 1101
	}
	public enum SkillType{
		E_GrenadeFight=1000,
		E_CALLUAV=1001,
		E_SkillGoldStorm=1002,
		E_SkillLaser=1003,
		E_PhoenixAttack = 1004,
		E_DragonAttack = 1005,
		E_LightAttack = 1006,
		E_DawnLight = 1007,
		E_SplitBullet = 1008,
		E_Chainlightning = 1009,
		E_BloodSucking = 1010,
	}
	public enum E_VehicleEffectType{
		E_Smoke=0,
		E_Fire=1,
		E_Fail=2,
		E_Victory=3,
	}
	public enum DRONE{
		D_1=101,
		D_2=201,
		D_3=202,
	}
	/// <summary>
	/// GoodMax is one past the last real entry, GoodLease (6).
	/// </summary>
	public enum EN_GoodType{
		GoodDiamond=1,
		GoodGold=2,
		GoodWeapen=3,
		GoodPresent=4,
		GoodCheap=5,
		GoodLease=6,
		GoodMax=7,
	}
	public enum EN_CoinType{
		//钻石金币物品类型
		Diamond = 8888,
		Gold = 9999,
		Honor = 5555,
	}	
	/// <summary>
	/// ObjectMax is one past the last real entry, ObjectDrone (12).
	/// </summary>
	public enum EN_ObjectType{
		ObjectDiamond=1,
		ObjectGold=2,
		ObjectWeapen=3,
		ObjectItem=4,
		ObjectEnergy=5,
		ObjectVip=6,
		ObjectEquipUpMax=7,
		ObjectHonor=8,
		ObjectTrueThing=9,
		ObjectOther=10,
		ObjectModel=11,
		ObjectDrone=12,
		ObjectMax=13
	}
	/// <summary>
	/// An ObscuredInt converts implicitly to and from int while keeping its stored value encoded in
	/// memory. Code can therefore read and assign objectNum like a plain int.
	/// </summary>
	public struct ObjectInfo{
		public EN_ObjectType objectType;
		public int objectId;
		public ObscuredInt objectNum;
	}
	/// <summary>
	/// There is no entry for 4; (EN_WPN_TYPE)4 is still a legal value but has no name, and
	/// Enum.IsDefined returns false for it.
	/// </summary>
	public enum EN_WPN_TYPE{
		E_RIFE=1,
		E_SNIPE=2,
		E_MACHINE=3,
		E_KNIFE=5,	//武士刀
	} 
	public enum EN_ITEM_TYPE{
		E_Grenade=1,
		E_RPG=2,
		E_CURE=3,
		E_PLAYER_ADD=4,
		E_OIL=5,
		E_RELIVE=6,
		E_CANNON=7,
		E_BURN=8,
		E_AVATARBOMB=9,
		E_ZOMBIEBOMB=10,
		E_SmogBomb=11,
		E_FlashBomb=12,
		E_DropDown=13,
		E_KillBomb=14,
	}
	/// <summary>
	/// E_UI is 0, so a default E_GameState value is E_UI.
	/// </summary>
	public enum E_GameState{
		E_UI=0,
		E_God=1,
		E_Dead=2,
		E_GamePlay=3,
		E_GameOver=4
	}
	public enum GunID{
		G_Plasma=1108,
		G_NewYearScar=1109,
		G_Thunder=1207,
		G_GaoSi=1210
	}
	public enum E_EffectType{
		E_Cure=0,
		E_Resurgence=1,
		E_God=2,
		E_Vectory=3,
		E_BulletLine=4,
		E_ChangeWeapon=5,
	}
	public enum RoleEquip{
		E_Gless=0,
		E_Helmet=1,
		E_Armor=2,
		E_Suit=3,
		E_Boots=4,
		E_gloves=5,
	}
	public static class EVENT_CONDITION_TYPE{ public const int PVP_DEAD = 11; }
	/// <summary>
	/// P_null is 0, so a default PVP_MODE value is P_null; the same holds for T_null in PVP_TYPE.
	/// </summary>
	public enum PVP_MODE{
		P_matching=1,
		p_robot=2,
		P_null=0,
	}
	public enum PVP_TYPE{
		P_1V1=1,
		P_2V2=2,
		P_3V3=3,
		T_null=0,
	}
	public enum PHONE_CHANNEL{
		P_Collection=1,
		P_PvpRank=2
	}
	public enum PVP_Define{
		PlayerTeam= 1,
		EnemyTeam = 2,
		AllTeam = 3
	}
	/// <summary>
	/// g_null and GOLDEN_NONE are both 0, so they compare equal. ToString on a zero value may print
	/// either name.
	/// </summary>
	public enum GOLDEN_MODE{
		g_ballon=1,
		g_parachute=2,
		g_null=0,
		GOLDEN_NONE=0,
	}
	public enum GOLDEN_MODE_DIFFICULTY{
		d_simple=1,
		d_difficult=2,
		d_hard=3,
		g_null=0,
	}
	//表中文件夹对应英文的Dir
	public enum LANGUAGE{
		L_CHINESE=0,
		L_ENGLISH=1
	}
	/// <summary>
	/// This is the first initializer to run. If the hero_up call throws, GameDefine's type
	/// initializer fails and every later use of its static fields throws
	/// TypeInitializationException. Const members are compiled into their callers and do not
	/// trigger this. The action-name map built after it must keep distinct keys, because a
	/// duplicate key throws during this same initialization.
	/// </summary>
	public static int MaxLevel = hero_up.Instance().getInt(hero_up.Instance().num()-1,"hero_LV");

	/// <summary>
	/// Maps each LANGUAGE value to its folder name. Indexing with a value not in the map throws
	/// KeyNotFoundException.
	/// </summary>
	public static System.Collections.Generic.Dictionary<LANGUAGE,string> GamelanDir = new System.Collections.Generic.Dictionary<LANGUAGE, string>(){{LANGUAGE.L_CHINESE,"Chinese"},{LANGUAGE.L_ENGLISH,"English"}};
	/// <summary>
	/// This is a mutable static, so GamelanDir[GAME_LANGUAGE] gives "Chinese" until code assigns
	/// another language.
	/// </summary>
	public static LANGUAGE GAME_LANGUAGE = LANGUAGE.L_CHINESE;

	//角色动作
	public static System.Collections.Generic.Dictionary<int, string> m_ActionDir 
    = new System.Collections.Generic.Dictionary<int, string>{
		{(int)GameDefine.ActionEvent.Event_Fire,	"FireTree"},
		{(int)GameDefine.ActionEvent.Event_Idle,	"StandingAim"},
		{(int)GameDefine.ActionEvent.Event_Run,		"RunTree"},
		{(int)GameDefine.RoleActionType.E_RunForward,		"run_forward"},
		{(int)GameDefine.ActionEvent.Event_RunRight,		"RunRight"},
		{(int)GameDefine.ActionEvent.Event_RunLeft,	"RunLeft"},
		{(int)GameDefine.ActionEvent.Event_Slide,	"SlideTree"},
		{(int)GameDefine.ActionEvent.Event_SlideLeft,	"CrouchLeftSlide"},
		{(int)GameDefine.ActionEvent.Event_SlideRight,	"CrouchRightSlide"},
		{(int)GameDefine.ActionEvent.Event_Crouch,	"CrouchTree"},
		{(int)GameDefine.ActionEvent.Event_CrouchLeft,"crouchleftforword"},
		{(int)GameDefine.ActionEvent.Event_CrouchRight,"crouchrightforword"},
		{(int)GameDefine.ActionEvent.Event_GrendeAim,	"AimGrenadeTree"},
		{(int)GameDefine.ActionEvent.Event_GrendeFire,"FireGrenadeTree"},
		{(int)GameDefine.ActionEvent.Event_RPGAim,"aim_stand_RPG_right"},
		{(int)GameDefine.ActionEvent.Event_RPGFire,"fire_RPG_right"},
		{(int)GameDefine.ActionEvent.Event_Victory,	"victory"},
		{(int)GameDefine.ActionEvent.Event_Dead,	"Dead"},
		{(int)GameDefine.ActionEvent.Event_UpIdle,	"Empty"},
		{(int)GameDefine.ActionEvent.Event_Swap,	"SwapWeapon"},
		{(int)GameDefine.ActionEvent.Event_Reload,	"ReloadTree"},
		{(int)GameDefine.ActionEvent.Event_ReloadLeft,"ReloadLeft"},
		{(int)GameDefine.ActionEvent.Event_ReloadRight,"ReloadRight"},
		{(int)GameDefine.ActionEvent.Event_AvatarSkill,"AvatarDown"},
		{(int)GameDefine.ActionEvent.Event_SkillRelease,"SkillRelease"},
		{(int)GameDefine.ActionEvent.Event_SceneRun,"SceneRun"},
		{(int)GameDefine.ActionEvent.Event_HitHeavy,"HitHeavy"},						
	};

	/// <summary>
	/// This is one shared, mutable record; CheckActive reads whatever it holds at the moment of the
	/// call.
	/// </summary>
	public static global::UDAct SIGN_ACT = new global::UDAct();

	/// <summary>
	/// 根据物品名获取对应的ID
	/// </summary>
	public static string GetItemId( itemIDs e ) { return ((int)e).ToString(); }

	//玩家信息
	public struct P_PlayerInfo{
		/// <summary>
		/// A default-constructed P_PlayerInfo has zero money and diamonds, and every flag false.
		/// </summary>
		public ObscuredInt m_GoldMoney;
		public ObscuredInt m_Diamonds;
		public ObscuredInt m_TouchSen;
		public ObscuredBool m_IsMusicClose;
		public ObscuredBool m_IsEffectclose;
		public ObscuredBool m_IsPopBuyUI;
	}
	//玩家数据
	public struct P_GameData{
		public ObscuredInt m_KillNum;
		public ObscuredInt m_HeadShootNum;
		public ObscuredInt m_level_no_s;
		public ObscuredInt m_level_no_d;
	}
	//玩家物品数据
	public struct P_ItemData{
		public ObscuredInt m_itemID;
		public ObscuredInt m_itemNum;
	}
	//玩家武器数据
	public struct P_WeaponData{
		public ObscuredInt m_UniqueID;
		public ObscuredInt m_weaponID;
		public ObscuredInt m_weaponStar;
		public ObscuredInt m_level;
		public ObscuredInt m_owner;
		public ObscuredInt m_bulletNum;
	}
	//玩家角色数据
	public struct P_RoleData{
		public ObscuredInt m_UniqueID;
		public ObscuredInt m_roleID;
		public ObscuredInt m_level;
		public ObscuredInt m_curExp;
		/// <summary>
		/// The array is null in a default-constructed P_RoleData, and copies of the struct share
		/// the same array.
		/// </summary>
		public ObscuredInt[] m_equipID;
	}

	/// <summary>
	/// 获取活动开启状态
	/// </summary>
	/// <returns><c>true</c>, if active was opened, <c>false</c> otherwise.</returns>
	/// <param name="netTime">当前时间</param>
	public static bool CheckActive(System.DateTime netTime)
	{
		global::UDAct act = global::GameDefine.SIGN_ACT;
		
		// A begin or end value that Convert.ToDateTime can't convert throws here instead of
		// producing a false result.
		System.DateTime start = System.Convert.ToDateTime(act.m_beginTime);
		
		System.DateTime end = System.Convert.ToDateTime(act.m_endTime);
		
		// The status must be exactly 1, and both ends of the window are inclusive: a netTime equal
		// to the end time still returns true, and a netTime one tick later returns false.
		if( act.m_status == 1 && System.DateTime.Compare(start,netTime) <= 0 && System.DateTime.Compare(netTime,end)<=0 )
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
