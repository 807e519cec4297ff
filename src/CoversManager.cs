using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the player (with RoleController) and keeps the route of covers the player moves along,
/// in the manner of CannonsManager: the active children of the scene's "barrier" root (the
/// player side's covers, whose HP is the level's player_blindageHP) in their order, each optionally
/// holding a "Player" child where the player stands. It also answers which enemies hide near a point: enemy covers are the children of
/// "blindage" ("blindage_" + an enemy's last attack_pos) and, in PVP, "barrierAI"/"barrier"
/// ("barrierAI_"/"barrier_" + the role's spawn_pos).
/// </summary>
public class CoversManager : MonoBehaviour
{
    public static CoversManager Instance;

    public int m_RoleID = 11;
    public int curIndex;

    public struct CoverPointEntry
    {
        public Vector3 targetPosition;
        public Transform targetTransform;
        public bool ShouldStop;
        public string tag;

        /// <summary>
        /// The world position of the cover's child anchor _name, or the cover point without one.
        /// </summary>
        public Vector3 GetPos(string _name)
        {
            if (targetTransform != null)
            {
                Transform anchor = targetTransform.Find(_name);
                if (anchor != null)
                {
                    return anchor.position;
                }
            }
            return targetPosition;
        }

        /// <summary>
        /// IDs of the living enemies whose cover this is.
        /// </summary>
        public List<string> GetOwners()
        {
            List<string> owners = new List<string>();
            if (string.IsNullOrEmpty(tag))
            {
                return owners;
            }
            EnemyModel[] models = Object.FindObjectsOfType<EnemyModel>();
            for (int i = 0; i < models.Length; i++)
            {
                EnemyModel model = models[i];
                if (model.dead)
                {
                    continue;
                }
                if (model.attack_pos != null && model.attack_pos.Length > 0 && tag == "blindage_" + model.attack_pos[model.attack_pos.Length - 1])
                {
                    owners.Add(model.ID);
                }
                else if (tag == "barrierAI_" + model.spawn_pos || tag == "barrier_" + model.spawn_pos)
                {
                    owners.Add(model.ID);
                }
            }
            return owners;
        }
    }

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
            runDir = value;
            vp_GlobalEvent<float, int>.Send(EventName.ROLEACTIONDIR, runDir, m_RoleID);
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Builds the player's route from the active covers of the scene.
    /// </summary>
    public void AddSceneCovers()
    {
        m_endPosList.Clear();
        GameObject root = GameObject.Find("barrier");
        if (!root)
        {
            return;
        }
        Transform rootTrans = root.transform;
        for (int i = 0; i < rootTrans.childCount; i++)
        {
            Transform cover = rootTrans.GetChild(i);
            if (!cover.gameObject.activeSelf)
            {
                continue;
            }
            m_endPosList.Add(MakeEntry(cover));
        }
        if (curIndex >= m_endPosList.Count)
        {
            curIndex = 0;
        }
    }

    private CoverPointEntry MakeEntry(Transform _transform)
    {
        CoverPointEntry entry = new CoverPointEntry();
        entry.targetPosition = _transform.position;
        entry.targetTransform = _transform;
        entry.ShouldStop = true;
        entry.tag = _transform.name;
        return entry;
    }

    public int GetPosListCount()
    {
        return m_endPosList.Count;
    }

    public CoverPointEntry getCurItem()
    {
        return m_endPosList[curIndex];
    }

    /// <summary>
    /// Player: the covers of the route; Enemy: the enemy team's PVP covers.
    /// </summary>
    public int GetCoverCount(EnemyModel.E_PVP_TEAM _team)
    {
        if (_team == EnemyModel.E_PVP_TEAM.Player)
        {
            return m_endPosList.Count;
        }
        GameObject root = GameObject.Find("barrierAI");
        return root ? root.transform.childCount : 0;
    }

    /// <summary>
    /// The PVP cover where the role with _id of team _team stands (spawned at its spawn_pos).
    /// </summary>
    public CoverPointEntry GetCoverPointEntry(EnemyModel.E_PVP_TEAM _team, string _id)
    {
        List<EnemyModel> models = EnemyBornManager.Instance.GetModels(new List<string> { _id });
        string rootName = _team == EnemyModel.E_PVP_TEAM.Enemy ? "barrierAI" : "barrier";
        GameObject root = GameObject.Find(rootName);
        if (models.Count > 0 && root)
        {
            Transform cover = root.transform.Find(rootName + "_" + models[0].spawn_pos);
            if (cover != null)
            {
                return MakeEntry(cover);
            }
        }
        return new CoverPointEntry();
    }

    /// <summary>
    /// The enemy covers within _radius of _pos.
    /// </summary>
    public List<CoverPointEntry> GetNearbyCover(Vector3 _pos, float _radius)
    {
        List<CoverPointEntry> list = new List<CoverPointEntry>();
        string[] roots = { "blindage", "barrierAI", "barrier" };
        for (int r = 0; r < roots.Length; r++)
        {
            GameObject root = GameObject.Find(roots[r]);
            if (!root)
            {
                continue;
            }
            Transform rootTrans = root.transform;
            for (int i = 0; i < rootTrans.childCount; i++)
            {
                Transform cover = rootTrans.GetChild(i);
                if (cover.gameObject.activeInHierarchy && Vector3.Distance(cover.position, _pos) <= _radius)
                {
                    list.Add(MakeEntry(cover));
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Ping-pong walk along the route, as CannonsManager.getNextItem: at either end the direction
    /// flips and the index steps back inward.
    /// </summary>
    public CoverPointEntry getNextItem(int _dir, int _index)
    {
        runDir = _dir;
        curIndex = _index;
        if (runDir == 1)
        {
            if (curIndex + 1 > m_endPosList.Count - 1)
            {
                runDir = -runDir;
                curIndex--;
            }
            else
            {
                curIndex++;
            }
        }
        else
        {
            if (curIndex - 1 < 0)
            {
                runDir = -runDir;
                curIndex++;
            }
            else
            {
                curIndex--;
            }
        }
        return m_endPosList[curIndex];
    }
}
