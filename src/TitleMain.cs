/*
 * Runs the title screen. On first load it initialises the game's data managers and plays the intro
 * movie. Once the intro time has passed, it shows the title UI and music, then waits for a tap to
 * load the menu through the loading scene. The static m_isInit flag makes the setup run once per
 * process, and StartGame does nothing before it finishes. Tapping is gated by the Migu agreement
 * state from Internals, which the toggle or the MIGU_AGREE and MIGU_REFUSE events change. After
 * setup, chained network callbacks fetch the PVP, collection and spring activity flags.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using MiguMag;
using Network;
using DG.Tweening;
using bj;
using UnityEngine.EventSystems;
public class TitleMain : MonoBehaviour
{
    static TitleMain m_instance;
    private Image m_StartGameImg;//闪烁的【点击开始游戏】字体
    private bool m_isShow;//字体闪烁中改变状态
    private float updateTime = 0;//字体闪烁中计时器

    private Transform m_titleEffect;
    private Text m_gameVersion;//游戏版本号显示
    private float time = 5.5f; //CG时间5.5s
    private bool isTime = true;
    public static AudioSource s_audioSource;
    public GameObject CrcGo;
	private GameObject MiguAgree;
	private Toggle MiguAgreetoggle;
	private int m_miguagree=0;
	[SerializeField]
	private Transform m_effect;
	private GameObject m_WarnCanvas;
	/// <summary>
	/// Set by the login and more-games buttons, so the same mouse release that pressed them, seen
	/// in Update, does not also start the game.
	/// </summary>
	public static bool isOnClickLogin = false;
	public static TitleMain Instance
	{
		get{
			return m_instance;
		}
	}
	/// <summary>
	/// Static so it keeps its value when this scene is loaded again; initGameData clears it at its
	/// end.
	/// </summary>
	public static bool m_isInit=true;
	private bool m_isMiguAgree=false;


	public void login()
	{
		isOnClickLogin = true;
		SdkManager.GetInstance().sdkLogin();
	}

	public void moreGame()
	{
		isOnClickLogin = true;
		SdkManager.GetInstance().MoreGame();
	}

	/// <summary>
	/// Does nothing until setup has finished, and swallows one call right after a login or
	/// more-games press.
	/// </summary>
	public void StartGame()
	{

		if(m_isInit){
			return;
		}

		if (isOnClickLogin)
		{
			isOnClickLogin = false;
			return;
		}
		
		
		GlobalLevelData.Instance.NextScene = "MenuScene";//设置下一场景
		Application.LoadLevel("loading");
		SaveManager.Instance.checkTodayDayOfYear();
		SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_login,1);

	}

	public void GoSetting()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
	}

	public void BackTitle()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
	}

	public void BackSetting()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
	}

	public void GoHelp()
	{
		GlobalData.Instance.jaro.Call("EgameTest");
	}
	
	/// <summary>
	/// Alpha fades from 1 to 0 over 2 seconds and back. Mathf.Lerp clamps its factor, so alpha
	/// lands exactly on 0 or 1, and the exact comparisons then flip direction and reset the timer.
	/// A starting alpha between the two fades out first.
	/// </summary>
	void FixedUpdate () {

		#region 开局界面文字水波闪烁            
		Color color = m_StartGameImg.color;
		if (color.a == 1f)
		{
			m_isShow = false;
			updateTime = 0;
		}
		else
			if (m_StartGameImg.color.a == 0)
			{
				m_isShow = true;
				updateTime = 0;
			}
		if (!m_isShow)
		{
			updateTime += Time.deltaTime;
			m_StartGameImg.color = new Color(1, 1, 1, Mathf.Lerp(1, 0, updateTime / 2));
		}
		else {
			updateTime += Time.deltaTime;
			m_StartGameImg.color = new Color(1, 1, 1, Mathf.Lerp(0, 1, updateTime / 2));
		}
		#endregion


        
	}

    void Awake()
    {
		
		// The login, second login and more-games buttons are hidden when the SDK flags say not to
		// show them.
		if (!SdkManager.GetInstance().isShow360) {
			Transform loginIcon = gameObject.transform.Find ("TitleCanvas/MainPanel/Login");
			if (loginIcon != null) {
				loginIcon.gameObject.SetActive (false);
			}
		}
		
		if (!SdkManager.GetInstance().isShowLogin) {
			Transform loginIcon = gameObject.transform.Find ("TitleCanvas/MainPanel/Login1");
			if (loginIcon != null) {
				loginIcon.gameObject.SetActive (false);
			}
		}
		
		if (!SdkManager.GetInstance().isShowMore) {
			Transform loginIcon = gameObject.transform.Find ("TitleCanvas/MainPanel/MoreGame");
			if (loginIcon != null) {
				loginIcon.gameObject.SetActive (false);
			}
		}

        m_instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// The scene must contain an object named AudioPlayer; it is kept across scene loads and
		// its source is stored statically.
		GameObject obj=GameObject.Find ("AudioPlayer");
		s_audioSource=obj.GetComponent<AudioSource>();
		DontDestroyOnLoad(obj);


		GlobalLevelData.Instance.Init();//游戏内的初始数据，主要是关卡数据

        
		Application.targetFrameRate=60;
		Debugger.useLog = Debug.isDebugBuild;

		m_StartGameImg = gameObject.transform.Find ("TitleCanvas/MainPanel/startGame").GetComponent<Image>();

		m_titleEffect = gameObject.transform.Find ("uief_zhujiemiantexiao");
		m_titleEffect.gameObject.SetActive (false);
		m_gameVersion = gameObject.transform.Find ("TitleCanvas/MainPanel/versionsText").GetComponent<Text>();
		MiguAgree=gameObject.transform.Find ("UserInstructions").gameObject;
		MiguAgreetoggle=gameObject.transform.Find ("TitleCanvas/MainPanel/Toggle").GetComponent<Toggle>();
		GameObject audioMgr = (GameObject)Instantiate(Resources.Load("actor/common/AudioMgr"));
        audioMgr.name = FunctionSwitch.AUDIOMGR;
        DontDestroyOnLoad(audioMgr);

		SdkManager.GetInstance ().sdkLoading ();


		// Gun data is loaded before initGameData because Compatible, called there, reads and adds
		// to the gun list.
		if(m_isInit){
			GunDataManager.Instance.InitData();
			initGameData();
		}

		// On the first run the movie has no skip control; once seeCg is stored as 1, later runs
		// can cancel it with input.
		if (PlayerPrefs.GetInt("seeCg") == 1) {
			Handheld.PlayFullScreenMovie ("cg.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		} else {
			PlayerPrefs.SetInt ("seeCg", 1);
			Handheld.PlayFullScreenMovie ("cg.mp4", Color.black, FullScreenMovieControlMode.Hidden);
		}

		vp_GlobalEvent.Register(EventName.MIGU_AGREE, AgreeMiguToggle);
		vp_GlobalEvent.Register(EventName.MIGU_REFUSE, RefuseMiguToggle);
    }

	void Start(){
		MiguAgreetoggle.onValueChanged.AddListener(OnMiguToggleValueChange);
		m_miguagree= Internals.GetMiguagree() ;

        m_WarnCanvas = gameObject.transform.Find("WarnCanvas").gameObject;

        // The warning canvas stays up during the intro time and is hidden by PlayVoice.
        m_WarnCanvas.gameObject.SetActive(true);
        Image maskBg = m_WarnCanvas.transform.Find("bg").GetComponent<Image>();
    }

	private float m_timt = 0;
	/// <summary>
	/// Works as a sequence: count up to time seconds, then call PlayVoice once. After that it opens
	/// the agreement panel once while the state is 0, or starts the game on mouse release while it
	/// is 1. Any other state does nothing.
	/// </summary>
	private void Update(){
		if (m_timt <= time) {
			m_timt += Time.deltaTime;		
		}else if(isTime){			
			PlayVoice ();
		}else if(m_miguagree==0){
			if(!m_isMiguAgree){
				m_isMiguAgree=true;
				MiguAgree.SetActive(true);
			}
		}
        else if (m_miguagree == 1)
        {
            if (Input.GetMouseButtonUp(0))
            {
                StartGame();
            }
        }

	}

    /// <summary>
    /// 开始播放背景音乐
    /// </summary>
	void PlayVoice(){
        m_WarnCanvas.SetActive(false);
		// Clearing isTime keeps Update from calling this again.
		isTime = false;
		gameObject.transform.Find ("TitleCanvas").gameObject.SetActive (true);	
		gameObject.transform.Find ("ef_denglujiemian").gameObject.SetActive (true);

		// The extra title effect is shown for every SDK type except egame.
		if (SdkManager.GetInstance ().m_type == SdkManager.EN_SdkType.e_egame) {
			m_titleEffect.gameObject.SetActive (false);
		} else {			
			m_titleEffect.gameObject.SetActive (true);
		}		

		AudioMusicManager.PlayEffectByID("BG_out_music", audio, 0f, false, false);
	}


	void OnDestroy()
	{
		AudioMusicManager.StopEffectByID("BG_out_music");
		// Removes the Migu listeners registered in Awake.
		OnDestory();
	}

	
	/// <summary>
	/// Order matters here. Player data is loaded or created before Compatible rewrites its weapon
	/// slots, and SavePlayerData then stores the result. The saved game version is compared before
	/// it is overwritten near the end, and m_isInit is cleared only after that.
	/// </summary>
	void initGameData(){
		DataReportManager.instance.DataReportInit();
		BugReportManager.instance.BuglyInit();

		WeaponDataManager.instance.weaponDataInitLocal ();
		ItemManager.instance.initItems ();

		// A value of 0 leads to the new-player branch, which writes defaults and stores 1, so
		// later launches load the saved player instead.
		if (SaveManager.Instance.LoadFirstGame() == 0)
		{
			GlobalData.m_isNewPlayer = true;
			PlayerDataManager.GetInstance().initDefaultData();
			SaveManager.Instance.SaveFirstGame(1);
			SaveManager.Instance.SaveNotice(0);
			SaveManager.Instance.SaveDefenseLog(0);

		}
		else
		{
			GlobalData.m_isNewPlayer = false;
			PlayerDataManager.GetInstance().LoadPlayerData();
		}
		CurrencyManager.Instance.Init();
		

		//旧存档武器转新存档
		GunDataManager.Instance.Compatible();
		SaveManager.Instance.LoadModeData();

		PlayerDataManager.GetInstance().Init();
		PlayerDataManager.GetInstance().SavePlayerData();
		EquipDataManager.Instance.Init();
		RankManager.Instance.Init();
		SaveManager.Instance.LoadOnlineData();
		EnergyMgr.Instance.Init();
		if(PVP_RankManager.Instance.m_notFirstConnect)
		{
			PVP_RankManager.Instance.m_notFirstConnect = false;
			PVP_RankManager.Instance.GetMarchInfo();
		}
		
		
		SaveManager.Instance.InitGoldenTimes();

		PushManager.Instance.GetClosePointConfig (SdkManager.GetInstance ().hidePoint);
		PushManager.Instance.GetShowType (SdkManager.GetInstance ().showType);

		GlobalData.m_inGame = false;
		GlobalData.m_weaponExchangePop = true;
		GlobalData.m_collectionActivityIsOpen = false;
		GlobalData.m_springActIsOpen = false;
		GlobalData.m_turnActivityIsOpen = false;
		GlobalData.m_qqActivityIsOpen = false;
		GlobalData.m_weakSpotAttack = false;
		GlobalData.m_weakSpotMove = true;
		GlobalData.m_shotAirborne = false;
		GlobalData.m_guideGrenadePause = false;

		if(SaveManager.Instance.ModeGroup[1].GetlevelIsUnlock((int)ModeData.SevenDay)&& SaveManager.Instance.FirstPopSevenDay() == false)
		{
			SaveManager.Instance.SetFirstPopSevenDay();
		}

		GlobalLevelData.Instance.EndlessNum = SaveManager.Instance.GetEndlessNum();
		GlobalData.m_playername=SaveManager.Instance.GetPlayerNetName();
		NoticeBoardData.Instance.RefreshInfiniteRank();
		NoticeBoardData.Instance.NoticeList.Clear();

		TextAsset actDes=(TextAsset)Resources.Load("act");
		string actString=actDes.ToString();
		actString=actString.Replace("\\",string.Empty);
		SimpleJSON.JSONNode mJson = SimpleJSON.JSONNode.Parse(actString);
		UDActMgr.Instance.RequestAct(mJson);
		UDActMgr.Instance.OpenAct();
		UDActMgr.Instance.InitTaskState();
		UDActMgr.Instance.RefreshTaskState();

		m_gameVersion.text = FunctionSwitch.VERSION;
		string oldVersion = SaveManager.Instance.LoadOldVersion();
		var currentVersion = SaveManager.Instance.loadGameVersion();
		GlobalData.m_lastversion = currentVersion;
		// Mode data is converted only when a previous version was saved, it differs from the
		// running version, and the running version is 1.1.0.
		if (!String.IsNullOrEmpty(currentVersion) && currentVersion != FunctionSwitch.VERSION && FunctionSwitch.VERSION.Equals("1.1.0")) {
			SaveManager.Instance.ModeDataCompatible();
		}

		// The old-version value is written only once: the previously saved game version if there
		// is one, otherwise the running one.
		if (String.IsNullOrEmpty(oldVersion)) {
			if (String.IsNullOrEmpty(currentVersion)){
				SaveManager.Instance.SaveOldVersion (FunctionSwitch.VERSION);
			}else{
				SaveManager.Instance.SaveOldVersion (currentVersion);
			}
		}

		int levelUnlock = SaveManager.Instance.ModeGroup[1].GetUnlockLevel();
		// When the version changed and guides are on, each guide_compatible row whose level equals
		// the highest unlocked level moves the guide to that row's step, unless getStepByID
		// returns -1.
		if (!GuideManager.is_guide_debug && FunctionSwitch.m_isGuide && FunctionSwitch.VERSION != currentVersion) {
			SaveManager.Instance.SaveAttMonthDay();
			for (int index = 0; index < guide_compatible.Instance().num(); index++) {
				int level = guide_compatible.Instance().getIntById((index + 1).ToString(), "level");
				int guideId = guide_compatible.Instance().getIntById((index + 1).ToString(), "guide_ID");
				if (levelUnlock == level) {
					int step = GuideSystem.getStepByID (guideId);
					if (step != -1) {						
						GuideSystem.Instance().setStep(step);
						GuideSaveManager.Instance().saveStep();
					}
				}
			}
		}

		// Beyond level 30 the guide is set to a fixed step, whatever the rows above chose.
		if (levelUnlock > 30) {					
			GuideSystem.Instance().setStep(135);
			GuideSaveManager.Instance().saveStep();
		}


		// Storing the running version here makes the next launch skip the upgrade branches above.
		SaveManager.Instance.saveGameVersion(FunctionSwitch.VERSION);
		m_isInit = false;
		GuideSystem.Instance().init();
		ButtonUnblock.Instance().init();
		BuyManager.GetInstance().SupplyProccess();

		FecthPvpActivityInfo();

		ResetIntiModelLock();
	}

	/// <summary>
	/// 重置锁关
	/// </summary>
	private void ResetIntiModelLock()
	{
		// Lock levels come from mode_lock rows. Rows 1 to 3 give the mode unlock levels, and rows
		// 3 to 5 and 6 to 8 fill the two golden lock sets.
		ModeData.InfiniteLevel = mode_lock.Instance ().getIntById ("1", "lock_level");
		ModeData.PvpLevel =mode_lock.Instance ().getIntById ("2", "lock_level");
		ModeData.GoldenLevel = mode_lock.Instance ().getIntById ("3", "lock_level");

			ModeData.GoldenModeLock int3LockData=new ModeData.GoldenModeLock();
			int3LockData.m_ModeLock=mode_lock.Instance ().getIntById ("3", "lock_level");
			int3LockData.m_easy=mode_lock.Instance ().getIntById ("3", "lock_hero_level");
			int3LockData.m_simple=mode_lock.Instance ().getIntById ("4", "lock_hero_level");
			int3LockData.m_difficult=mode_lock.Instance ().getIntById ("5", "lock_hero_level");
			ModeData.GoldLockInt=int3LockData;


			ModeData.GoldenModeLock int5LockData=new ModeData.GoldenModeLock();
			int5LockData.m_ModeLock=mode_lock.Instance ().getIntById ("6", "lock_level");
			int5LockData.m_easy=mode_lock.Instance ().getIntById ("6", "lock_hero_level");
			int5LockData.m_simple=mode_lock.Instance ().getIntById ("7", "lock_hero_level");
			int5LockData.m_difficult=mode_lock.Instance ().getIntById ("8", "lock_hero_level");
			ModeData.CrackLockInt=int5LockData;


		System.DateTime oldTime=SaveManager.Instance.GetInitGoldenTime (EN_MODETYPE.E_Golden5) ;
		System.DateTime oldTime1=System.DateTime.Now ;

		// Server time replaces the device clock when GlobalData.isCurrentTime is set.
		if (GlobalData.isCurrentTime)
			oldTime1 = GlobalData.CurrentTime;
		
		// Only the date parts are compared, so golden times reset once, on the first launch of a
		// later day, and the current time becomes the new reference.
		if(Convert.ToDateTime (oldTime1.ToString ("yyyy/MM/dd")).CompareTo (Convert.ToDateTime (oldTime.ToString ("yyyy/MM/dd")))>=1){
			SaveManager.Instance.SaveGoldenTime (1,3,true);
			SaveManager.Instance.SaveGoldenTime (2,3,true);
			SaveManager.Instance.SaveinItGoldenTime (EN_MODETYPE.E_Golden5,oldTime1.ToString ());
		}
	}

	private void LuaInit(){
		GameObject crcobj = (GameObject)Instantiate (CrcGo);
		crcobj.name = "CRC";
	}

	private void OnGetCollectionConfig( uint _cmd, byte[] _content )
	{
		// First network step after the PVP fetch. A RetCode of 0 stores the collection info, sets
		// its open flag from state 1, and only then asks for the spring activity.
		CSGetActiveInfoRes resInfo = Network.PackCodec.Deserialize<CSGetActiveInfoRes>( _content ); 
		if( resInfo != null && resInfo.RetCode == 0 )
		{
			CollectionManager.Instance.CollectActivityInfo = resInfo.collect_info;
			GlobalData.m_collectionActivityIsOpen = resInfo.collect_info.state == 1 ? true : false;
			if( resInfo.collect_info.state == 1 )//活动开启
			{
				CollectionManager.Instance.NewActJudge( resInfo );
			}

            NetUtil.Instance.GetActivityTimeState(OnGetSpringActConfig, 2, false);
		}
	}

	private void OnGetSpringActConfig(uint _cmd, byte[] _content)
	{
		CSActiveControlRes data = Network.PackCodec.Deserialize<CSActiveControlRes>(_content);
		// Any successful reply marks the spring activity open; a failure leaves the false set in
		// initGameData.
		if( data != null && data.RetCode == 0 ) //获取新年活动信息成功
		{
			GlobalData.m_springActIsOpen = true;
		}
	}

	private void FecthPvpActivityInfo()
	{
		// Both the success path with non-null info and the error path go on to the collection
		// request; success with null info ends the chain.
		PvpRankActivityManager.RequestActivePvpActivity(
			(info, id, aType) =>
			{
				if (info != null)
				{
					PvpRankActivityManager.PvpActivity = info;
					PvpRankActivityManager.PvpActivityId = id;
					PvpRankActivityManager.PvpActivityType = aType;
					
					NetUtil.Instance.GetActivityState(OnGetCollectionConfig, bj.EnmActiveType.EnmActiveCollect, 3, false);
				}

			},
			code =>
			{
				Debug.LogError("Fetch PVP activity error " + code);
				
				NetUtil.Instance.GetActivityState(OnGetCollectionConfig, bj.EnmActiveType.EnmActiveCollect, 3, false);
			});
	}

	private void AgreeMiguToggle(){
	    MiguAgreetoggle.isOn = true;

        // After one second the panel flag is cleared and the stored state is read again, so Update
        // reopens the panel if the player is still undecided.
        TimerUtil.In(1, ()=> {
            m_isMiguAgree = false;
            m_miguagree = Internals.GetMiguagree();

            
        });
    }
	
	private void RefuseMiguToggle(){
		MiguAgreetoggle.isOn = false;

        TimerUtil.In(1, () => {
            m_isMiguAgree = false;
            m_miguagree = Internals.GetMiguagree();


        });
    }

	//同意或取消同意咪咕托管协议状态
	private void OnMiguToggleValueChange(bool isOn){		
		// Toggle changes act only while the stored state is undecided; unticking records a refusal
		// and reopens the agreement panel.
		if(Internals.GetMiguagree()==0){
			if(isOn){
				Internals.ArgreeMigu();
			}else{
				Internals.RefuseMigu();
				MiguAgree.SetActive(true);
			}
		}
	}

	private void OnDestory(){
		vp_GlobalEvent.Unregister(EventName.MIGU_AGREE, AgreeMiguToggle);
		vp_GlobalEvent.Unregister(EventName.MIGU_REFUSE, RefuseMiguToggle);
	}
}
