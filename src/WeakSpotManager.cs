/*
 * Drives the boss weak-spot marker on a UI canvas. INITIATE_WEAKSPOT hands in a boss, whose
 * WeakSpot components are collected depth-first. Update then alternates a random show time over
 * one spot with a random hidden wait before picking a different spot, moving the marker over the
 * current spot each frame. State is shared through GlobalData.m_weakSpotAttack and
 * m_weakSpotIndex. The manager also opens WeakSpotNotice, whose Close sends INITIATE_WEAKSPOT, and
 * flashes a hit effect.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// 弱点管理器
/// </summary>
public class WeakSpotManager : MonoBehaviour
{
    /// <summary>
    /// 显示弱点时间
    /// </summary>
    public float m_showTime_min;
    public float m_showTime_max;
    /// <summary>
    /// 等待时间
    /// </summary>
    public float m_waitTime_min;
    public float m_waitTime_max;

    /// <summary>
    /// True during the hidden wait phase; m_waitTime counts that phase down, and m_deltaTime counts
    /// down the show phase.
    /// </summary>
    private bool m_wait;
    private float m_waitTime;
    private float m_deltaTime;

    /// <summary>
    /// Starts at -1 so the first random pick may be any spot.
    /// </summary>
    private int m_currentIndex = -1;
    private List<WeakSpot> m_weakSpotList = new List<WeakSpot>();
    /// <summary>
    /// Set by SHOW_WEAKSPOT; false forces the hidden branch of Update every frame, keeping the
    /// marker off whatever the show timer says.
    /// </summary>
    private bool _isShowWeakSpot = true;
    private CanvasScaler m_canvas;
    private GameObject m_weakSpot;
    private GameObject m_boss;
    private GameObject m_weakSpotNotice;
    private GameObject m_weakSpotHit;

    void Awake()
    {
        m_canvas = transform.parent.GetComponent<CanvasScaler>();
        m_weakSpotNotice = transform.Find("WeakSpotNotice").gameObject;
        m_weakSpot = transform.Find("WeakSpotImage").gameObject;
        m_weakSpotHit = transform.Find("WeakSpotImage/ef_ruodian_shouji").gameObject;
        vp_GlobalEvent<GameObject, string>.Register(EventName.WEAKSPOT_NOTICE, CreateNotice);
        vp_GlobalEvent<GameObject>.Register(EventName.INITIATE_WEAKSPOT, GetBoss);
        vp_GlobalEvent.Register(EventName.SHOW_WEAKSPOT_HIT, ShowWeakspotHit);
        vp_GlobalEvent<bool>.Register(EventName.SHOW_WEAKSPOT, ShowWeakSpot);
    }

    void OnDestroy()
    {
        if (m_weakSpot != null)
        {
            m_weakSpot.SetActive(false);
        }
        if (m_weakSpotNotice != null)
        {
            m_weakSpotNotice.SetActive(false);
        }

        vp_GlobalEvent<GameObject, string>.Unregister(EventName.WEAKSPOT_NOTICE, CreateNotice);
        vp_GlobalEvent<GameObject>.Unregister(EventName.INITIATE_WEAKSPOT, GetBoss);
        vp_GlobalEvent.Unregister(EventName.SHOW_WEAKSPOT_HIT, ShowWeakspotHit);
        vp_GlobalEvent<bool>.Unregister(EventName.SHOW_WEAKSPOT, ShowWeakSpot);
        StopAllCoroutines();
    }

    /// <summary>
    /// 获取Boss
    /// </summary>
    private void GetBoss(GameObject _obj)
    {
        // Clearing first means a repeated INITIATE_WEAKSPOT rebuilds the list and its indexes from
        // scratch.
        m_weakSpotList.Clear();
        m_boss = _obj;
        Recursive(m_boss);
        GetWeakSpot();
    }

    private void GetWeakSpot()
    {
        // A boss with no weak spots turns the attack flag off.
        if (m_weakSpotList.Count == 0)
        {
            GlobalData.m_weakSpotAttack = false;
            return;
        }
        GetRandomIndex();
        GlobalData.m_weakSpotAttack = true;
        GlobalData.m_weakSpotIndex = m_currentIndex;
        m_deltaTime = UnityEngine.Random.Range(m_showTime_min, m_showTime_max);

        // With the guide open, the WeakSpot guide step is sent one second later.
        if (GuideSystem.m_isOpen)
        {
            TimerUtil.In(1,()=>
            {
                vp_GlobalEvent<string, string>.Send("GuideSystemEventName","WeakSpot",string.Empty);
            });
        }
    }

    /// <summary>
    /// 递归获取弱点
    /// </summary>
    /// <param name="parentGameObject"></param>
    private void Recursive(GameObject parentGameObject)
    {
        // Only children are checked, not the object passed in. A child with a WeakSpot is still
        // searched further, so nested spots are collected too, and each spot's index equals its
        // list position.
        foreach (Transform child in parentGameObject.transform)
        {
            if (child.GetComponent<WeakSpot>())
            {
                WeakSpot tempWeakSpot = child.GetComponent<WeakSpot>();
                m_weakSpotList.Add(tempWeakSpot);
                tempWeakSpot.index = m_weakSpotList.Count - 1;
            }
            Recursive(child.gameObject);
        }
    }

    private void Print()
    {
        Debug.Log("SpotCount:" + m_weakSpotList.Count);
        foreach (WeakSpot spot in m_weakSpotList)
        {
            Debug.Log("Name:" + spot.transform.parent.name);
        }
    }

    void Update()
    {
        // Show phase: counts the show time down and, once it runs out, switches to the wait phase
        // with a fresh random wait.
        if (GlobalData.m_weakSpotAttack && m_boss != null)
        {
            m_deltaTime -= Time.deltaTime;
            if (m_deltaTime <= 0)
            {
                m_wait = true;
                m_waitTime = UnityEngine.Random.Range(m_waitTime_min, m_waitTime_max);
            }

            // ChangeWeakSpotPos does nothing while the marker is inactive, so a newly activated
            // marker moves over its spot on the next update.
            ChangeWeakSpotPos(m_weakSpotList[m_currentIndex].transform.position);
            if (!m_weakSpot.activeSelf && _isShowWeakSpot)
            {
                m_weakSpot.SetActive(true);
                // Announces the current spot through GETFIRSTWEAKSPOT and the RpgRight guide step
                // 0.1 seconds after the marker appears.
                TimerUtil.In(0.1f,()=>{
                    vp_GlobalEvent<GameObject>.Send(EventName.GETFIRSTWEAKSPOT,m_weakSpotList[m_currentIndex].gameObject);
                    vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "RpgRight", string.Empty);
                });
            }
        }

        // Wait phase: hides the marker and clears the attack flag. When the show time ran out this
        // frame, this runs in the same frame, so the marker disappears at once.
        if (m_wait|| _isShowWeakSpot==false)
        {
            m_weakSpot.SetActive(false);
            GlobalData.m_weakSpotAttack = false;

            m_waitTime -= Time.deltaTime;
            // The Count check keeps GetRandomIndex from running with no spots.
            if (m_waitTime <= 0 && m_weakSpotList.Count > 0)
            {
                m_wait = false;
                GetRandomIndex();
                GlobalData.m_weakSpotAttack = true;
                GlobalData.m_weakSpotIndex = m_currentIndex;
                m_deltaTime = UnityEngine.Random.Range(m_showTime_min, m_showTime_max);
            }
        }
    }

    /// <summary>
    /// 获取下一个随机索引
    /// </summary>
    private void GetRandomIndex()
    {
        // With one spot the index is always 0. Otherwise it redraws until the result differs from
        // the current index; for example, with three spots and index 1, only 0 or 2 is kept.
        if (m_weakSpotList.Count == 1)
        {
            m_currentIndex = 0;
        }
        else
        {
            int randomValue = UnityEngine.Random.Range(0, m_weakSpotList.Count);
            if (randomValue == m_currentIndex)
            {
                GetRandomIndex();
            }
            else
            {
                m_currentIndex = randomValue;
            }
        }
    }

    /// <summary>
    /// 设置弱点可见性
    /// </summary>
    /// <param name="_active"></param>
    private void SetWeakSpotActive(bool _active)
    {
        m_weakSpot.SetActive(_active);
    }

    /// <summary>
    /// 改变弱点位置
    /// </summary>
    private void ChangeWeakSpotPos(Vector3 _pos)
    {
        if (m_boss != null && m_weakSpot.activeSelf)
        {
            m_weakSpot.GetComponent<RectTransform>().anchoredPosition = WorldToScenePoint(_pos);
        }
    }

    /// <summary>
    /// 世界坐标转换为划布坐标(UGUI)
    /// </summary>
    private Vector2 WorldToScenePoint(Vector3 _pos)
    {
        CanvasScaler obj = m_canvas;
        float Width, Height;
        float Scale;
        Vector2 Srceen;
        var temp = obj.referenceResolution;
        Width = temp.x;
        var temp1 = obj.referenceResolution;
        Height = temp1.y;
        // Linear blend of width and height ratios by matchWidthOrHeight. For example, reference
        // 1920x1080 on a 1280x720 screen with match 0.5 gives 0.667, so screen point (640, 360)
        // becomes (960, 540) canvas units from the bottom-left.
        Scale = (float)Screen.width / obj.referenceResolution.x * (1 - obj.matchWidthOrHeight) + (float)Screen.height / obj.referenceResolution.y * obj.matchWidthOrHeight;
        Srceen = RectTransformUtility.WorldToScreenPoint(Camera.main, _pos);
        return new Vector2(Srceen.x / Scale, Srceen.y / Scale);
    }

    /// <summary>
    /// 弹出弱点提示
    /// </summary>
    private void CreateNotice(GameObject _obj, string _id)
    {
        m_weakSpotNotice.SetActive(true);
        // If its fields are still empty, init calls the panel's Awake itself.
        m_weakSpotNotice.GetComponent<WeakSpotNotice>().init(_obj, _id);
    }

    /// <summary>
    /// 命中弱点
    /// </summary>
    private void ShowWeakspotHit()
    {
        // Hits are ignored while the effect is already showing, so the 0.2-second timers do not
        // stack.
        if (!m_weakSpotHit.activeSelf)
        {
            m_weakSpotHit.SetActive(true);
            TimerUtil.In(0.2f, () =>
            {
                m_weakSpotHit.SetActive(false);
            });
        }
    }

    void ShowWeakSpot(bool isShow)
    {
        // Only stores the flag; Update applies it on its next run.
        _isShowWeakSpot = isShow;
    }
}
