/*
 * Turns presses on the battle fire button into shots, grenade throws, vehicle fire or leaving a
 * crouch. OnPointerDown calls Fire once, and for carbine and autocannon weapons FireMessage also
 * starts a repeating Fire at the weapon's fire rate. OnPointerUp cancels that repeat and calls
 * FireUp. Global events can cancel the repeat and skip the next release (GIVEUPFIRE,
 * BUTTONFIREUP), block presses until resumed (CANCEL_SHOOT, RESUME_SHOOT), or start repeating fire
 * (TURRET_FIRE_F). Start must resolve the UI references under joyStickControl before any press
 * arrives.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FireButtonPress : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    AddBulletButtonPress m_addBulletScript;
    BattleUIManager m_BattleUIManager;
    CrouchButtonPress m_crouchScript;
    ThrowGrenades m_throwGrenades1;
    ThrowGrenades m_throwGrenades2;
    bool m_isShowButton = true;
    /// <summary>
    /// Set when an event gives up fire; the next OnPointerUp then only clears it instead of running
    /// the release logic.
    /// </summary>
    bool m_isGiveFire=false;

    //武器
    Transform m_crouchCrossHair;
    Transform m_fireCrossHair;
    Transform m_fireCrossHairImg;
    Transform m_snipeCrossHair;
    Transform m_vehicleCrossHair;

    public bool m_isChangeWP = false;
    ChangeWeapon m_weaponManager;
    FPSCameraController m_fpsCameraControl;
    /// <summary>
    /// Sniper cooldown in seconds. A sniper shot is allowed only while it is 0 or below, so the
    /// starting value of -0.1 lets the first shot through.
    /// </summary>
    float m_CountTime = -0.1f;
    float closeSnipeTime = 0.75f;
    /// <summary>
    /// True for 0.8 s after a grenade throw; while it is set, the crouch branch of Fire is skipped.
    /// </summary>
    bool m_fireDelay;
    bool m_IsFiring;
    PlayerData m_playerdata;
    HammerBarrel m_barrel;

    void Awake()
    {
        vp_GlobalEvent.Register(EventName.GIVEUPFIRE, GiveFire);
        vp_GlobalEvent.Register(EventName.BUTTONFIREUP,GiveUpFireUI);
        vp_GlobalEvent.Register(EventName.TURRET_FIRE_F, FireMessage);
        vp_GlobalEvent.Register(EventName.CANCEL_SHOOT, CancelShoot);
        vp_GlobalEvent.Register(EventName.RESUME_SHOOT, ResumeShoot);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.GIVEUPFIRE, GiveFire);
        vp_GlobalEvent.Unregister(EventName.BUTTONFIREUP, GiveUpFireUI);
        vp_GlobalEvent.Unregister(EventName.TURRET_FIRE_F, FireMessage);
        vp_GlobalEvent.Unregister(EventName.CANCEL_SHOOT, CancelShoot);
        vp_GlobalEvent.Unregister(EventName.RESUME_SHOOT, ResumeShoot);
    }

    // Use this for initialization
    void Start()
    {
        Transform uiControlTran = GameObject.Find("joyStickControl").transform;
        m_addBulletScript = uiControlTran.Find("addBulletButton").GetComponent<AddBulletButtonPress>();
        m_crouchScript = uiControlTran.Find("crouchButton").GetComponent<CrouchButtonPress>();
        m_throwGrenades1 = uiControlTran.Find("itemManager/item_1").GetComponent<ThrowGrenades>();
        m_throwGrenades2 = uiControlTran.Find("itemManager/item_2").GetComponent<ThrowGrenades>();
        m_BattleUIManager = uiControlTran.GetComponent<BattleUIManager>();

        m_crouchCrossHair = uiControlTran.Find("Crosshair/CrouchCrosshair/crossHairImage");
        m_fireCrossHair = uiControlTran.Find("Crosshair/FireCrosshair");
        m_fireCrossHairImg = uiControlTran.Find("Crosshair/FireCrosshair/CrosshairImage");
        m_snipeCrossHair = uiControlTran.Find("Crosshair/snipeCrossHair/snipeCrossHairImage");
        m_vehicleCrossHair = uiControlTran.Find("Crosshair/VehicleCrosshair/");
        m_weaponManager = uiControlTran.Find("wp_change").GetComponent<ChangeWeapon>();
        m_fpsCameraControl = GameObject.Find("Main Camera").GetComponent<FPSCameraController>();

		if (ButtonUnblock.Instance().GetIsShow("fireButton"))
		{
			SetButtonStatus(true);
		}
		else
		{
			SetButtonStatus(false);
		}

        m_playerdata = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
        if (GameModeManager.Instance.IsVehicleMode())
        {
            m_barrel = vp_GlobalEventReturn<Transform>.Send(EventName.GET_BARREL).GetComponent<HammerBarrel>();
        }
    }

    void Update()
    {
        if (m_IsFiring)
        {
            // Counts the sniper cooldown down. For example, a fire rate of 2 gives 0.5 s, so about
            // 30 frames at 60 fps pass before the next sniper shot.
            m_CountTime -= Time.deltaTime;
            if (m_CountTime <= 0)
            {
                m_CountTime = 0;
                m_IsFiring = false;
            }
        }

        // GuideManager.m_fireAllTime is set to 0 on a press and to -1 on release, so it only grows
        // while the button is held. Once it reaches m_fireTime, the FireContinue guide event is
        // sent on every later frame of that hold.
        if (GuideManager.m_fireAllTime >= 0)
        {
            GuideManager.m_fireAllTime += Time.deltaTime;
            if (GuideManager.m_fireAllTime >= GuideManager.m_fireTime)
            {
                vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "FireContinue", string.Empty);
            }
        }
    }

	public void Fire()
	{
		// Auto-reload: with no ammo and no reload running, a reload starts, unless a scope close
		// is still pending.
		if (m_addBulletScript.getCurrentBullet()<=0 && !m_addBulletScript.getAddBulletStatus() && !IsInvoking("snipeCloseDelay"))
		{
			m_addBulletScript.addBullet();
		}
		if (!m_addBulletScript.getAddBulletStatus() && vp_GlobalEventReturn<bool>.Send(EventName.RUNSTATE))
		{
		}

		//移动载具
		if (GameModeManager.Instance.IsVehicleMode())
		{
			// Vehicle fire plays the weapon sound, camera, crosshair and barrel effects and does
			// not change ammo here. Below a 0.8 time scale, all effects are paused right after the
			// sound starts.
			AudioMusicManager.Play3DEffectByID(m_playerdata.WeaponData.sound_fire, this.audio);
			if (Time.timeScale < 0.8)
				AudioMusicManager.PauseAllEffect();
			m_fpsCameraControl.ShootFire();
			m_vehicleCrossHair.GetComponent<VehicleAim>().FireEffect();
			m_barrel.PlayerAni();
		}
		else if (m_throwGrenades1.GetIsCatchGrenades())
		{
			vp_GlobalEvent.Send(EventName.RPG_FIRE);
		}
		else if (m_throwGrenades2.GetIsCatchGrenades())
		{
			vp_GlobalEvent<Vector3>.Send(EventName.GRENADE_FIRE, m_throwGrenades2.m_crossHairSight.GetSightPoint());
			m_fireDelay = true;
			Invoke("startFireDelay", 0.8f);
		}
		else if (m_crouchScript.getCrouchStatus() && !m_fireDelay && !m_addBulletScript.getAddBulletStatus())
		{
			vp_GlobalEvent<bool>.Send(EventName.CROUCH, false);
			m_crouchScript.setCrouchStatus(false);
			m_crouchCrossHair.gameObject.SetActive(false);
			switch (m_weaponManager.GetCurWeaponType())
			{
				case ChangeWeapon.EN_WeaponTakeType.e_Carbine:
					m_fireCrossHairImg.gameObject.SetActive(true);
					break;
				case ChangeWeapon.EN_WeaponTakeType.e_Snipe:
					break;
				case ChangeWeapon.EN_WeaponTakeType.e_Autocannons:
					m_fireCrossHairImg.gameObject.SetActive(true);
					break;
			}
		}
		else if (m_addBulletScript.getCurrentBullet()>0 && !m_addBulletScript.getAddBulletStatus() && !m_fpsCameraControl.m_ChangeCamera)
		{
			GameDefine.RoleActionType currentRoleAction = vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE);
			// Shots are taken only from idle, fire or crouch states; any other role action drops
			// the press.
			if (currentRoleAction != GameDefine.RoleActionType.E_Idle
				&& currentRoleAction != GameDefine.RoleActionType.E_Fire
				&& currentRoleAction != GameDefine.RoleActionType.E_Crouch
				&& currentRoleAction != GameDefine.RoleActionType.E_CrouchLeft
				&& currentRoleAction != GameDefine.RoleActionType.E_CrouchRight)
				return;

			switch (m_weaponManager.GetCurWeaponType())
			{
				case ChangeWeapon.EN_WeaponTakeType.e_Carbine:
				case ChangeWeapon.EN_WeaponTakeType.e_Autocannons:
					if (m_addBulletScript)
					{
						// In golden modes ammo is spent only when the golden_mode entry wpn_bullet
						// for the current mode is 0; any other value leaves the count unchanged.
						if (GlobalLevelData.Instance.IsGolden())
						{
							int returnReCoil = golden_mode.Instance().getIntById(((int)GlobalLevelData.Instance.CurModeType).ToString(), "wpn_bullet");
							if (returnReCoil == 0)
							{
								m_addBulletScript.setCurrentBullet((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)((int)m_addBulletScript.getCurrentBullet() - 1));
							}
						}
						else
						{
							m_addBulletScript.setCurrentBullet((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)((int)m_addBulletScript.getCurrentBullet() - 1));
						}
						m_addBulletScript.setBulletStatus(true);
					}
					vp_GlobalEvent.Send(EventName.FIRE);
					m_BattleUIManager.Fire();
					m_fireCrossHair.GetComponent<FireCrosshairEffect>().FireEffect();
					break;
				case ChangeWeapon.EN_WeaponTakeType.e_Snipe:
					if (m_weaponManager.GetCurWeaponType() == ChangeWeapon.EN_WeaponTakeType.e_Snipe)
					{
						// A press during the cooldown is dropped; otherwise a new cooldown of 1
						// divided by the fire rate starts.
						if (m_CountTime > 0)
						{
							return;
						}
						m_CountTime = 1.0f / m_playerdata.WeaponData.Weapon_fire_rate;
						m_IsFiring = true;
					}
					// No sniper shots fire while a scope close is pending. Firing the last bullet
					// (count 1 or less) schedules snipeCloseDelay after closeSnipeTime, and that
					// call closes the scope and reloads unless m_isChangeWP is set in the
					// meantime.
					if (!IsInvoking("snipeCloseDelay"))
					{
						if (m_addBulletScript.getCurrentBullet()<=1)
						{
							m_isChangeWP = false;
							m_addBulletScript.setCurrentBullet((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)((int)m_addBulletScript.getCurrentBullet() - 1));
							Invoke("snipeCloseDelay", closeSnipeTime);
						}
						else
						{
							m_addBulletScript.setCurrentBullet((CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)((int)m_addBulletScript.getCurrentBullet() - 1));
						}
                        m_BattleUIManager.Fire();
						vp_GlobalEvent.Send(EventName.FIRE);//发射一个子弹 
						
					}
					break;
			}

		}

		// The reload check runs again after the shot, so spending the last bullet can start a
		// reload at once; with a scope close pending, snipeCloseDelay reloads instead.
		if (m_addBulletScript.getCurrentBullet()<=0 && !m_addBulletScript.getAddBulletStatus() && !IsInvoking("snipeCloseDelay"))
		{
			m_addBulletScript.addBullet();
		}
	}

	void startFireDelay()
	{
		m_fireDelay = false;
	}

    void snipeCloseDelay()
    {
        // If m_isChangeWP has been set since the last sniper shot, the scope is left as it is.
        if(!m_isChangeWP)
        {
            m_addBulletScript.setBulletStatus(true);
            m_crouchCrossHair.gameObject.SetActive(true);
            m_snipeCrossHair.gameObject.SetActive(false);
            vp_GlobalEvent<bool>.Send(EventName.OPENSNIPEGLASS, false);
            vp_GlobalEvent<bool>.Send(EventName.SHOWPLAYER, true);
            if (m_addBulletScript.getCurrentBullet() <= 0 && !m_addBulletScript.getAddBulletStatus())
            {
                m_addBulletScript.addBullet();
            }
        }
    }
	/// <summary>
	/// 当角色死亡 取消开枪
	/// </summary>
	public void playerDie()
	{
		m_crouchCrossHair.gameObject.SetActive(true);
		m_snipeCrossHair.gameObject.SetActive(false);
		m_fireCrossHairImg.gameObject.SetActive(false);
	}

	/// <summary>
	/// fire button up
	/// </summary>
	public void FireUp()
	{
		// Release does nothing while reloading, running or crouched; otherwise FIREUP is sent only
		// if ammo remains.
		if (m_addBulletScript.getAddBulletStatus() || vp_GlobalEventReturn<bool>.Send(EventName.RUNSTATE))
		{
			return;
		}
		else if (m_crouchScript.getCrouchStatus())
		{

		}
		else if (m_addBulletScript.getCurrentBullet()>0 && !m_addBulletScript.getAddBulletStatus())
		{
			vp_GlobalEvent.Send(EventName.FIREUP);
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		m_isGiveFire = false;
		// Presses are ignored while the button is hidden or while shooting is cancelled by
		// CANCEL_SHOOT.
		if (m_isShowButton && !_isCancelShoot)
		{
			vp_GlobalEvent<string,string>.Send ("GuideSystemEventName","ClickButton","fireButton");
            // Automatic weapons get an immediate Fire plus a repeat that starts 0.1 s later; other
            // weapons fire once per press.
            if (m_weaponManager.GetCurWeaponType() == ChangeWeapon.EN_WeaponTakeType.e_Carbine || m_weaponManager.GetCurWeaponType() == ChangeWeapon.EN_WeaponTakeType.e_Autocannons)
            {
                FireMessage();
            }
            Fire();
			GuideManager.m_fireAllTime = 0;
		}

	}

    void GiveUpFireUI()
    {
        m_isGiveFire = true;
        CancelInvoke("Fire");
    }

    void GiveFire()
    {
        m_isGiveFire = true;
        CancelInvoke("Fire");
        FireUp();
    }

	public void OnPointerUp(PointerEventData eventData)
	{
		// After an event gives up fire, the repeat is already cancelled, so this release only
		// resets the flag.
		if (!m_isGiveFire)
		{
			if (m_isShowButton)
			{
                if (m_weaponManager.GetCurWeaponType() == ChangeWeapon.EN_WeaponTakeType.e_Carbine || m_weaponManager.GetCurWeaponType() == ChangeWeapon.EN_WeaponTakeType.e_Autocannons)
                {
                    CancelInvoke("Fire");
                }

				FireUp();
				if (GuideManager.m_fireAllTime >= GuideManager.m_fireTime)
				{
					vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "FireContinue", string.Empty);
				}
				// Setting -1 stops the guide hold timer in Update until the next press sets it
				// back to 0.
				GuideManager.m_fireAllTime = -1;
			}
		}
		else
		{
			m_isGiveFire = false;
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (m_isShowButton)
		{
			vp_GlobalEvent.Send(EventName.CAMERAMOVE);
		}
	}

    public void SetButtonStatus(bool buttonStatus)
    {
        // Hiding the button makes it transparent and non-interactable, and the pointer handlers
        // also check m_isShowButton.
        m_isShowButton = buttonStatus;
        Color clr;
        if (m_isShowButton)
        {
            clr = new Color(1, 1, 1, 1);
        }
        else
        {
            clr = new Color(1, 1, 1, 0);
        }
        GetComponent<Button>().interactable = buttonStatus;
        GetComponent<Image>().color = clr;
    }

	void FireMessage()
	{
		// Player data is fetched here if Start has not set it yet, because TURRET_FIRE_F is
		// registered in Awake and can arrive first. For example, a fire rate of 10 repeats Fire
		// every 0.1 s.
		if (m_playerdata == null)
		{
			m_playerdata = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
		}
		InvokeRepeating("Fire", 0.1f, 1.0f / m_playerdata.WeaponData.Weapon_fire_rate);
	}

    bool _isCancelShoot = false;
    void CancelShoot()
    {
        _isCancelShoot = true;
        // Also stops any repeating Fire that is already running.
        CancelInvoke("Fire");
    }
    void ResumeShoot()
    {
        _isCancelShoot = false;
    }
}
