/*
 * Applies each incoming hit to this object and picks the rule from the layer of the object that
 * was hit. On the player layer (Layers.Police) the shield in PlayerData is drawn down first, then
 * HP. On the Enemy, People and Partner layers EnemyModel.Enemy_CurrentHp is drawn down. Awake
 * subscribes Damage, EventLastbulletEnd and RestBlood to events on this GameObject, and OnDestroy
 * removes them. Start calls RestBlood, which caches the model or player data that Damage reads.
 * Damage first recomputes DamageF through GetDamage, then updates health, then reports enemy hits
 * through DelaySend, which can end in Die.
 */
using System;
using UnityEngine;

public class DamageHandler : MonoBehaviour
{
    /// <summary>
    /// Mirrors the health of whichever side this object is. Damage stops early once this is at or
    /// below zero, and DelaySend reads it to decide whether to call Die.
    /// </summary>
    private float m_CurrentHealth;

    private EnemyModel m_enemyModel;

    private PlayerData m_playerData;

    /// <summary>
    /// Starts at 5. RestBlood replaces it with enemy or hero HP, but objects on other layers keep
    /// the 5.
    /// </summary>
    private float MaxHealth = 5f;

    public DamageHandler()
    {
    }

    public void Awake()
    {
        // Registration is keyed to this GameObject, so senders must target it. OnDestroy
        // unregisters the same three methods.
        vp_TargetEvent<object>.Register(base.gameObject, EventName.LASTBULLETEND, new Action<object>(this.EventLastbulletEnd));
        vp_TargetEvent<DamageInfo>.Register(base.gameObject, EventName.DAMAGE, new Action<DamageInfo>(this.Damage));
        vp_TargetEvent.Register(base.gameObject, EventName.RESURGENCE, new Action(this.RestBlood));
    }

    /// <summary>
    /// The guards run in order, and all of them run before GetDamage, so a rejected hit leaves
    /// DamageF untouched. For the player the guards are god state, game over, and crouching under
    /// ZombieStorm. For enemies and partners they are invincibility and an unloaded model. For
    /// every layer, a target that is already at zero health is rejected.
    /// </summary>
    public virtual void Damage(DamageInfo damage)
    {
        // The branch is picked by the layer of the hit object, not by the layer of this
        // component's GameObject.
        int layer = damage.Hit.hit.gameObject.layer;
        if (layer == Layers.Police)
        {
            if (PlayerDataManager.GetInstance().m_gameState == GameDefine.E_GameState.E_God || PlayerDataManager.GetInstance().m_IsGameOver)
            {
                return;
            }
            // A ZombieStorm hit is ignored while the role-state query answers crouch. Every other
            // damage type passes this check.
            if ((damage.Type == DamageInfo.DamageType.ZombieStorm ? vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE) == GameDefine.RoleActionType.E_Crouch : false))
            {
                return;
            }
        }
        // People-layer targets skip this check, so they take damage even when their model is
        // flagged Invincible.
        if ((layer == Layers.Enemy || layer == Layers.Partner) && (m_enemyModel.State == EnemyModel.E_ENEMY_STATE.Invincible || !m_enemyModel.Loaded))
        {
            return;
        }
        if (m_CurrentHealth <= 0f)
        {
            return;
        }
        // GetDamage overwrites damage.DamageF with the defense-adjusted amount and fills
        // attackStu. Its Iscrit is later passed to Die or sent with PLAYERHITENEMY.
        BattleUtil.AttackStu attackStu = new BattleUtil.AttackStu();
        GetDamage(damage, attackStu);
        if (layer == Layers.Police)
        {
            if (damage.Type == DamageInfo.DamageType.EnemyBullet)
            {
                // The hit voice starts 0.25 s later. HitPlayerVoice may then chain further plays.
                TimerUtil.In(0.25f, new TimerUtil.Callback(HitPlayerVoice));
            }
            if (damage.Type == DamageInfo.DamageType.EnemyFireGround)
            {
                vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 1, base.transform.position);
                vp_GlobalEvent.Send(EventName.SHOW_HIT_HEAVY);
            }
            if (damage.Type == DamageInfo.DamageType.SubWayLight)
            {
                // SubWayLight replaces the computed value with 20% of the hero's total HP. With
                // 500 total HP that is 100 damage.
                damage.DamageF = (int)m_playerData.HeroData1.hero_total_HP * 0.2f;
            }
            // With no shield, HP drops directly, clamped at 0 and truncated. Example: 30 HP hit
            // for 12.7 gives 17.3, which is stored as 17.
            if ((int)m_playerData.hero_CurShield <= 0)
            {
                m_CurrentHealth = (int)Mathf.Max((int)m_playerData.Hero_CurHP - damage.DamageF, 0f);
                m_playerData.Hero_CurHP = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)((int)m_CurrentHealth);
            }
            else
            {
                // The shield absorbs the hit first and may go negative, and HP plus shield then
                // gives the health left. Example: HP 50, shield 10, damage 25 gives shield -15 and
                // a sum of 35. That is below 50, so the shield resets to 0 and HP becomes 35. A
                // hit the shield covers keeps the sum at or above HP, so HP is untouched.
                PlayerData playerDatum = m_playerData;
                playerDatum.hero_CurShield = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)((int)playerDatum.hero_CurShield - (int)damage.DamageF);
                m_CurrentHealth = Mathf.Max((int)m_playerData.Hero_CurHP + (int)m_playerData.hero_CurShield, 0);
                if (m_CurrentHealth < (int)m_playerData.Hero_CurHP)
                {
                    m_playerData.hero_CurShield = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)0;
                    m_playerData.Hero_CurHP = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)((int)m_CurrentHealth);
                    // When the shield is used up, SHOW_DRONE_SKILL_EFFECT is sent with false.
                    vp_GlobalEvent<bool>.Send(EventName.SHOW_DRONE_SKILL_EFFECT, false);
                }
            }
            // The bar is fed stored HP only, so hits the shield absorbs do not move it.
            vp_GlobalEvent<float>.Send(EventName.UPDATEPROGRESS, (float)((int)m_playerData.Hero_CurHP));
            // Only an EnemyModel attacker is announced through ENEMYHITPLAYER.
            if (DamageInfo.IsEnemy(damage.AttackSource))
            {
                EnemyModel attackSource = damage.AttackSource as EnemyModel;
                if (attackSource)
                {
                    vp_GlobalEvent<GameObject>.Send(EventName.ENEMYHITPLAYER, attackSource.gameObject);
                }
            }
        }
        else if (layer == Layers.People)
        {
            // In game mode 3, people take damage only from player bullets or player explosions.
            if (GameModeManager.GameMode == 3 && !DamageInfo.IsHurtFromPlayer(damage.Type))
            {
                return;
            }
            // HP is clamped at 0 and copied into m_CurrentHealth, which the kill check below
            // reads.
            m_enemyModel.Enemy_CurrentHp = Mathf.Max(m_enemyModel.Enemy_CurrentHp - damage.DamageF, 0f);
            m_enemyModel.Enemy_CurrentHp = m_enemyModel.Enemy_CurrentHp;
            m_CurrentHealth = m_enemyModel.Enemy_CurrentHp;
            if (m_CurrentHealth <= 0f)
            {
                Die(attackStu.Iscrit, damage);
            }
        }
        else if (layer == Layers.Partner)
        {
            // Partners take damage only from enemy bullets and explosions. Other types still pass
            // through GetDamage but change nothing here.
            if (DamageInfo.IsHurtFromEnemy(damage.Type))
            {
                Vector3 vector3 = damage.Hit.hit.transform.position;
                m_enemyModel.Enemy_CurrentHp = Mathf.Max(m_enemyModel.Enemy_CurrentHp - damage.DamageF, 0f);
                m_enemyModel.Enemy_CurrentHp = m_enemyModel.Enemy_CurrentHp;
                m_CurrentHealth = m_enemyModel.Enemy_CurrentHp;
                if (m_CurrentHealth <= 0f)
                {
                    if (m_enemyModel.Shooter)
                    {
                        // On a killing hit the shooter gets ShowEffect(-1) before Die runs.
                        m_enemyModel.Shooter.ShowEffect(-1);
                    }
                    Die(attackStu.Iscrit, damage);
                }
            }
        }
        else if (layer == Layers.Enemy)
        {
            Vector3 hitPos = damage.Hit.hit.transform.position;
            m_enemyModel.Enemy_CurrentHp = Mathf.Max(m_enemyModel.Enemy_CurrentHp - damage.DamageF, 0f);
            m_enemyModel.Enemy_CurrentHp = m_enemyModel.Enemy_CurrentHp;
            m_CurrentHealth = m_enemyModel.Enemy_CurrentHp;
            // The message packs the target, crit flag, hit position and damage so DelaySend can
            // report the hit now, or later through LASTBULLETEND.
            DamageHandler.MessageStu messageStu = new DamageHandler.MessageStu()
            {
                beAttacked = m_enemyModel.gameObject,
                iscrit = attackStu.Iscrit,
                hitPos = hitPos,
                damage = damage
            };
            DamageHandler.MessageStu messageStu1 = messageStu;
            if (m_CurrentHealth <= 0f && m_enemyModel.Shooter)
            {
                m_enemyModel.Shooter.ShowEffect(-1);
            }
            // In game mode 6, player bullets on enemy types 14, 26 or 29 also send BOSS_HURT to
            // the enemy itself.
            if (damage.Type == DamageInfo.DamageType.PlayerBullet && GameModeManager.GameMode == 6 && (m_enemyModel.enemy_type == 14 || m_enemyModel.enemy_type == 26 || m_enemyModel.enemy_type == 29))
            {
                vp_TargetEvent.Send(m_enemyModel.gameObject, EventName.BOSS_HURT, vp_TargetEventOptions.DontRequireReceiver);
            }
            // DelaySend runs at once for every hit except a killing player bullet that also meets
            // one of four cases. The cases are: ISLASTENMEY answers true; game mode 4 with
            // ENEMY_TYPE_COUNT(9) returning 0; Adventure in game mode 6 against type 13, 14, 15 or
            // 25; or PvpAsyn against type 28. Example: a killing player bullet on type 28 in
            // PvpAsyn takes the else branch.
            if ((damage.Type != DamageInfo.DamageType.PlayerBullet ? true : m_CurrentHealth > 0f) || (vp_GlobalEventReturn<bool>.Send(EventName.ISLASTENMEY) ? false : (GameModeManager.GameMode != 4 || vp_GlobalEventReturn<int, int>.Send(EventName.ENEMY_TYPE_COUNT, 9) != 0 ? (GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_Adventure || GameModeManager.GameMode != 6 || !(m_enemyModel.enemy_type == 14 || m_enemyModel.enemy_type == 15 || m_enemyModel.enemy_type == 13 || m_enemyModel.enemy_type == 25) ? GlobalLevelData.Instance.CurModeType != EN_MODETYPE.E_PvpAsyn || m_enemyModel.enemy_type != 28 : false) : false)))
            {
                DelaySend(messageStu1);
            }
            else
            {
                // The bullet's renderer is hidden before the presentation is chosen.
                damage.AttackItem.renderer.enabled = false;
                // RestBlood fills m_playerData only on the player layer, so enemy objects fetch it
                // here.
                if (m_playerData == null)
                {
                    m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
                }
                // At 10 units or more, the message leaves through BULLETTARGET and reporting waits
                // for LASTBULLETEND to hand it back. Closer kills are reported at once.
                if (Vector3.Distance(m_playerData.transform.position, messageStu1.hitPos) >= 10f)
                {
                    vp_GlobalEvent<object>.Send(EventName.BULLETTARGET, messageStu1);
                    vp_GlobalEvent.Send(EventName.LASTBULLET);
                    vp_GlobalEvent.Send(EventName.FIREUP);
                    vp_GlobalEvent<GameObject>.Send(EventName.ENEMYTARGET, base.gameObject);
                }
                else
                {
                    DelaySend(messageStu1);
                    return;
                }
            }
        }
        else
        {
            // Objects on other layers only count down m_CurrentHealth from MaxHealth, and reaching
            // zero does nothing more.
            m_CurrentHealth = Mathf.Max(m_CurrentHealth - damage.DamageF, 0f);
        }
    }

    /// <summary>
    /// Reports an enemy hit. Player and partner bullets get an impact effect, PLAYERHITENEMY
    /// carries crit, amount and position, and Die follows if health is gone. It takes object so it
    /// can also serve LASTBULLETEND, so the argument must be a boxed MessageStu or the cast throws.
    /// </summary>
    private void DelaySend(object mso)
    {
        DamageHandler.MessageStu messageStu = (DamageHandler.MessageStu)mso;
        DamageInfo damage = messageStu.damage;
        if (damage.Type == DamageInfo.DamageType.PlayerBullet || damage.Type == DamageInfo.DamageType.PartnerBullet)
        {
            Transform attackItem = damage.AttackItem;
            vp_TargetEvent<DamageInfo>.Send(attackItem, EventName.SHOW_BULLETEFFECT, damage, vp_TargetEventOptions.DontRequireReceiver);
        }
        int iscrit = messageStu.iscrit;
        float damageF = messageStu.damage.DamageF;
        vp_TargetEvent<int, float, Vector3>.Send(m_enemyModel.gameObject, EventName.PLAYERHITENEMY, iscrit, damageF, messageStu.hitPos, vp_TargetEventOptions.DontRequireReceiver);
        // Reads m_CurrentHealth as it is at call time, not a value stored in the message.
        if (m_CurrentHealth <= 0f)
        {
            Die(iscrit, damage);
        }
    }

    /// <summary>
    /// In PvP the kill is credited first. Then the enemy model is revived, delayed or ended.
    /// </summary>
    private void Die(int iscrit, DamageInfo damageInfo)
    {
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP)
        {
            // Enemy and partner attackers are credited through their own PvpRoleData.
            if (DamageInfo.IsEnemy(damageInfo.AttackSource) || DamageInfo.IsPartner(damageInfo.AttackSource))
            {
                EnemyModel attackSource = damageInfo.AttackSource as EnemyModel;
                if (attackSource)
                {
                    PvpRoleData pvpRoleDatum = attackSource.PvpRoleData;
                    pvpRoleDatum.m_kill = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)((int)pvpRoleDatum.m_kill + 1);
                    if (FunctionSwitch.m_isDebug)
                    {
                        vp_GlobalEvent<PvpRoleData>.Send(EventName.REFRESH_PVP_DEBUG, attackSource.PvpRoleData);
                    }
                }
            }
            else if (DamageInfo.IsPlayer(damageInfo.AttackSource))
            {
                // Player kills are counted on entry 0 of the player team.
                PvpRoleData item = PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam][0];
                item.m_kill = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)((int)item.m_kill + 1);
                if (FunctionSwitch.m_isDebug)
                {
                    vp_GlobalEvent<PvpRoleData>.Send(EventName.REFRESH_PVP_DEBUG, PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam][0]);
                }
                // First blood: PVPABLOOD fires only if, at this first player kill, every other
                // player-team entry and every enemy-team entry still has 0 kills.
                if ((int)PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam][0].m_kill == 1)
                {
                    bool flag = true;
                    for (int i = 1; i < PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam].Count; i++)
                    {
                        if ((int)PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.PlayerTeam][i].m_kill > 0)
                        {
                            flag = false;
                        }
                    }
                    for (int j = 0; j < PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.EnemyTeam].Count; j++)
                    {
                        if ((int)PVPData.Instance.PvpTeamDic[GameDefine.PVP_Define.EnemyTeam][j].m_kill > 0)
                        {
                            flag = false;
                        }
                    }
                    if (flag)
                    {
                        vp_GlobalEvent.Send(EventName.PVPABLOOD);
                    }
                }
            }
        }
        if (m_enemyModel)
        {
            // Enemy type 30 revives in PvP. In AdPvp mode it stops moving and thinking,
            // cross-fades to the death animation over 0.1 s, and calls Dead 1.5 s later. Every
            // other enemy dies at once.
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP && m_enemyModel.enemy_type == 30)
            {
                PvpRevive();
            }
            else if (GameModeManager.Instance.IsAdPvpMode() && m_enemyModel.enemy_type == 30)
            {
                m_enemyModel.StopNavAgent();
                m_enemyModel.BehaviorTree.DisableBehavior();
                m_enemyModel.Animator.CrossFade("BaseLayer.Dead", 0.1f);
                TimerUtil.In(1.5f, () => m_enemyModel.Dead(iscrit, damageInfo));
            }
            else
            {
                m_enemyModel.Dead(iscrit, damageInfo);
            }
        }
    }

    /// <summary>
    /// Null payloads are ignored. Anything else is handed to DelaySend.
    /// </summary>
    private void EventLastbulletEnd(object ms)
    {
        if (ms != null)
        {
            DelaySend(ms);
        }
    }

    /// <summary>
    /// Damage is max(attack − def, 1) × attackWeight × critDamage. The floor of 1 stops defense
    /// from cancelling a hit before the multipliers apply. Bullets add Random.Range(0, 3), which is
    /// 0, 1 or 2. Example: attack 20, def 8, weight 1.5, crit 2 gives 36, and a bullet deals 36 to
    /// 38.
    /// </summary>
    private void GetDamage(DamageInfo damage, BattleUtil.AttackStu attackStu)
    {
        float def = GetDef(damage);
        BattleUtil.Instance.GetAttackStu(damage, attackStu);
        float single = Mathf.Max(attackStu.attack - def, 1f) * attackStu.attackWeight * attackStu.critDamage;
        if ((damage.Type == DamageInfo.DamageType.PlayerBullet || damage.Type == DamageInfo.DamageType.EnemyBullet ? false : damage.Type != DamageInfo.DamageType.PartnerBullet))
        {
            damage.DamageF = single;
        }
        else
        {
            single += UnityEngine.Random.Range(0, 3);
            damage.DamageF = single;
        }
    }

    /// <summary>
    /// Defense applies only to player and enemy bullets, chosen by the hit layer. Partner bullets,
    /// other types, and bullets on other layers get 0.
    /// </summary>
    private float GetDef(DamageInfo damage)
    {
        float enemyDef = 0f;
        if (damage.Type == DamageInfo.DamageType.PlayerBullet || damage.Type == DamageInfo.DamageType.EnemyBullet)
        {
            int layer = damage.Hit.hit.gameObject.layer;
            if (layer == Layers.Enemy ? true : (layer == Layers.People ? true : layer == Layers.Partner))
            {
                enemyDef = GetEnemyDef(damage);
            }
            else if (layer == Layers.Police)
            {
                enemyDef = GetPlayerDef(damage);
            }
        }
        return enemyDef;
    }

    /// <summary>
    /// Uses the head value when the hit object has a HitPoint, the body value for a BodyPoint, and
    /// limbs otherwise.
    /// </summary>
    private float GetEnemyDef(DamageInfo damage)
    {
        float now;
        if ((damage.Hit.hit.GetComponent<HitPoint>() ? true : damage.Hit.hit.GetComponent<HitPoint>()))
        {
            now = m_enemyModel.Enemy_def_head;
        }
        else if ((damage.Hit.hit.GetComponent<BodyPoint>() ? true : damage.Hit.hit.GetComponent<BodyPoint>()))
        {
            now = m_enemyModel.Enemy_def_body;
        }
        else
        {
            now = m_enemyModel.Enemy_def_limbs;
        }
        return now;
    }

    /// <summary>
    /// Uses the same part choice, scaled by hero_total_def. Example: head 0.5 × total 40 gives 20.
    /// </summary>
    private float GetPlayerDef(DamageInfo damage)
    {
        float hero_cur_def_limbs;
        if ((damage.Hit.hit.GetComponent<HitPoint>() ? true : damage.Hit.hit.GetComponent<HitPoint>()))
        {
            hero_cur_def_limbs = (float)m_playerData.HeroData1.hero_cur_def_head * (float)m_playerData.HeroData1.hero_total_def;
        }
        else if ((damage.Hit.hit.GetComponent<BodyPoint>() ? true : damage.Hit.hit.GetComponent<BodyPoint>()))
        {
            hero_cur_def_limbs = (float)m_playerData.HeroData1.hero_cur_def_body * (float)m_playerData.HeroData1.hero_total_def;
        }
        else
        {
            hero_cur_def_limbs = (float)m_playerData.HeroData1.hero_cur_def_limbs * (float)m_playerData.HeroData1.hero_total_def;
        }
        return hero_cur_def_limbs;
    }

    /// <summary>
    /// Random.Range(1, 3) yields 1 or 2. On 2 it plays hit_player1 and schedules itself again 0.25
    /// s later. On 1 it plays hit_player2 and stops, so each step ends the chain with odds of one
    /// half.
    /// </summary>
    private void HitPlayerVoice()
    {
        int num = UnityEngine.Random.Range(1, 3);
        if (num % 2 == 0)
        {
            TimerUtil.In(0.25f, new TimerUtil.Callback(HitPlayerVoice));
            AudioMusicManager.Play3DEffectByID("hit_player1", base.audio, false);
        }
        else
        {
            AudioMusicManager.Play3DEffectByID("hit_player2", base.audio, false);
        }
    }

    protected virtual void OnDestroy()
    {
        // New delegates over the same instance methods compare equal to the ones registered in
        // Awake, so these removals match.
        vp_TargetEvent<DamageInfo>.Unregister(base.gameObject, EventName.DAMAGE, new Action<DamageInfo>(Damage));
        vp_TargetEvent<object>.Unregister(base.gameObject, EventName.LASTBULLETEND, new Action<object>(EventLastbulletEnd));
        vp_TargetEvent.Unregister(base.gameObject, EventName.RESURGENCE, new Action(RestBlood));
    }

    /// <summary>
    /// Health is restored before the model revives, so hits after revival see positive health.
    /// </summary>
    private void PvpRevive()
    {
        RestBlood();
        m_enemyModel.PvpRevive();
    }

    private void RestBlood()
    {
        m_CurrentHealth = MaxHealth;
        if (base.gameObject.layer == Layers.Enemy || base.gameObject.layer == Layers.Partner || base.gameObject.layer == Layers.People)
        {
            // Damage and Die read m_enemyModel, so this must run, through Start or RESURGENCE,
            // before the first hit.
            m_enemyModel = base.GetComponent<EnemyModel>();
            MaxHealth = m_enemyModel.enemy_HP;
            m_CurrentHealth = MaxHealth;
        }
        else if (base.gameObject.layer == Layers.Police)
        {
            m_playerData = vp_GlobalEventReturn<PlayerData>.Send(EventName.GETPLAYERDATA);
            MaxHealth = (float)((int)m_playerData.HeroData1.hero_cur_HP);
            // In PvP or AdPvp modes the shared PvP HP replaces the hero's HP, and SET_MAX_HP
            // announces it.
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP || GameModeManager.Instance.IsAdPvpMode())
            {
                MaxHealth = (float)GlobalData.m_pvpPlayerHp;
                vp_GlobalEvent<float>.Send(EventName.SET_MAX_HP, MaxHealth);
            }
            m_CurrentHealth = MaxHealth;
        }
    }

    public void Start()
    {
        RestBlood();
    }

    /// <summary>
    /// Holds one hit for reporting later. It is a struct, but the DamageInfo inside is a class
    /// reference, so later changes to that object show through.
    /// </summary>
    public struct MessageStu
    {
        public GameObject beAttacked;

        public int iscrit;

        public Vector3 hitPos;

        public DamageInfo damage;
    }
}
