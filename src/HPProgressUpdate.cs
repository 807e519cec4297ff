/*
 * Drives the player's health bar: its fill amount, the "current/max" text, a mask scaled to the
 * lost fraction, and a glow placed at the fill edge. HpProgress takes the new current HP from the
 * UPDATEPROGRESS event. At zero or below it also runs death handling, which branches on vehicle
 * mode and PvP mode. Start finds the UI pieces, reads max HP from player data and draws a full
 * bar. SetMaxHP rereads or overrides the max and redraws at full.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class HPProgressUpdate : MonoBehaviour
{
    private PlayerData m_playerData;

    /// <summary>
    /// Taken from hero data with an int cast, so any fraction is dropped. It is the divisor for
    /// both the fill amount and the percent.
    /// </summary>
    private float m_maxHP;                       ///玩家的最大血量，数据从Gamedata_Hero中读取，但目前存储在player.data中
    private float m_curHp;
    private Image m_hpImage;
    private Text resultText;                        //扣血/回血以动画形式显示
    private Transform m_ProgressEffect;             ///血条特效
    private RectTransform m_HPeff;              ///遮罩 供血条特效使用
    private Text m_progressText;                    ///血量条上的血量进度

    private PlayerHurtEffect m_playHurt;
    private FireButtonPress m_fireButtonScript;     /// 脚本控制位死亡行为


    private Vector3 m_effecfPosition = Vector3.zero;

    #region 低血量闪烁颜色数据
    private Color m_TargetColor;
    private int m_FlashDir;					//颜色变化方向，大1 小-1
    private float m_FlashSpeed;
    #endregion
    void Awake()
    {
        vp_GlobalEvent<float>.Register(EventName.UPDATEPROGRESS, HpProgress);
        vp_GlobalEvent.Register(EventName.RESURGENCE, EventResurgence);
        vp_GlobalEvent.Register(EventName.SETPLAYERHP, SendHpPercent);
        vp_GlobalEvent<float>.Register(EventName.SET_MAX_HP, SetMaxHP);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<float>.Unregister(EventName.UPDATEPROGRESS, HpProgress);
        vp_GlobalEvent.Unregister(EventName.RESURGENCE, EventResurgence);
        vp_GlobalEvent.Unregister(EventName.SETPLAYERHP, SendHpPercent);
        vp_GlobalEvent<float>.Unregister(EventName.SET_MAX_HP, SetMaxHP);
    }

    void Start()
    {
        m_fireButtonScript = transform.parent.parent.transform.Find("fireButton").GetComponent<FireButtonPress>();

        //获取血条特效物体
        GameObject poHP = transform.parent.transform.Find("ef_xuetiao_guang").gameObject;
        m_HPeff = transform.Find("mask").GetComponent<RectTransform>();

        // The glow starts hidden. Its starting localPosition is kept because only x and y are
        // overwritten later, so its layout z survives.
        if (poHP)
        {
            m_ProgressEffect = poHP.transform;
            m_effecfPosition = m_ProgressEffect.localPosition;
            m_ProgressEffect.gameObject.SetActive(false);
        }

        m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);          //玩家数据
        m_hpImage = GetComponent<Image>();                          //获取自身血量图片
        m_progressText = GameObject.Find("hpProgressText").GetComponent<Text>();            //获取血量进度文本

        // Without player data, the max stays 0.
        if (m_playerData != null)
            m_maxHP = (int)m_playerData.HeroData1.hero_total_HP;

        // Passing the max as the current value draws a full bar.
        HpProgress(m_maxHP);

    }

    /// <summary>
    /// Returns a value from 0 to 100; for example, 45 of 120 gives 37.5.
    /// </summary>
    public float GetHpPercent()
    {
        return m_curHp / m_maxHP * 100;
    }


    /// <summary>
    /// 计算血条
    /// </summary>
    private void HpProgress(float curHp)
    {
        // Sent on every update, including the first call from Start.
        vp_GlobalEvent<int>.Send("GUIDE_START", 21);
        m_curHp = curHp;
        // Zero and negative values are both treated as death.
        if (curHp > 0)
        {
            // For example, 90 of 120 gives fill 0.75, text "90/120" and a mask x scale of 0.25 for
            // the lost part.
            m_hpImage.fillAmount = curHp / m_maxHP;
            m_progressText.text = curHp + "/" + m_maxHP;

            Vector3 maskEffect = Vector3.one;
            maskEffect.x = (1f - m_hpImage.fillAmount);
            m_HPeff.localScale = maskEffect;
        }
        else
        {
            m_progressText.text = "0/0";
            m_hpImage.fillAmount = 0;
            m_fireButtonScript.playerDie();
			// Vehicle mode sends VEHICLE_FAIL. PvP adds a death to the player team's first role,
			// calls addTeamKillNum for the Player team, starts a 3-second revive countdown and
			// raises a dead action event. Other modes send GAMEFAIL_ROLEDEAD.
			if (!GameModeManager.Instance.IsVehicleMode())
			{
                if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP)
                {
                    PvpRoleData pvpRoleData = PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam][0];
                    pvpRoleData.m_dead += 1;
					if (FunctionSwitch.m_isDebug) {
						vp_GlobalEvent<PvpRoleData>.Send(EventName.REFRESH_PVP_DEBUG, PVPData.Instance.PvpTeamDic [GameDefine.PVP_Define.PlayerTeam] [0]);
					}
                    PVPGameStatistics.addTeamKillNum(EnemyModel.E_PVP_TEAM.Player);
                    vp_GlobalEvent<float, bool, string>.Send(EventName.COUNTDOWNSTR, 3, true, "复活时间");
                    vp_GlobalEvent<GameDefine.ActionEvent, int>.Send(EventName.ACTIONEVENT, GameDefine.ActionEvent.Event_Dead, GameDefine.EVENT_CONDITION_TYPE.PVP_DEAD);

				}
				else
				{
					vp_GlobalEvent.Send(EventName.GAMEFAIL_ROLEDEAD);
				}
			}else{
				vp_GlobalEvent.Send(EventName.VEHICLE_FAIL);
			}
        }
        // The percent is truncated to an int for the guide event.
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "BloodZonePrecent", "Player|" + (int)this.GetHpPercent());
        // The glow shows only below 80% fill, at x = image x + width × fill; for example, x 0,
        // width 200 and fill 0.5 give 100.
        if (m_hpImage.fillAmount < 0.8f)
        {
            if (!m_ProgressEffect.gameObject.activeSelf)                //显示
                m_ProgressEffect.gameObject.SetActive(true);

            if (m_ProgressEffect != null)
            {
                    //根据血量上的比例 控制 特效的位置
                m_effecfPosition.x = m_hpImage.transform.localPosition.x + m_hpImage.rectTransform.rect.width * m_hpImage.fillAmount;
                m_effecfPosition.y = m_hpImage.transform.localPosition.y;

                m_ProgressEffect.localPosition = m_effecfPosition;

            }
        }
        else
        {
            if (m_ProgressEffect.gameObject.activeSelf)
                m_ProgressEffect.gameObject.SetActive(false);
        }
    }

    public void SendHpPercent()
    {
        // The percent is truncated to an int, so a fill of 0.759 reports 75.
        GameStatistics.setHpPercent((int) (m_hpImage.fillAmount*100));
    }

    void EventResurgence()
    {
        BattleUIManager.Instance.HideEventMask(true);
    }

    ///中途加血
    private void SetMaxHP(float _maxHP)
    {
        if (m_playerData != null)
            m_maxHP = (int)m_playerData.HeroData1.hero_total_HP;
        // In vehicle, PvP or ad PvP modes the passed value replaces the hero total. The redraw
        // then sets the current HP to the new max.
        if (GameModeManager.Instance.IsVehicleMode() || GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP || GameModeManager.Instance.IsAdPvpMode())
        {
            m_maxHP = _maxHP;
        }
        HpProgress(m_maxHP);
    }

}
