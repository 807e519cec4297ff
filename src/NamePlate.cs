/*
 * Drives an enemy's overhead display: a plate with name, level and HP bar, and a separate icon
 * canvas under EiconbgCav. The ENEMY_NAME_CREATE event supplies the EnemyModel. Create then wires
 * up the child UI, subscribes to the enemy's aim and HP events, and decides whether the display is
 * shown at all. Every 0.1 seconds LateUpdate moves the display above the enemy's hit point, turns
 * it toward the camera, and picks plate or icon from the aim state, HP and game mode. A
 * RPGANDGRENDALERT event plays one dodge animation for two seconds and suspends aim tracking
 * meanwhile.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NamePlate : MonoBehaviour
{
    private enum EnemyState
    {
        T_None = 0,
        T_Scaning,
        T_NotTarget,
        T_Target,
        T_Dead,

    }
    private EnemyModel m_enemyModel;
    private Transform m_namePlate;
    private Text m_nameT;
    private Text m_levelT;
    private Image m_bloodImg;
    private Transform m_head;
    /// <summary>
    /// Holds the last value from the SIGHTENEMY event. A nonzero value keeps the plate shown in
    /// UpdatePlateNorType.
    /// </summary>
    private int m_lastAimed;

    private Transform m_eiconbg;

    private Vector3 m_Rotate;
    private float m_time;

    private GameModeManager.E_MODE m_CurMode;

    #region 图标类
    private Transform eiconNotTarget;
    private Transform eiconTarget;
    private Transform eiconbgPanel2;
    #endregion
    
    /// <summary>
    /// True while no warning coroutine is running. lockBoard clears it for two seconds, and during
    /// that time Aimed records 0 and ShowWarning starts nothing.
    /// </summary>
    private bool m_lockBoard = true;

    private Animator[] m_dodgeEff;
    private Image[] m_img;

    private Transform[] EiconbgPanel;

    private EnemyState m_enemyState;
    private void Awake()
    {
        m_time = Time.time;
        vp_TargetEvent<EnemyModel>.Register(transform, EventName.ENEMY_NAME_CREATE, Create);
        vp_TargetEvent<int>.Register(transform, EventName.RPGANDGRENDALERT, ShowWarning);
        // ShowWarning indexes m_dodgeEff and m_img with the same AttackType - 1, so both arrays
        // depend on the children of this one panel being in matching order.
        m_dodgeEff = transform.FindChild("EiconbgCav/EiconbgPanel").GetComponentsInChildren<Animator>();
        m_img = transform.FindChild("EiconbgCav/EiconbgPanel").GetComponentsInChildren<Image>();
        EiconbgPanel = transform.FindChild("EiconbgCav/EiconbgPanel").GetComponentsInChildren<Transform>();
        for (int i = 0; i < m_dodgeEff.Length; i++)
        {
            m_dodgeEff[i].enabled = false;
        }
        // GetComponentsInChildren includes the panel's own transform, so this loop hides the panel
        // itself as well as every child.
        for (int i = 0; i < EiconbgPanel.Length; ++i)
        {
            EiconbgPanel[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// C#对象由引擎创建完毕用以初始化信息
    /// </summary>
    /// <param name="e"></param>
    private void Create(EnemyModel e)
    {
        m_CurMode = (GameModeManager.E_MODE)GameModeManager.GameMode;
        m_enemyState = EnemyState.T_None;
        m_enemyModel = e;

        // The HitPoint must be present, because UpdatePR places the display from m_head on every
        // tick.
        m_head = m_enemyModel.HitPoint.transform;

        m_namePlate = transform.FindChild("namePlate");
        m_namePlate.gameObject.SetActive(false);

        m_eiconbg=transform.FindChild("EiconbgCav");
        m_eiconbg.gameObject.SetActive(false);

        Transform nt = m_namePlate.transform.FindChild("Panel/name");
        m_nameT = nt.GetComponent<Text>();
        Transform lb = m_namePlate.transform.FindChild("Panel/level");
        m_levelT = lb.GetComponent<Text>();
        Transform imgbt = m_namePlate.transform.FindChild("Panel/blood");
        m_bloodImg = imgbt.GetComponent<Image>();
        m_bloodImg.fillAmount = 1;

        #region 初始化 头上图标
        Transform eiconbgPanel=m_namePlate.transform.FindChild("EiconbgPanel");
        
        // ShowIcon reads m_enemyModel, so it has to run after the model is assigned above.
        ShowIcon(eiconbgPanel);
        
        // In DARK_KILL the plate's icon panel is shown whatever the enemy type.
        if (m_CurMode == GameModeManager.E_MODE.DARK_KILL)
        {
            eiconbgPanel.gameObject.SetActive(true);
        }

        eiconNotTarget = eiconbgPanel.FindChild("eiconNotTarget");
        eiconTarget=eiconbgPanel.FindChild("eiconTarget");

        eiconbgPanel2=m_eiconbg.transform.FindChild("EiconbgPanel");
        ShowIcon(eiconbgPanel2);
        #endregion

        #region 注册 onAimed onChangeHP
        vp_TargetEvent<int>.Register(m_enemyModel.gameObject, EventName.SIGHTENEMY, Aimed);
	
        vp_TargetEvent<float>.Register(m_enemyModel.gameObject, EventName.CHANGEENEMYHP, ChangeHP);
        #endregion

        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP)
        {
            m_nameT.text = m_enemyModel.PvpRoleData.m_name;
        }
        else
        {
            m_nameT.text = m_enemyModel.enemy_name;
        }
        m_levelT.text = "等级" + "" + m_enemyModel.enemy_LV;

        m_Rotate = new Vector3(0f, 180f, 0f);
        // In E_PvpAsyn mode, enemy_type 27 gets a plate scaled up by 4.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn && m_enemyModel.enemy_type == 27)
        {
            m_namePlate.localScale = Vector3.one * 4f;
        }

        // && binds tighter than ||. So enemy_type 28 hides the whole display in every mode, while
        // a boss hides it only in E_Adventure.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure && e.IsBoss() || m_enemyModel.enemy_type==28)
        {
            gameObject.SetActive(false);
        }else{

            gameObject.SetActive(true);

        }
        // The first dodge animation object starts hidden. lockBoard shows it again when an alert
        // of type 1 arrives.
        m_dodgeEff[0].gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the given panel only for enemy types 1, 2, 3, 4 and 6, and hides it for every other
    /// type.
    /// </summary>
    private void ShowIcon(Transform eiconbgPanel)
    {
        switch (m_enemyModel.enemy_type)
        {
            case 1:
                eiconbgPanel.gameObject.SetActive(true);
                break;
            case 2:
                eiconbgPanel.gameObject.SetActive(true);
                break;
            case 4:
                eiconbgPanel.gameObject.SetActive(true);
                break;
            case 3:
                eiconbgPanel.gameObject.SetActive(true);
                break;
            case 6:
                eiconbgPanel.gameObject.SetActive(true);
                break;
            default:
                eiconbgPanel.gameObject.SetActive(false);
                break;               
        }        
    }
    private void ChangeHP(float _hp)
    {
        // The ratio is clamped to 0..1. For example, 30 HP out of 120 fills 0.25 of the bar, and
        // negative HP leaves it empty.
        m_bloodImg.fillAmount = Mathf.Min(1, Mathf.Max(0, _hp / m_enemyModel.enemy_HP));
    }

    private void LateUpdate()
    {
        if(!gameObject.activeSelf)
        {
            return;
        }

		// Limits the update to once every 0.1 seconds instead of every frame.
		if(Time.time > m_time)
		{
			m_time = Time.time + 0.1f;
			ScheduleShow();
		}
	}


    protected void ScheduleShow()
    {
        if (m_enemyModel == null)
        {
            return;
        }
        if (!m_enemyModel.Loaded)
        {
            return;
        }
        UpdatePR(transform);

        // In DARK_KILL, plate and icon visibility stay as Create set them, and only the position
        // and the death check below run.
        if (m_CurMode==GameModeManager.E_MODE.DARK_KILL)
        {

        }
        else
        {
            UpdatePlateNorType();
        }

        // A dead enemy has both plate and icon hidden, whatever the branch above chose.
        if (m_enemyModel.Enemy_CurrentHp <= 0)
        {
            if (m_eiconbg.gameObject.activeSelf)
            {
                m_eiconbg.gameObject.SetActive(false);
            }

            if (m_namePlate.gameObject.activeSelf)
            {
                m_namePlate.gameObject.SetActive(false);
            }
        }

    }
    //正常体验类型 显示血条及图标
    private void UpdatePlateNorType()
    {
        // In PvP modes, enemy-team members get both plate and icon switched on once, and the
        // method returns before the aim and HP rules.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP || GameModeManager.Instance.IsAdPvpMode())
        {
            if (!m_namePlate.gameObject.activeSelf && m_enemyModel.PvpRoleData.m_team ==EnemyModel.E_PVP_TEAM.Enemy)
            {
                m_namePlate.gameObject.SetActive(true);
                m_eiconbg.gameObject.SetActive(true);
            }
            return;
        }
        if (m_lastAimed == 0)
        {
            // When the enemy is not aimed at, an HP ratio above 0.15 shows only the icon. At or
            // below that ratio, while the enemy is alive, only the plate with its HP bar shows.
            if (m_enemyModel.Enemy_CurrentHp / m_enemyModel.enemy_HP > 0.15f)
            {
                if (m_namePlate.gameObject.activeSelf)
                {
                    m_namePlate.gameObject.SetActive(false);
                }

                if (!m_eiconbg.gameObject.activeSelf)
                {
                    m_eiconbg.gameObject.SetActive(true);
                }
            }
            else if (m_enemyModel.Enemy_CurrentHp > 0)
            {
                if (!m_namePlate.gameObject.activeSelf)
                {
                    m_namePlate.gameObject.SetActive(true);
                }

                if (m_eiconbg.gameObject.activeSelf)
                {
                    m_eiconbg.gameObject.SetActive(false);
                }
            }

        }
        else
        {
            // While aimed, the plate is shown. The icon is hidden only on the tick when the plate
            // is switched on.
            if (!m_namePlate.gameObject.activeSelf)
            {
                m_namePlate.gameObject.SetActive(true);
                m_eiconbg.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Enemy types 13, 14 and 21 sit 1.2 units above the head point, and all others sit 0.55 units
    /// above it. After LookAt points the forward axis at the camera, m_Rotate turns the display 180
    /// degrees about Y, leaving its back toward the camera.
    /// </summary>
    private void UpdatePR(Transform t)
    {
        switch (m_enemyModel.enemy_type)
        {
            case 13:
            case 14:
            case 21:
                t.position = m_head.position + Vector3.up * 1.2f;
                break;
            default:
                t.position = m_head.position + Vector3.up * 0.55f;	
                break;
        }
 
        if (Camera.main)
        {
            t.LookAt(Camera.main.transform.position);
        }
        t.Rotate(m_Rotate);
    }
    /// <summary>
    /// Aim events are ignored entirely in DARK_KILL mode.
    /// </summary>
    protected void Aimed(int aimed)
    {
        if (m_CurMode == GameModeManager.E_MODE.DARK_KILL)
        {
            return;
        }
        if (m_lockBoard == true)
        {
            m_lastAimed = aimed;
        }
        else
        {
            m_lastAimed = 0;
        }
    }

    /// <summary>
    /// Enemy-side handlers are unregistered only when Create has assigned a model that still
    /// exists.
    /// </summary>
    protected void OnDestroy()
    {
        vp_TargetEvent<EnemyModel>.Unregister(transform, EventName.ENEMY_NAME_CREATE, Create);
        vp_TargetEvent<int>.Unregister(transform, EventName.RPGANDGRENDALERT, ShowWarning);
        if (m_enemyModel)
        {
            vp_TargetEvent<int>.Unregister(m_enemyModel.gameObject, EventName.SIGHTENEMY, Aimed);
            vp_TargetEvent<float>.Unregister(m_enemyModel.gameObject, EventName.CHANGEENEMYHP, ChangeHP);
        }
    }

    private void ShowWarning(int AttackType)
    {

        // AttackType is 1-based, so with three animators, type 3 uses m_dodgeEff[2]. Alerts that
        // arrive while a warning is running are dropped, because m_lockBoard is false then.
        if (m_lockBoard && AttackType <= m_dodgeEff.Length && gameObject.activeSelf && enabled)
        {
            
                StartCoroutine(lockBoard(AttackType));
            
        }
    }
    /// <summary>
    /// Shows and enables the chosen dodge animation for two seconds. Then it hides the animation,
    /// resets the matching image to white and restores aim tracking.
    /// </summary>
    IEnumerator lockBoard(int AttackType)
    {
        m_lockBoard = false;
        m_dodgeEff[AttackType - 1].gameObject.SetActive(true);
        m_dodgeEff[AttackType - 1].enabled = true;
        yield return new WaitForSeconds(2);
        
        m_lockBoard = true;
        m_dodgeEff[AttackType - 1].gameObject.SetActive(false);
        m_dodgeEff[AttackType - 1].enabled = false;
        m_img[AttackType - 1].color = Color.white;
        StopCoroutine("lockBoard");

    }
}
