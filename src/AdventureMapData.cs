/*
 * Drives one page of the adventure map. InitiateMap caches, by child path, each level slot's
 * transform, animator and AdventureMapLevel, plus the map image, title text and lock overlay, and
 * registers the effect events. It must run before any other member, because they all index the
 * arrays it allocates. RefreshMapData fills the page from MapDataManager's entry for a page number
 * and passes one MapLevelData to each slot, or clears and hides the page when the number is out of
 * range. Move and ChangePos slide the page one map width with DOTween and cycle a slot counter
 * through -1, 0 and 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdventureMapData : MonoBehaviour
{
    /// <summary>
    /// Slot counter that Move keeps in -1..1. Reaching 0 triggers a level UI refresh, and ±1
    /// chooses the side ChangePos snaps to.
    /// </summary>
    public ObscuredInt m_pos = 0;
    Transform[] m_level = null;
    Animator[] m_anis = null;
    GameObject m_lockImage = null;
    Image m_map = null;
    Text m_mapTitleText = null;
    AdventureMapLevel[] m_data = null;

    void OnDestroy()
    {
        // Removes the same handlers RegisterEvents adds, so destroyed pages no longer receive show
        // or hide requests.
        vp_TargetEvent<ObscuredInt>.Unregister(transform, EventName.SHOW_MAP_EFFECT, ShowEffect);
        vp_GlobalEvent.Unregister(EventName.HIDE_MAP_EFFECT, HideEffect);
    }

    /// <summary>
    ///  初始化事件接收器
    /// </summary>
    void RegisterEvents()
    {
        vp_TargetEvent<ObscuredInt>.Register(transform, EventName.SHOW_MAP_EFFECT, ShowEffect);
        vp_GlobalEvent.Register(EventName.HIDE_MAP_EFFECT, HideEffect);
    }

    /// <summary>
    /// 初始化地图
    /// </summary>
    public void InitiateMap()
    {
        RegisterEvents();

        string path = string.Empty;
        // All three arrays share one length, and index i matches the child named level_{i+1}, so
        // the children are numbered from 1.
        m_level = new Transform[AdventureUIManager.c_maxLevelNumPerPage];
        m_anis = new Animator[AdventureUIManager.c_maxLevelNumPerPage];
        m_data = new AdventureMapLevel[AdventureUIManager.c_maxLevelNumPerPage];

        for (int i = 0; i < m_level.Length; i++)
        {
            path = string.Format("level/level_{0}", i + 1);
            m_level[i] = transform.Find(path).transform;
            m_anis[i] = m_level[i].GetComponent(typeof(Animator)) as Animator;
            m_data[i] = m_level[i].GetComponent(typeof(AdventureMapLevel)) as AdventureMapLevel;
        }

        m_map = transform.Find("map").GetComponent(typeof(Image)) as Image;
        m_mapTitleText = transform.Find("mapBoard/mapTitleText").GetComponent(typeof(Text)) as Text;

        m_lockImage = transform.Find("lockImage").gameObject;
        m_lockImage.SetActive(false);

        // Starts every slot on its first animation frame with its animator disabled.
        HideEffect();
    }

    /// <summary>
    /// 刷新地图信息
    /// </summary>
    public void RefreshMapData(ObscuredInt _curPageNum, List<AdventureUIManager.MapLevelData> _data)
    {
        // Valid pages run from 0 to MaxPageNum inclusive, and each is used as an index into
        // allMap.
        if (_curPageNum >= 0 && _curPageNum <= AdventureUIManager.MaxPageNum)
        {
            gameObject.SetActive(true);
            string path = string.Empty;
            path = string.Format("LevelUI/{0}", MapDataManager.Instance.allMap[_curPageNum].map_image);
            m_map.sprite = IconManager.Instance.GetSpriteByImgName(path);
            m_mapTitleText.text = MapDataManager.Instance.allMap[_curPageNum].chapter_title;

            for (int i = 0; i < m_level.Length; i++)
            {
                // The page's level_Pos list needs at least c_maxLevelNumPerPage entries.
                m_level[i].localPosition = MapDataManager.Instance.allMap[_curPageNum].level_Pos[i];
            }

            m_lockImage.SetActive(false);

            // The lock overlay depends only on the first level of the page. _data must hold at
            // least c_maxLevelNumPerPage entries.
            if (_data[0].status == AdventureUIManager.E_STATUS.LOCK)
            {
                m_lockImage.SetActive(true);
            }

            for (int i = 0; i < AdventureUIManager.c_maxLevelNumPerPage; i++)
            {
                // If the first cached level component is missing, the whole m_data array is looked
                // up again by path before any slot is refreshed.
                if (m_data[0] == null)
                {
                    for (int j = 0; j < AdventureUIManager.c_maxLevelNumPerPage; j++)
                    {
                        path = string.Format("level/level_{0}", j + 1);
                        m_data[j] = transform.Find(path).GetComponent(typeof(AdventureMapLevel)) as AdventureMapLevel;
                    }
                }
                m_data[i].RefreshData(_data[i]);
            }
        }
        else
        {
            ClearMap();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 清空地图信息
    /// </summary>
    public void ClearMap()
    {
        for (int i = 0; i < m_level.Length; i++)
        {
            m_level[i].localPosition = new Vector3(0, 0, 0);
        }

        m_lockImage.SetActive(false);
    }

    /// <summary>
    /// 左或右滑动
    /// </summary>
    public void Move(ObscuredBool _left)
    {
        HideEffect();
        // A true argument increments the counter. Stepping from 1 gives 2, which wraps to -1, and
        // stepping down from -1 gives -2, which wraps to 1, so three slots rotate.
        m_pos = (_left == false) ? m_pos - 1 : m_pos + 1;

        if (m_pos == -2)
        {
            m_pos = 1;
        }

        if (m_pos == 2)
        {
            m_pos = -1;
        }

        if(m_pos == 0)
        {
            vp_TargetEvent.Send(MainFunc.m_adventureMenu.transform, EventName.REFRESH_LEVELUI, vp_TargetEventOptions.DontRequireReceiver);
        }

        // A true argument tweens x up by MapWidth and false tweens it down, both over MapSpeed,
        // and ChangePos runs when the tween completes.
        if (_left)
        {
            transform.DOLocalMoveX(((RectTransform)transform).localPosition.x + AdventureUIManager.MapWidth, AdventureUIManager.MapSpeed).OnComplete(ChangePos);
        }
        else
        {
            transform.DOLocalMoveX(((RectTransform)transform).localPosition.x - AdventureUIManager.MapWidth, AdventureUIManager.MapSpeed).OnComplete(ChangePos);
        }
    }

    /// <summary>
    /// 滑动后改变位置
    /// </summary>
    public void ChangePos()
    {
        // After the tween, a page in slot ±1 is snapped to exactly ±MapVec, while slot 0 keeps its
        // tweened position. The menu is then told to unlock its button.
        if (m_pos == 1)
        {
            ((RectTransform)transform).anchoredPosition3D = Vector3.zero + AdventureUIManager.MapVec;
        }

        if (m_pos == -1)
        {
            ((RectTransform)transform).anchoredPosition3D = Vector3.zero - AdventureUIManager.MapVec;
        }

        vp_TargetEvent<ObscuredBool>.Send(MainFunc.m_adventureMenu.transform, EventName.UNLOCK_BUTTON, true, vp_TargetEventOptions.DontRequireReceiver);
    }

    /// <summary>
    /// 显示动效
    /// </summary>
    void ShowEffect(ObscuredInt _num)
    {
        // Hides every slot first so that only the requested slot, an index from 0 to
        // c_maxLevelNumPerPage - 1, is animating.
        HideEffect();

        if (m_level[_num].GetComponent<Animator>().enabled == false)
        {
            m_level[_num].GetComponent<Animator>().enabled = true;
        }
    }

    /// <summary>
    /// 隐藏动效
    /// </summary>
    void HideEffect()
    {
        for (int i = 0; i < m_anis.Length; i++)
        {
            // Play restarts the default layer at normalized time 0, and Update(0f) applies that
            // pose at once, so the disabled animator stays on its first frame.
            m_anis[i].Play(0, -1, 0f);
            m_anis[i].Update(0f);
            m_anis[i].enabled = false;
        }
    }
}
