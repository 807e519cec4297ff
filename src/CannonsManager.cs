/*
 * Keeps the scene's cannons and an ordered list of stop points in front of them that callers
 * traverse back and forth. AddSceneCannons caches every SceneCannon under the "cannons" object by
 * tag on first use, hides and unloads them all, then activates only the cannons the current level
 * config lists, adding one point per cannon through AddSceneCannon and AddByTag. getNextItem moves
 * curIndex in runDir and reverses at either end, and getCurItem reads the entry at curIndex.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CannonsManager : MonoBehaviour {

	/// <summary>
	/// Sent with every direction change made through RunDir.
	/// </summary>
	public int m_RoleID; //获取旱田中每个道具对象的ID
    protected Animator m_animator;
    /// <summary>
    /// Position in m_endPosList that getCurItem reads; getNextItem overwrites it.
    /// </summary>
    public int curIndex;

    public struct CoverPointEntry
    {
        public int index;
        public Vector3 targetPosition;
        public Transform targetTransform;
        public bool ShouldStop;
    }
	/// <summary>
	/// Maps a cannon's tag string to its SceneCannon; filled once and reused on later calls.
	/// </summary>
	private Hashtable m_barriers = new Hashtable();
    private List<CoverPointEntry> m_endPosList = new List<CoverPointEntry>();

    public int runDir = 1;
    public int RunDir
    {
        get
        {
            return runDir;
        }
        set
        {
            // Assigning through the property broadcasts ROLEACTIONDIR; getNextItem writes the
            // field directly, so its reversals send no event.
            runDir = value;
            vp_GlobalEvent<float,int>.Send(EventName.ROLEACTIONDIR, runDir, m_RoleID);
        }
    }

	void Awake () {
        m_animator = this.GetComponent<Animator>();
	}

    public void AddSceneCannons()
    { 
        GameObject _go = GameObject.Find("cannons");
        if (!_go)
        {
            return;
        }
        // Duplicate tags make Hashtable.Add throw, so each tag must be unique.
        if (m_barriers.Count == 0)
        {
            SceneCannon[] _senceBarriers = _go.transform.GetComponentsInChildren<SceneCannon>(true);
            for (int i = 0; i < _senceBarriers.Length; i++)
            {
                m_barriers.Add(_senceBarriers[i].m_tag + string.Empty, _senceBarriers[i]);
            }
        }
        m_endPosList.Clear();
        foreach (DictionaryEntry _barrier in m_barriers)
        {
            SceneCannon _obj = (SceneCannon)_barrier.Value;
            _obj.gameObject.SetActive(false);

            _obj.gameObject.GetComponent<Cannon>().Loaded = false;
        }
        CSVReader _cvsReader = GlobalLevelData.Instance.GetLevelConfigData();
        {
            string _id = EnemyBornManager.Instance.GetLevelConfigId();

            string[] _structures = _cvsReader.getArrayById(_id, "cannon_points");
            // A first entry of "-1" means the level has no cannons.
            if (_structures[0] != "-1")
            {
                for (int i = 0; i < _structures.Length; i++)
                {
                    string _tag = _structures[i];
                    // Every listed tag must name a cached cannon; an unknown tag yields null and
                    // the next line throws.
                    SceneCannon _obj = (SceneCannon)m_barriers[_tag];
                    AddSceneCannon(i, _obj.transform);
                    _obj.gameObject.SetActive(true);

                    // The same cannon_ID from the level row is applied to every listed cannon.
                    string _enemyCannonId = _cvsReader.getById(_id, "cannon_ID");
                    _obj.gameObject.GetComponent<Cannon>().SetNewWeapon(_enemyCannonId);
                }
            }
        }
    }

    /// <summary>
    /// 装载记录
    /// </summary>
    /// <param name="_value">Index</param>
    /// <param name="_transform">Transform</param>
    public virtual void AddSceneCannon(int _value, Transform _transform)
    {
        CoverPointEntry _pointEntry = new CoverPointEntry();
        _pointEntry.index = _value;
        // The point lies 0.75 * localScale.z along the cannon's forward; a z scale of 2 puts it
        // 1.5 units ahead.
        _pointEntry.targetPosition = _transform.position + _transform.forward * 1 * _transform.localScale.z / 4 * 3;
		// Height is taken from the animator's object so the point sits at this object's level.
		_pointEntry.targetPosition.y = m_animator.transform.position.y;
        _pointEntry.ShouldStop = true;
        _pointEntry.targetTransform = _transform;
        AddByTag(_pointEntry);
    }

    /// <summary>
    /// 排序添加跟踪点
    /// </summary>
    /// <param name="_value">_value.</param>
    public void AddByTag(CoverPointEntry _value)
    {
        // Keeps the list sorted by index and ignores repeats. Adding 1 to [0, 2] inserts before 2;
        // adding 3 reaches the last entry and is appended; adding 2 again stops without change.
        if (m_endPosList.Count > 0)
        {
            for (int i = 0; i < m_endPosList.Count; i++)
            {
                CoverPointEntry _pointEntry = m_endPosList[i];
                if (_pointEntry.index > _value.index)
                {
                    m_endPosList.Insert(i, _value);
                    break;
                }    
                else if (m_endPosList[i].index == _value.index)
                {
                    break;
                }
                if (i == m_endPosList.Count - 1)
                {
                    m_endPosList.Add(_value);
                }
            }
        }
        else
        { 
            m_endPosList.Add(_value);
        }
    }
    /// <summary>
    /// 在tagList最前端和结尾，加入结果点位
    /// </summary>
    /// <param name="_value">_value.</param>
    public void AddEndItem(CoverPointEntry _value)
    {
        // The same entry goes at both ends, shifting existing positions up by one, so a stored
        // curIndex then points one entry earlier.
        m_endPosList.Insert(0, _value);
        m_endPosList.Add(_value);
    }

    /// <summary>
    /// 删除foot角色识别目标
    /// </summary>
    public void DeleteEndItem(int _index)
    {
        m_endPosList.RemoveAt(_index);
    }

    public void RemoveAllEndItem()
    {
        m_endPosList.RemoveRange(0, m_endPosList.Count);
    }

    /// <summary>
    /// 获取当前trans
    /// </summary>
    /// <returns>The cur item.</returns>
    public CoverPointEntry getCurItem()
    {
        // Throws if curIndex is outside the list.
        return m_endPosList[curIndex];
    }

    public int GetPosListCount()
    {
        return m_endPosList.Count;
    }

    public CoverPointEntry getItemByIndex(int _index)
    {
        return m_endPosList[_index];
    }

    /// <summary>
    /// 获取下一个目标
    /// </summary>
    /// <returns>The next item.</returns>
    public CoverPointEntry getNextItem(int _dir,int _index)
    {
        // Reverses at the ends: with 3 entries, direction 1 and index 2, it sets direction to -1
        // and returns entry 1. The list needs at least two entries, since with one the reversal
        // reaches an invalid index.
        runDir = _dir;
        curIndex = _index;
        if (runDir == 1)
        {
            if (curIndex + 1 > m_endPosList.Count - 1)
            {
                runDir = -runDir;
                curIndex--;
                return m_endPosList[curIndex];
            }
            else
            {
                curIndex++;
                return m_endPosList[curIndex];
            }
        }
        else
        {
            if (curIndex - 1 < 0)
            {
                runDir = -runDir;
                curIndex++;
                return m_endPosList[curIndex];
            }
            else
            {
                curIndex--;
                return m_endPosList[curIndex];
            }
        }
    }
}
