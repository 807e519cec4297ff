/*
 * Rotates the player's camera root from touch input, from an aim-assist state machine, from a
 * smooth recentring request and from the victory camera move, all around the local angles captured
 * in Start. UpDateCameraRoot turns normalised touch deltas into pitch and yaw and clamps them to
 * limits around those angles. Update sphere-casts from the main camera, picks a point on an enemy
 * and slerps the root toward it. m_RootAngle is the shared record that touch rotation builds on,
 * so the aim-assist and recentring paths refresh it from the transform after they rotate. Global
 * events are registered in Awake and unregistered in OnDestroy, and in vehicle mode touch and
 * aim-assist rotation are mirrored onto the turret and barrel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class CameraRootController : MonoBehaviour
{
    /// <summary>
    /// Set in Start to the FPS camera's minFov/maxFov ratio, then reset to 1 by every
    /// UpDateCameraRoot call that gets past its early returns.
    /// </summary>
    public float m_cameraSpeedFactor;//摄像机灵敏度因子
    public float m_cameraSpeedFactorCsv;

	/// <summary>
	/// Pitch (x) and yaw (y) that touch rotation adds to. After clamping it can hold values such as
	/// -5 that the transform reports back as 355, so it is kept as its own record rather than read
	/// from the transform each time.
	/// </summary>
	private Vector3 m_RootAngle;
	/// <summary>
	/// Local position the victory move heads for, built in Awake from the root's directions at that
	/// moment.
	/// </summary>
	private Vector3 m_vectoyPosition;
	private Vector3 m_vectoyRotation;
	/// <summary>
	/// Signed angle distance from the current angles to the victory pose, set by EventGameSucess
	/// and consumed by lerpRotation.
	/// </summary>
	private Vector3 m_RotationDis;
	private Transform m_transform;
	/// <summary>
	/// Local angles at Start; the clamp limits are offsets from it, and the offsets saved to player
	/// data and sent as CurAngle are measured from it.
	/// </summary>
	private Vector3 m_limitOrgAngles;
	/// <summary>
	/// Offsets added to m_limitOrgAngles to give the upper clamp bound for pitch (x) and yaw (y).
	/// </summary>
	public Vector3 m_limitAnglesUp;
	/// <summary>
	/// Entered as positive magnitudes; Start negates x and y so they become offsets below the
	/// original angles.
	/// </summary>
	public Vector3 m_limitAnglesDown;
    public float m_DownAngle;
    public float m_UpAngle;
	private FPSCameraController CameraController;
    /// <summary>
    /// Aim assist starts in Detect, so the first allowed Update already casts for a target.
    /// </summary>
    private AssistAimStatus aimStatus = AssistAimStatus.Detect;
    private const float SphereRadius = 0.5f;
    private const float detectDistance = 100.0f;
    float m_cameraMoveSpeed = 50f;
    /// <summary>
    /// Set by the SIGHTENEMY event; only the value 1 sets it.
    /// </summary>
    bool m_IsAimed;
    bool m_bDraging;
    /// <summary>
    /// True once aim assist has settled on its target; cleared whenever AimDetect starts a new
    /// move.
    /// </summary>
    bool m_IsArrTarget;
    public float CameraMoveSpeed 
    {
        get {
            return m_cameraMoveSpeed;
        }
        set {
            // The saved sensitivity is truncated to an int, so setting 37.8 saves 37 while the
            // live speed keeps 37.8; every set also writes the player data to storage.
            PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)value;
            m_cameraMoveSpeed = value;
            SaveManager.Instance.SavePlayerData(PlayerDataManager.GetInstance().P_playerData);
        }
    }

    public Vector3 RootAngle
    {
        set {
            // Write-only; touch rotation continues from whatever angle is set here.
            m_RootAngle = value;
        }
    }

    //摄像机y坐标系的移动加速系数
    public float yFactor = 0.5f;
    PlayerData m_playerData;
	
    void Awake() {
        m_transform = transform;
            // A saved sensitivity of 0 or below keeps the default speed of 50.
            if (PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen > 0)
            {
                m_cameraMoveSpeed = PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen;
            }
		
        //first info
		m_vectoyPosition = - transform.forward*1.0f + -transform.up *0.45f + -transform.right *0.25f;
		// Victory pitch of -8 degrees; EventGameSucess measures the pitch distance to it.
		m_vectoyRotation = new Vector3(-8f,0f,0f);
		m_RotationDis = new Vector3 (0f, 0f, 0f);
        // Paired with UnregisterAll in OnDestroy so the global event handlers do not outlive this
        // component.
        RegisterAll();
	}
	
    void RegisterAll()
    {
         vp_GlobalEvent<int>.Register(EventName.SIGHTENEMY, Aimed);
         vp_GlobalEventReturn<CameraRootController>.Register(EventName.GETCAMARE, GetCameraFunction);
        vp_GlobalEvent.Register(EventName.GAMESUCESS, EventGameSucess);
        vp_GlobalEvent.Register(EventName.PLAY_HELICOPTER_FLASH, EventPlayFlash);
    }

    void OnDestroy()
    {
        UnregisterAll();
    }

    void UnregisterAll()
    {
        vp_GlobalEvent<int>.Unregister(EventName.SIGHTENEMY, Aimed);
        vp_GlobalEventReturn<CameraRootController>.Unregister(EventName.GETCAMARE, GetCameraFunction);
        vp_GlobalEvent.Unregister(EventName.GAMESUCESS, EventGameSucess);
        vp_GlobalEvent.Unregister(EventName.PLAY_HELICOPTER_FLASH, EventPlayFlash);
    }

    void EventPlayFlash()
    {
        if (m_flashBullet == null)
        {
            // The flash effect is created only on the first event, under the child named "Main
            // Camera"; later events just re-enable its animation script.
            m_flashBullet = (GameObject)Instantiate(Resources.Load("effect/FlashBullet"));
            m_flashBullet.transform.parent = transform.FindChild("Main Camera").transform;
            m_flashBullet.transform.localPosition = new Vector3(0, 0, 0.78f);
            m_flashBullet.transform.localEulerAngles = new Vector3(270, 0, 0);
        }
        HelicopterFlashAnimation hfa = m_flashBullet.GetComponent<HelicopterFlashAnimation>();
        hfa.SetScriptEnable(true);
    }

    /// <summary>
    /// Answers the GETCAMARE query so other code can reach this controller through the event
    /// system.
    /// </summary>
    public virtual CameraRootController GetCameraFunction()
    {
        return this;
    }
	// Use this for initialization
	void Start () {
        m_RootAngle = transform.localEulerAngles;
        m_limitOrgAngles = transform.localEulerAngles;
		// Runs once; calling it again would flip the signs back.
		m_limitAnglesDown = new Vector3(-m_limitAnglesDown.x,-m_limitAnglesDown.y,0f);
        LoadConfig();
	    CameraController = GameObject.Find("Main Camera").GetComponent<FPSCameraController>();
	    // The main camera must carry an FPSCameraController, or this line throws.
	    m_cameraSpeedFactor = CameraController.minFov / CameraController.maxFov;
	    // The z component is the main camera's world z, and it takes part in the screen-distance
	    // comparisons in AimDetect.
	    m_ScrennCenter = new Vector3(Screen.width / 2f, Screen.height / 2f, Camera.main.transform.position.z);
        // UpDateCameraRoot and UpdateToCenter dereference m_playerData, so they rely on Start
        // having run.
        m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);

        //载具
        if (GameModeManager.Instance.IsVehicleMode()){
            // Only fetched in vehicle mode; otherwise both stay null and UpdateVehicleRotation
            // does nothing.
            m_turret = vp_GlobalEventReturn<Transform>.Send(EventName.GET_TURRET);
            m_barrel = vp_GlobalEventReturn<Transform>.Send(EventName.GET_BARREL);
            transform.localPosition = new Vector3(-0.71f, 0.69f, -0.4f);
        }
	}
    
    #region 辅助瞄准
    // Update is called once per frame
    void Update() {
        if (!CanUseAimAssit()){
            return;
        }
        // While a target is tracked, MoveAim switches back to Detect unless the target is reached,
        // so Detect and Move alternate frame by frame and the target is re-checked every other
        // frame; None waits 0.25 s in tick before detecting again.
        switch (aimStatus){
            case AssistAimStatus.Detect:
                AimDetect();
                break;
            case AssistAimStatus.Move:
                MoveAim();
                break;
            case AssistAimStatus.None:
                // once keeps repeated None frames from stacking tick coroutines; tick clears it.
                if (!once) { 
                    targetRot = Quaternion.identity;
                  once = true;    
                  StartCoroutine(tick());
                }
                break;
        }
    }

    /// <summary>
    /// Slerp rate for aim assist; at 60 fps the step factor is 20/60, about 0.33 of the remaining
    /// angle per Move frame.
    /// </summary>
    private float aimAssistSpeed = 20f;
    void AimDetect() {
        // No target is searched for while the player is dragging.
        if (m_bDraging) {
            return;
        }
        Transform cam = Camera.main.transform;
        Ray ray = new Ray(cam.position, cam.forward);
        // The cast is a 0.5-unit sphere along the main camera's forward up to 100 units, on the
        // AutoAim mask only; hitInfo is kept in a field.
        bool hit = Physics.SphereCast(ray, SphereRadius, out hitInfo, detectDistance, Layers.Mask.AutoAim);
        if (hit && AimMoveEnable())
        {
            var pos2D = new Vector2(Camera.main.transform.position.x , Camera.main.transform.position.z);
            var enemyPos2D = Vector2.zero;
            // Only hits on the enemy layer can pick a target; any other hit leaves the state in
            // Detect.
            if (hitInfo.collider.gameObject.layer == Layers.Enemy) {
                var go = ColliderCache.Instance.GetRoot(hitInfo.collider.gameObject);
                if (go.GetComponent<Balloon>() || go.GetComponent<GoldenParachute>())
                {
                    return;
                }
                var enemy = go.GetComponent<EnemyModel>();
                if (enemy == null)
                {
                    return;
                }
                var ePos = enemy.transform.position;
                enemyPos2D = new Vector2(ePos.x, enemy.transform.position.z);
                // Distance on the XZ plane only: an enemy 4 units ahead and 30 units above counts
                // as 4 and so pauses aim assist.
                var distance = Vector2.Distance(enemyPos2D, pos2D);
                if (enemy.Enemy_CurrentHp <= 0 || distance < 5f) { 
                    aimStatus = AssistAimStatus.None;
                    m_TargetTransform = null;
                    return;
                }
                if (enemy != null) {
                    if (m_TargetTransform != null)
                    {
                        var model = ColliderCache.Instance.GetRoot(m_TargetTransform.gameObject);
                        if (model == null)
                        {
                            return;
                        }
                        var enemyComponment = model.GetComponent<EnemyModel>();
                        if (enemyComponment == null)
                        {
                            return;
                        }
                        // The existing target is kept only if its root object's name ends with the
                        // newly hit enemy's name; otherwise a point on the new enemy is chosen.
                        if (!enemyComponment.name.EndsWith(enemy.name))
                            m_TargetTransform = null;
                    }
                    if (m_TargetTransform == null) {
                        if (enemy.BodyPoint.Length > 0)
                        {
                           // The last entry of BodyPoint is the candidate body point.
                           m_bodyPosTr=enemy.BodyPoint[enemy.BodyPoint.Length - 1].transform;
                        }
                        else
                        {
                            Debugger.LogWarning("target is null !");
                            m_bodyPosTr = null;
                        }
                       
                        // Picks the aim point nearer the screen centre: the last body point or the
                        // hit point. If the enemy has no body points, the hit point is used.
                        if(m_bodyPosTr != null && Vector3.Distance(m_ScrennCenter, Camera.main.WorldToScreenPoint(enemy.HitPoint.transform.position)) > Vector3.Distance(m_ScrennCenter, Camera.main.WorldToScreenPoint(m_bodyPosTr.position)))
                        {
                            m_TargetTransform = m_bodyPosTr;
                        }
                        else
                        {
                            m_TargetTransform = enemy.HitPoint.transform;
                        }

                    }
                    // An enemy that is not Loaded gives no move; the target is cleared and
                    // detection continues.
                    if (m_TargetTransform != null && enemy.Loaded) {
                        var targetVector = m_TargetTransform.position - Camera.main.transform.position;
                        targetRot = Quaternion.LookRotation(targetVector);
                        // Subtracting the main camera's local angles leaves the rotation this root
                        // needs so that the camera itself faces the target.
                        var angles = targetRot.eulerAngles - Camera.main.transform.localEulerAngles;
                        targetAngle = angles;
                        aimStatus = AssistAimStatus.Move;
                        m_IsArrTarget = false;
                    }
                    else {
                        m_TargetTransform = null;
                    }
                }
            }
        }
    }
    Quaternion targetRot = Quaternion.identity;
    Vector3 targetAngle = Vector3.zero;
    void MoveAim() {
        // Aim assist stops only when input is moving and a drag is active at the same time.
        if (!AimMoveEnable() && m_bDraging) {
            aimStatus = AssistAimStatus.None;
            return;
        }
        // Settled once SIGHTENEMY reports aiming and the root is within 0.1 degrees of the target
        // rotation; the target is then dropped and targetAngle pinned to the current rotation.
        if (m_IsAimed && 0.1f > Quaternion.Angle(transform.rotation, Quaternion.Euler(targetAngle))) {
            aimStatus = AssistAimStatus.None;
            m_IsArrTarget = true;
            m_TargetTransform = null;
            targetAngle = transform.rotation.eulerAngles;
        }
        else {
            aimStatus = AssistAimStatus.Detect;
        }
        // m_RootAngle is refreshed before the step, so it and the CurAngle offset lag the rotation
        // below by one frame.
        m_RootAngle = transform.localEulerAngles;
        vp_GlobalEvent<Vector3>.Send("CurAngle", m_RootAngle - m_limitOrgAngles);
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(targetAngle), Time.deltaTime * aimAssistSpeed);
        // Passes yaw to the turret and pitch to the barrel, as touch rotation does.
        UpdateVehicleRotation(transform.localEulerAngles.y, transform.localEulerAngles.x);
    }
    /// <summary>
    /// Re-arms detection 0.25 s after a pause.
    /// </summary>
    IEnumerator tick() {

        yield return new WaitForSeconds(0.25f);
        aimStatus = AssistAimStatus.Detect;
        once = false;
    }

    bool AimMoveEnable() {
        bool result = true;
        // Mouse drag is checked first; touches are only examined when the left button is not held,
        // and any touch in the Moved phase disables assist.
        if (Input.GetMouseButton(0)) {
            if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0) { 
                result = false;
            }
        }
        else if (Input.touchCount > 0) {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Moved)
                {
                    result = false;
                }
            }

        }   
        // After arriving, assist stays off while the target is still reported as aimed, which also
        // stops AimDetect from picking a new target.
        if (m_IsAimed && m_IsArrTarget )
        {
            result = false;
        }
        return result;
    }

    void Aimed(int _value)
    {
        if (_value == 1)
        {
            m_IsAimed = true;
        }
        else
        {
            m_IsAimed = false;
        }
    }
    #endregion

    //===============================================
    // 自动平稳转回中心
    //===============================================
    public void RotateToCenter() { 
        m_IsSmoothRotate = true;
        // (5, 0, 0) is the centre pose in local Euler angles.
        m_targetRotation = new Vector3(5, 0, 0);
    }
    public void RotateToTarget(Vector3 _target) { 
        m_IsSmoothRotate = true;
        // Completion compares raw Euler components as reported by the transform (0–360), so
        // _target should be given in that form to finish.
        m_targetRotation = _target;
    }

	void FixedUpdate () {
        UpdateToCenter();
	}
	
    bool m_IsSmoothRotate;//摄像机复位标记
    Vector3 m_targetRotation;//摄像机目标旋转角度
    void UpdateToCenter() {
        if (m_IsSmoothRotate) {
            // Touch input stays disabled on every physics step until the rotation finishes.
            BattleUIManager.Instance.SetTouchEnable(false);
            // In FixedUpdate deltaTime is the fixed step; with a 0.02 s step the factor is 0.2 of
            // the remaining rotation per step.
            m_transform.localRotation = Quaternion.Lerp(m_transform.localRotation, Quaternion.Euler(m_targetRotation), Time.deltaTime * 10);
            // Finishes once the Euler distance is under 4.5 degrees; the remaining gap is not
            // snapped.
            if (Vector3.Distance(m_transform.localRotation.eulerAngles, m_targetRotation) < 4.5f)
            {
                BattleUIManager.Instance.HideEventMask(true, BattleUIManager.HideMaskType.E_CameraRoot);
                BattleUIManager.Instance.SetTouchEnable(true);
                m_IsSmoothRotate = false;
                //缓存摄像头现在位置
                m_RootAngle = m_transform.localEulerAngles;
                // Syncing m_RootAngle and the saved offset keeps the next touch drag from jumping
                // back to the pre-recentre angle.
                m_playerData.m_cureentOrAngles = m_RootAngle - m_limitOrgAngles;
                // Aim assist is switched on here only when the saved setting allows it.
                if (SaveManager.Instance.GetAssistAim())
                {
                    PlayerDataManager.GetInstance().IsAssistAim = true;
                }
            }
            
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        m_bDraging = false;
        // None makes Update start tick, so detection resumes 0.25 s after the drop.
        aimStatus = AssistAimStatus.None;
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_bDraging = true;
        // Dropping the target forces AimDetect to re-pick once dragging ends.
        m_TargetTransform = null;
    }

    public bool IsInDragMove() {
        return m_bDraging;
    }

    //角度调整单位
    public float GetAngleUnit()
    {
        return 10;
    }

    //速度调整单位
    public float GetSpeedUnit()
    {
        return 10;
    }

    // up angle limit 调整单位
    public Vector3 GetAnglesUpUnit()
    {
        return new Vector3(10, 20, 0);
    }
    // down angle limit 调整单位
    public Vector3 GetAnglesDownUnit()
    {
        return new Vector3(-10, -20, 0);
    }

    void LoadConfig() {
        // Fixed values; in first mode UpDateCameraRoot replaces m_DownAngle with the weapon's
        // aim_angle.
        m_DownAngle = 45;
        m_UpAngle = 100;      
    }

    bool once;


    //摄像机旋转
    //_value 归一化后的触屏移动坐标
    public void UpDateCameraRoot(Vector2 _value)
    {
        // Touch rotation is ignored at game over, and also whenever GlobalData.m_weakSpotMove is
        // false.
        if (PlayerDataManager.GetInstance().m_IsGameOver)
        {
            return;//结算时摄像机跳转到中心，不用实时更新
        }
        if (!GlobalData.m_weakSpotMove)
        {
            return;
        }
        float _angleFactor = 0f;
        // The angle factor scales the whole gain: the weapon's aim_angle in first mode, otherwise
        // m_UpAngle (100).
        if (m_playerData.m_IsFirst)
        {
            m_cameraSpeedFactor = 1.0f;
            m_DownAngle = m_playerData.WeaponData.aim_angle;
            _angleFactor = m_DownAngle;
        }
        else
        {
            m_cameraSpeedFactor = 1.0f;
            _angleFactor = m_UpAngle;
        }

        // A zero delta leaves the angles and saved offset untouched.
        if (_value != Vector2.zero)
        {
            // Smaller deltas get a larger boundary and so a smaller exponent: below 0.001 uses
            // 100, below 0.002 uses 80, otherwise 50.
            float _bundaryY = 50.0f;
            float _bundaryX = 50.0f;

            const float PowerDegree = 2.0f;

            float tempValue = 0.0f;
            tempValue = Mathf.Abs(_value.x);
            if (tempValue < 0.001f)
            {
                _bundaryX = 100.0f;
            }
            else if (tempValue < 0.002f)
            {
                _bundaryX = 80.0f;
            }

            tempValue = Mathf.Abs(_value.y);
            if (tempValue < 0.001f)
            {
                _bundaryY = 100.0f;
            }
            else if (tempValue < 0.002f)
            {
                _bundaryY = 80.0f;
            }

            //摄像机y坐标方向的移动系数
            //y方向的移动施加0.5系数减弱移动幅度
            float ty = _value.y * (_angleFactor * Mathf.Pow(PowerDegree, (m_cameraMoveSpeed / _bundaryY)))*yFactor;

            // Gain is angleFactor * 2^(speed/boundary). With speed 50, factor 100 and x = 0.01:
            // boundary 50, 2^1 = 2, tx = 2 degrees; with x = 0.0005: boundary 100, 2^0.5 ≈ 1.41,
            // tx ≈ 0.07. ty is further halved by yFactor.
            float tx =_value.x* (_angleFactor * Mathf.Pow(PowerDegree, (m_cameraMoveSpeed / _bundaryX)));
            //y方向的控制将耦合摄像机的旋转角度，需要运算得到摄像机目标旋转角度角度，保存在rootAngle中
            float ry = m_RootAngle.x - ty;
            // Positive y lowers the x angle, which tilts the camera up; both start from
            // m_RootAngle rather than the transform.
            float rx = m_RootAngle.y + tx;

            // Pitch is clamped to [origin.x + down.x, origin.x + up.x], and yaw to the same range
            // built from the y components.
            ry = limitValue(ry,m_limitAnglesUp.x + m_limitOrgAngles.x,m_limitAnglesDown.x + m_limitOrgAngles.x,m_limitOrgAngles.x);
            rx = limitValue(rx, m_limitAnglesUp.y + m_limitOrgAngles.y, m_limitAnglesDown.y + m_limitOrgAngles.y, m_limitOrgAngles.y);

            m_RootAngle = new Vector3(ry,rx,0);
            transform.localEulerAngles = m_RootAngle;
            UpdateVehicleRotation(m_RootAngle.y, m_RootAngle.x);
            m_playerData.m_cureentOrAngles = m_RootAngle - m_limitOrgAngles;
        }
    }

    /// <summary>
    /// Clamps curvalue between limitvaluedown and limitvalueup, first trying a ±360 wrap when the
    /// value is over 180 away from limitOrg. Example: origin 10, range [-10, 50], value 355: 355
    /// exceeds 190, so it tries -5, which lies inside and is returned. A value of 200 wraps to
    /// -160, which lies outside, so 50 is returned.
    /// </summary>
    float limitValue(float curvalue, float limitvalueup, float limitvaluedown,float limitOrg)
    {
        if (curvalue > limitvalueup)
        {
            if (curvalue > limitOrg + 180)
            {
                float fixValue = limitValue(curvalue - 360, limitvalueup, limitvaluedown, limitOrg);
                // A wrapped value is accepted up to 0.5 degrees outside the range.
                if (fixValue <= limitvalueup + 0.5f && fixValue >= limitvaluedown - 0.5f)
                {
                    return fixValue;
                }
            }
            return limitvalueup;
        }
        else if (curvalue < limitvaluedown)
        {
            if (curvalue < limitOrg - 180)
            {
                float fixValue = limitValue(curvalue + 360, limitvalueup, limitvaluedown, limitOrg);
                if (fixValue <= limitvalueup + 0.5f && fixValue >= limitvaluedown - 0.5f)
                {
                    return fixValue;
                }
            }
            return limitvaluedown;
        }
        else
            return curvalue;
    }

    public void EventGameSucess()
    {//Event deal
        // Measures how far pitch is from -8 and yaw from the original yaw, choosing for each axis
        // between the direct difference and that difference minus 360, whichever is smaller in
        // size. Example: pitch 352 gives 360 or 0, so 0 is used; pitch 20 gives 28 or -332, so 28.
        Vector3 _Angle = transform.localEulerAngles;
        if (Mathf.Abs(_Angle.x - m_vectoyRotation.x) < Mathf.Abs(_Angle.x - m_vectoyRotation.x - 360))
        {
            m_RotationDis.x = _Angle.x - m_vectoyRotation.x;
        }
        else
        {
            m_RotationDis.x = _Angle.x - m_vectoyRotation.x - 360;
        }

        if (Mathf.Abs(_Angle.y - m_limitOrgAngles.y) < Mathf.Abs(_Angle.y - m_limitOrgAngles.y - 360))
        {
            m_RotationDis.y = _Angle.y - m_limitOrgAngles.y;
        }
        else
        {
            m_RotationDis.y = _Angle.y - m_limitOrgAngles.y - 360;
        }
        // Roll is measured directly, without the 360 choice.
        m_RotationDis.z = _Angle.z - m_limitOrgAngles.z;
        // The victory move starts 0.6 s after the event.
        TimerUtil.In(0.6f, GameSucessDelay);
    }

    void GameSucessDelay() {
        // Started by name, so it can be stopped with StopCoroutine("lerpRotation").
        StartCoroutine("lerpRotation",1.0f);
        StartCoroutine(InterpolationChange(gameObject, m_vectoyPosition, Vector3.zero, 3.0f));
    }

    IEnumerator lerpRotation(float _value) {
        float _tim = _value;
        while (_tim > 0)
        {
            _tim -= Time.deltaTime;
            // Each frame rotates by -distance * deltaTime / duration, adding up to about the full
            // distance over _value seconds, and cancels the current roll on every frame.
            transform.Rotate(new Vector3(- m_RotationDis.x * Time.deltaTime / _value, - m_RotationDis.y * Time.deltaTime / _value, -transform.localEulerAngles.z));
            yield return null;
        }
    }

    /// <summary>
    /// 平滑过度更改摄像机位置
    /// </summary>
    /// <param name="_gameobject">GameObject.</param>
    /// <param name="_position">Position.</param>
    /// <param name="_rotation">Rotation.</param>
    /// <param name="_time">Time.</param>
    IEnumerator InterpolationChange(GameObject _gameobject, Vector3 _position, Vector3 _rotation, float _time) {
        // For _time seconds, moves the local position toward m_vectoyPosition by the fraction
        // _time * deltaTime each frame, an easing approach rather than a fixed-speed one; nothing
        // moves when _position is zero.
        float _tim = _time;
        while (_tim > 0)
        {
            _tim -= Time.deltaTime;
            if (_position != Vector3.zero)
            {// any one
                transform.localPosition = Vector3.Lerp(transform.localPosition, m_vectoyPosition, _time * Time.deltaTime);
            }
            yield return null;
        }
    }

    /// <summary>
    /// 设置机炮角度
    /// </summary>
    /// <param name="y">Y.</param>
    /// <param name="z">The z coordinate.</param>
    void UpdateVehicleRotation(float y, float z){
        // y becomes the turret's local yaw and z the barrel's local z rotation; callers pass the
        // root's pitch as z.
        if (m_turret != null)
        {
            m_turret.localEulerAngles = new Vector3(0, y, 0);
        }
        if (m_barrel != null)
        {
            m_barrel.localEulerAngles = new Vector3(0, 0, z);
        }
    }

    bool CanUseAimAssit()
    {
        // Aim assist needs the player's assist flag and is off in PVP and ad PVP modes.
        return PlayerDataManager.GetInstance().IsAssistAim
        //PVP模式
        && GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_PVP
        //广告PVP
        && !GameModeManager.Instance.IsAdPvpMode();
    }

    enum AssistAimStatus { 
        None,
        Detect,
        Move,
        Finish
    }
    RaycastHit hitInfo;
    /// <summary>
    /// Point on the current enemy that aim assist rotates toward; null means the next detection
    /// picks a new one.
    /// </summary>
    Transform m_TargetTransform;
    Transform m_bodyPosTr;
    Vector3 m_ScrennCenter = Vector3.zero;
    /// <summary>
    /// Flash effect shared by repeated PLAY_HELICOPTER_FLASH events.
    /// </summary>
    GameObject m_flashBullet;//机载绑定闪光弹

    Transform m_turret;     //机载绑定机炮
    Transform m_barrel;     //机载绑定机炮guan
}
