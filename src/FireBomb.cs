/*
 * Drives a thrown fire bomb. initFireBomb sets the damage type, item data and flight time.
 * ThrowFireBomb moves the root linearly to the target while the child bullet rises and falls for
 * the arc. The arc's end calls CleanUp, which after a delay set by damage type runs DoExplosion.
 * DoExplosion sends EXPLOSION_CREATE and returns the bomb to ResoucesLoading. A STOPMOVE event
 * instead spawns an effect and removes the bomb. The burn loop in FixedUpdate runs only while
 * m_IsBurnning is set.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class FireBomb : MonoBehaviour
{
    private GameObject rightHand;

    public bool m_IsThrow;

    private GameObject m_FireFround;

    private Transform m_transform;

    private ItemUseData m_itemData;

    private Vector3 m_targetPosition = Vector3.zero;

    private float lobHeight = 2f;

    private float lobTime = 0.9f;

    private DamageInfo.DamageType m_damageType;

    public float m_explodeTime;

    private Transform m_fireBombbullet;

    private bool m_IsBurnning;

    private float m_totaltime;

    private float m_checktime;

    public FireBomb()
    {
    }

    private void Awake()
    {
        // Child 0 is the visible bomb. Its height is tweened apart from the root's travel to form
        // the arc.
        this.m_fireBombbullet = base.transform.GetChild(0);
        this.m_transform = base.transform;
    }

    private void CleanUp()
    {
        // Enemy explosion and fire ground wait 0.01 s, and player explosion waits 0.1 s. Other
        // types log a warning and keep the current m_explodeTime, which is public and so may come
        // from the inspector.
        switch (this.m_damageType)
        {
            case DamageInfo.DamageType.EnemyExplosion:
            case DamageInfo.DamageType.EnemyFireGround:
            {
                this.m_explodeTime = 0.01f;
                break;
            }
            case DamageInfo.DamageType.PlayerExplosion:
            {
                this.m_explodeTime = 0.1f;
                break;
            }
            default:
            {
                Debugger.LogWarning("not SetOwner");
                break;
            }
        }
        TimerUtil.In(this.m_explodeTime, new TimerUtil.Callback(this.DoExplosion));
    }

    public void CreateFireGround(Vector3 _position)
    {
        // The explosion receiver on this object gets the damage type and item data before the bomb
        // is handed back to ResoucesLoading.
        vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(base.gameObject, EventName.EXPLOSION_CREATE, this.m_damageType, this.m_itemData, vp_TargetEventOptions.DontRequireReceiver);
        ResoucesLoading.Instance.Remove(base.transform);
    }

    /// <summary>
    /// While burning, m_totaltime counts down; inside FixedUpdate, Time.deltaTime is the fixed
    /// step. Each time m_checktime reaches 0 it reloads Shot_gap and sends a damage pulse to the
    /// fire ground. When m_totaltime runs out it reloads Shot_time, stops burning, and removes both
    /// the bomb and the fire ground.
    /// </summary>
    private void DoContinuedHurtUpdate()
    {
        if (this.m_IsBurnning)
        {
            if (this.m_totaltime <= 0f)
            {
                this.m_totaltime = (float)((float)this.m_itemData.Shot_time);
                this.m_IsBurnning = false;
                this.OnDestroyByCustom();
                ResoucesLoading.Instance.Remove(this.m_FireFround.transform);
            }
            else
            {
                FireBomb mTotaltime = this;
                mTotaltime.m_totaltime = mTotaltime.m_totaltime - Time.deltaTime;
                if (this.m_checktime <= 0f)
                {
                    this.m_checktime = (float)this.m_itemData.Shot_gap;
                    vp_TargetEvent<DamageInfo.DamageType, ItemUseData>.Send(this.m_FireFround, EventName.EXPLOSION_CREATE, this.m_damageType, this.m_itemData, vp_TargetEventOptions.DontRequireReceiver);
                }
                else
                {
                    FireBomb mCheckTime = this;
                    mCheckTime.m_checktime = mCheckTime.m_checktime - Time.deltaTime;
                }
            }
        }
    }

    private void DoExplosion()
    {
        switch (this.m_damageType)
        {
            case DamageInfo.DamageType.EnemyFireGround:
            {
                break;
            }
            case DamageInfo.DamageType.PlayerExplosion:
            {
                vp_GlobalEvent.Send(EventName.GRENADERBOOM);
                break;
            }
            default:
            {
                Debugger.LogWarning("not SetOwner");
                break;
            }
        }
        this.CreateFireGround(this.m_targetPosition);
    }

    private void FixedUpdate()
    {
        this.DoContinuedHurtUpdate();
    }

    /// <summary>
    /// Reactivates the child bullet in case an earlier use hid it. Only the first hand given is
    /// kept. It always returns true.
    /// </summary>
    public bool initFireBomb(GameObject _rightHand, DamageInfo.DamageType damageType, ItemUseData data, float flytime)
    {
        if (this.m_fireBombbullet != null && !this.m_fireBombbullet.gameObject.activeSelf)
        {
            this.m_fireBombbullet.gameObject.SetActive(true);
        }
        this.lobTime = flytime;
        this.m_damageType = damageType;
        if (this.rightHand == null)
        {
            this.rightHand = _rightHand;
        }
        this.m_itemData = data;
        return true;
    }

    private void OnDisable()
    {
        // STOPMOVE is listened for only while enabled, so inactive bombs ignore it.
        vp_TargetEvent.Unregister(base.gameObject, EventName.STOPMOVE, new Action(this.StopMove));
    }

    private void OnEnable()
    {
        vp_TargetEvent.Register(base.gameObject, EventName.STOPMOVE, new Action(this.StopMove));
    }

    /// <summary>
    /// Reparents to the stored hand, keeping world position, but only while active.
    /// </summary>
    private void OnHand()
    {
        this.m_IsThrow = false;
        if (base.gameObject.activeSelf)
        {
            this.m_transform.SetParent(this.rightHand.transform, true);
        }
    }

    public void OnDestroyByCustom()
    {
        ResoucesLoading.Instance.Remove(base.transform);
    }

    public void MovePos(Vector3 pos)
    {
        // Hides the bomb for 1.5 s, then shows it and tweens it 5 units up over 0.3 s from
        // wherever it is at that moment.
        base.gameObject.SetActive(false);
        TimerUtil.In(1.5f, () => {
            base.gameObject.SetActive(true);
            TweenSettingsExtensions.SetEase<Tweener>(this.m_transform.DOMove(base.transform.position + Vector3.up * 5f, 0.3f, false), Ease.Linear);
        });
    }

    private void StopMove()
    {
        // The effect is destroyed after 1 s and the bomb goes straight back to ResoucesLoading.
        GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("effect/ef_shikuai"), base.transform.position, Quaternion.identity);
        UnityEngine.Object.Destroy(gameObject, 1f);
        ResoucesLoading.Instance.Remove(base.transform);
    }

    public void ThrowFireBomb(Vector3 _value)
    {
        // RestParent is applied to the transform before the tweens start, and m_IsThrow marks the
        // bomb as thrown.
        ResoucesLoading.Instance.RestParent(this.m_transform);
        AudioMusicManager.PlayEffectByID("fight_grenade_fly", base.audio, 0f, false, false);
        this.m_IsThrow = true;
        // The child rises lobHeight over half of lobTime with OutQuad, then falls back with
        // InCubic. Its blendable moves add to the root's motion. With lobTime 0.9 and lobHeight 2,
        // the peak is 2 units above the straight path at 0.45 s, and CleanUp runs at 0.9 s.
        TweenSettingsExtensions.OnComplete<Sequence>(TweenSettingsExtensions.Append(TweenSettingsExtensions.Append(DOTween.Sequence(), TweenSettingsExtensions.SetEase<Tweener>(DG.Tweening.ShortcutExtensions.DOBlendableMoveBy(this.m_fireBombbullet, new Vector3(0f, this.lobHeight, 0f), this.lobTime / 2f, false), Ease.OutQuad)), TweenSettingsExtensions.SetEase<Tweener>(DG.Tweening.ShortcutExtensions.DOBlendableMoveBy(this.m_fireBombbullet, new Vector3(0f, -this.lobHeight, 0f), this.lobTime / 2f, false), Ease.InCubic)), new TweenCallback(this.CleanUp));
        // The root travels linearly for the full lobTime, so it lands as the arc sequence
        // completes.
        TweenSettingsExtensions.SetEase<Tweener>(DG.Tweening.ShortcutExtensions.DOMove(base.transform, _value, this.lobTime, false), Ease.Linear);
        
        // Kept for DoExplosion, which passes it to CreateFireGround.
        this.m_targetPosition = _value;
    }
}
