/*
 * Preloads prefabs into the PoolManager pool named "MyGame" and hands out spawned instances and
 * reusable enemy models. LoadPre runs four coroutines side by side: animator setup and AI setup
 * for each enemy type, plus two CSV prefab lists. Each coroutine bumps LoadedEffect once when it
 * finishes, and LoadEnemy builds the enemy pools and moves Loaded from 0 to 1. The work is spread
 * over frames with WaitForEndOfFrame, and spawned objects are parented under the pool's transform.
 * Enemy models given to AddModelCache are reused by GetAndSetEnemy outside PVP modes and dropped
 * by RemoveEnemy or ClearCacheInPool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
#region ResoucesLoading

public class ResoucesLoading : MonoBehaviour
{
    #region state

    //bullet
    public static string ENEMY_BULLET = "EnemyGunBullet";
    public static string PLAYER_BULLET = "PlayerGunBullet";
    public static string ENEMYFIREBOMB = "Megalith";
    public static string ENEMYFIREGROUND = "FireGround";
    public static string PLAYERGRENADE = "PlayerGrenade";
    public static string ENEMYGRENADE = "EnemyGrenade";

    public static string SHRAPNEL_ENEMY = "Shrapnel_enemy";

    //bullet
    public static string RPG_PRO = "RP_projectile";
    public static string RPG_PRO_ENEMY = "RP_projectile_enemy";

    public static string AXE_KINGSHIELD_BOSS = "KingShieldAxe";
    //Warning
    public static string DIREN_YUJING_HONG = "ef_direnyujing_hong";
    public static string DIREN_YUJING_HUANG = "ef_direnyujing_huang";
    public static string GRENADE_WARNING_RED = "ef_shoulei_yujing";
    public static string GRENADE_WARNING_GREEN = "ef_shoulei_yujing_lvse";
    public static string SKILL_WARNNING = "ef_Skill_warnning";
    public static string GRENADELINE = "line";
    public static string WARNLINE = "WarnLine";
    public static string LASER1 = "Laser1";
    public static string LASER2 = "Laser2";

    public static string EF_DIMIAN = "ef_dimian_bao";
    public static string EF_SHADAI = "ef_dimian_bao_shadai";
    public static string EF_DIREN = "ef_shouji_diren_hongse";
    public static string EF_JIANGSHI = "ef_shouji_jiangshi_lvse";
    public static string EF_UAVHURT = "ef_wurenji_shouji";
    public static string ROCKET_FIREEF = "ef_huojiantong_qiangkou01";
    public static string EF_DROPDOWNHURT = "ef_boradHurt";
    public static string EF_QILANG = "ef_qilang";

    public static string EF_DIREN_GONGJI = "ef_diren_gongji";
    public static string EF_GUNFIRE = "ef_gunfire";
    public static string EF_BARRET_HOLE = "A_Weapon_Barret_lightning_BulletHole";

    public static string ENEMY_BLOOD = "EnemyBlood";
    public static string ENEMY_SCANE_PLATE = "EnemyScanPlane";
    public static string SCORE_DES = "ScoreDes";
    public static string GoldEffect3D = "GoldEffect3D";
    public static string GoldEffect2D = "GoldEffect2D";

    public static string ENEMYZOMBIEBOMB = "ZombieBomb";
    public static string RPG_BOMB = "ef_daodanbaoza";
    public static string OIL_BOMB = "ef_Youqitong_baozha";
    public static string AVATAR_BOMBEFFECT = "ef_quanpingbaozha";
    public static string AVATAR_BOMB = "AvatarBomb";
    public static string SPRAYVENOM = "SprayVenom";
    public static string SMOGBOMB = "ef_yanwu_dan";
    public static string EF_BUGG_ATTACK = "ef_daoguang_jianying";
    public static string SHBOSSHiTBOMB = "ef_M_zombie_boss1@hit";
    public static string SKILLBULLET = "SkillBullet";
    public static string REALBULLET = "RealBullet";

    public static string NORMAL_BALLON = "NormalBallon";
    public static string BIG_BALLON = "BigBallon";
    public static string NORMAL_PARACHUTE = "NormalParachute";
    public static string BIG_PARACHUTE = "BigParachute";
    public static string PARACHUTE = "Parachute";
    public static string SCENESUPPLIES = "sceneSupplies";
    public static string WEAK_SPOT = "WeakSpotUI";
    public static string WEAK_SPOT_HIT = "ef_ruodian_shouji";

    /// <summary>
    /// Passed to Instantiate as a pool key by CreateAirBorneAttck.
    /// </summary>
    public static string AIRBORNE_ATTACK = "AirborneAttack";

    #endregion

    #region instance

    /// <summary>
    /// Set in Awake, so Instance is null until a ResoucesLoading has woken, and the last one to
    /// wake replaces any earlier one.
    /// </summary>
    protected static ResoucesLoading instance;
    public static ResoucesLoading Instance { get { return instance; } }

    #endregion

    private SpawnPool m_spawnPool;

    /// <summary>
    /// Holds enemy models parked for reuse. Only AddModelCache fills it, and GetAndSetEnemy,
    /// RemoveEnemy and ClearCacheInPool drain it.
    /// </summary>
    private List<EnemyModel> m_modelCache = new List<EnemyModel>();

    /// <summary>
    /// Matches the four coroutines LoadPre starts, each of which increments m_loadedEffect once on
    /// finishing. With the default of 4, LoadedEffect equal to EffectCount means all four are done.
    /// </summary>
    public int EffectCount = 4;

    public int LoadedEffect { get { return m_loadedEffect; } }

    public int Loaded { get { return m_loaded; } set { m_loaded = value; } }

    public int PreLoadIdx { get { return m_preLoadIdx; } set { m_preLoadIdx = value; } }

    private int m_preLoadIdx = 1;

    void Awake()
    {
        instance = this;
        // Looks the pool up by name, so the "MyGame" SpawnPool must already be registered with
        // PoolManager when this Awake runs.
        instance.m_spawnPool = PoolManager.Pools["MyGame"];
    }

    private int m_loadedEffect = 0;

    private int m_loaded = 0;
    #region  prefebs pool begin

    /// <summary>
    /// The method returns at once and the four coroutines run concurrently, so LoadedEffect is the
    /// only signal that all of them have finished.
    /// </summary>
    public void LoadPre()
    {
        StartCoroutine(AniInit());
        StartCoroutine(AiInit());
        StartCoroutine(LoadEffects("PREFEB_CONFIG1"));
        StartCoroutine(LoadEffects("PREFEB_CONFIG2"));
    }

    public const int NORMAL_IDX = 1;
    public const int ZOMBIE_IDX = 2;
    public const int TOWN_IDX = 3;

    public void LoadEnemy(int loadenemy)
    {
        StartCoroutine(LoadEnemyIdxConfig(loadenemy));
    }

    UnityEngine.Object _sceneUiAsset;
    public UnityEngine.Object GetSceneUiAsset()
    {
        // Loads synchronously on the first call, unless LoadSceneAsset has already filled the
        // field.
        if (_sceneUiAsset == null)
        {
            _sceneUiAsset = Resources.Load("battleui/sceneUI");
        }
        return _sceneUiAsset;
    }
    public IEnumerator LoadSceneAsset()
    {
        var req = Resources.LoadAsync("battleui/sceneUI");
        // Polls the async request once per frame and stores the result in the same field that
        // GetSceneUiAsset checks.
        while (!req.isDone)
        {
            yield return null;
        }
        _sceneUiAsset = req.asset;
    }

    private IEnumerator AiInit()
    {
        var dictType = typeof(EnemyModel.E_ENEMY_TYPE);

        // Handles one enemy type per frame, so an enum with 6 values takes about 6 frames before
        // m_loadedEffect is bumped.
        foreach (int type in Enum.GetValues(dictType))
        {
            NS_AI.AIBehaviorTreeCache.Instance.CreateOneType(type);

            yield return new WaitForEndOfFrame();
        }

        m_loadedEffect++;

        yield return new WaitForEndOfFrame();
    }

    private IEnumerator AniInit()
    {
        var dictType = typeof(EnemyModel.E_ENEMY_TYPE);

        foreach (int type in Enum.GetValues(dictType))
        {
            AnimatorCommon.Instance.CreateOneType(type);

            yield return new WaitForEndOfFrame();
        }

        m_loadedEffect++;

        yield return new WaitForEndOfFrame();
    }

    private IEnumerator LoadEnemyIdxConfig(int loadEnemy)
    {
        // Loaded reads 0 while the enemy pools are being built and 1 once every row has been
        // handled.
        m_loaded = 0;
        yield return StartCoroutine(LoadAllEnemys(loadEnemy));
        m_loaded = 1;
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator LoadEffects(string s)
    {
        CSVReader precsv = ConfigManager.GetCsvData(s);
        for (int i = 0; i < precsv.num(); i++)
        {
            // Rows run one after another, and CreatePrebab takes at least two frames for each.
            yield return StartCoroutine(CreatePrebab(precsv, i));
        }
        m_loadedEffect++;
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator LoadAllEnemys(int loadEnemy)
    {
        var m_precsv = GlobalLevelData.Instance.GetEnemyCsv();
        int num = m_precsv.num();

        yield return new WaitForEndOfFrame();


        for (int i = 0; i < num; i++)
        {
            yield return StartCoroutine(CreateEnemy(m_precsv, i));
        }

        yield return new WaitForEndOfFrame();
    }

    private IEnumerator CreatePrebab(CSVReader m_precsv, int i)
    {

        string name = m_precsv.get(i, "name");
        string path = m_precsv.get(i, "path");
        // Registers the prefab in PrefabCache under the bare name, which Get(name) below uses. The
        // first argument joins path and name, so "fx/" and "boom" give "fx/boom".
        PrefabCache.Instance.CreateOne(path + name, name);
        yield return new WaitForEndOfFrame();

        int count = m_precsv.getInt(i, "count");
        int preloadCount = m_precsv.getInt(i, "preloadCount");

        // A pool that already exists for this name, from an earlier row or the other config list,
        // is left untouched, so the first row's count and preload settings win.
        if (!m_spawnPool.prefabPools.ContainsKey(name))
        {
            PrefabPool prefabPool = new PrefabPool(PrefabCache.Instance.Get(name));
            prefabPool.preloadAmount = preloadCount;
            prefabPool.isCommon = true;
            prefabPool.cullDespawned = true;
            // With culling on, despawned instances beyond count are destroyed after the 2-second
            // cullDelay.
            prefabPool.cullAbove = count;
            prefabPool.cullDelay = 2;
            m_spawnPool.CreatePrefabPool(prefabPool);
        }

        yield return new WaitForEndOfFrame();
    }

    private IEnumerator CreateEnemy(CSVReader enemyCsv, int i)
    {
        string name = enemyCsv.get(i, "name");
        string path = enemyCsv.get(i, "path");
        PrefabCache.Instance.CreateOne(path + name, name);
        yield return new WaitForEndOfFrame();

        int count = enemyCsv.getInt(i, "count");
        // Enemies always preload a single instance, whatever the CSV says; count only sets the
        // culling limit.
        int preloadCount = 1;

        if (!m_spawnPool.prefabPools.ContainsKey(name))
        {
            PrefabPool prefabPool = new PrefabPool(PrefabCache.Instance.Get(name));
            prefabPool.preloadAmount = preloadCount;
            prefabPool.cullDespawned = true;
            prefabPool.cullAbove = count;
            prefabPool.cullDelay = 2;
            m_spawnPool.CreatePrefabPool(prefabPool);
        }

        yield return new WaitForEndOfFrame();
    }

    #endregion

    #region  other

    public void Remove(Transform t)
    {
        // A null transform is ignored, and so is any transform not spawned by this pool.
        if (t == null)
        {
            return;
        }

        if (m_spawnPool != null && m_spawnPool.IsSpawned(t))
        {
            // Moved to -500 on every axis, then despawned under the pool's own transform.
            InitDespawnedObject(t);
            m_spawnPool.Despawn(t, m_spawnPool.transform);
        }
    }

    public void RemoveAllDespawn()
    {
        if (m_spawnPool != null)
        {
            m_spawnPool.DespawnAll2();
        }
    }

    private void InitDespawnedObject(Transform prefab)
    {
        prefab.position = -500 * Vector3.one;
    }

    public GameObject Instantiate(string key)
    {
        GameObject go = Instantiate(key, Vector3.zero, Quaternion.identity);

        return go;
    }

    public void RestParent(Transform t)
    {
        t.SetParent(m_spawnPool.transform);
    }

    public GameObject Instantiate(string key, Vector3 pos, Quaternion rotation)
    {
        GameObject tmp = (m_spawnPool.Spawn(key, pos, rotation) as Transform).gameObject;
        // The INSTANTIATE event fires before the reparent below, so receivers see the object under
        // whatever parent Spawn gave it.
        vp_TargetEvent.Send(tmp.transform, EventName.INSTANTIATE, vp_TargetEventOptions.DontRequireReceiver);

        // SetParent keeps the world position, so the requested position and rotation survive the
        // reparent.
        tmp.transform.SetParent(m_spawnPool.transform);
        return tmp;
    }

    #endregion

    #region  create Enemy

    /// <summary>
    /// Not the same as the coroutine CreateEnemy(CSVReader, int): this overload spawns one enemy
    /// object and then fills its data and animator.
    /// </summary>
    private EnemyModel CreateEnemy(string enemy_ID)
    {
        EnemyModel e = CreateEnemyObject(enemy_ID);
        SetEnemyData(enemy_ID, e);

        return e;
    }

    private void SetEnemyData(string enemy_ID, EnemyModel e)
    {
        e.CreateEnemy(enemy_ID);

        // The controller is picked by enemy_type from AnimatorCommon, and the animator and its
        // GameObject are left disabled and inactive.
        e.Animator.runtimeAnimatorController = AnimatorCommon.Instance.GetAnimator(e.enemy_type);
        e.Animator.enabled = false;
        e.Animator.gameObject.SetActive(false);
    }

    private EnemyModel CreateEnemyObject(string enemy_ID)
    {
        string model = enemy.Instance().getById(enemy_ID, "enemy_model");

        // A missing id only logs a warning; the method carries on with the "-1" model name.
        if (model.Equals("-1"))
        {
            Debugger.LogWarning("can not find enemy enmey_ID=" + enemy_ID);
        }

        // In PVP matching mode the configured model is replaced by one of two fixed models, chosen
        // by enemy_team at the current PVP enemy index: 1 gives "111", and any other value gives
        // "110".
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP && GlobalData.CurPvpMode == GameDefine.PVP_MODE.P_matching)
        {
            int enemyTeam = PVPData.Instance.LevelData.getInt(GlobalData.m_pvpEnemyIndex, "enemy_team");
            if (enemyTeam == 1)
            {
                model = "111";
            }
            else
            {
                model = "110";
            }
        }

        Transform t = Instance.Instantiate("enemy" + model, Vector3.zero, Quaternion.identity).transform;
        // Parked at -255 on every axis after spawning at the origin.
        t.position = Vector3.one * -255;

        t.gameObject.AddComponent<GoldTarget>();
        t.gameObject.AddComponent<TicketTarget>();

        EnemyModel e = t.GetComponent<EnemyModel>();

        return e;
    }

    public EnemyModel GetAndSetEnemy(string enemy_ID)
    {
        int enemy_type = enemy.Instance().getIntById(enemy_ID, "enemy_type");
        string model = enemy.Instance().getById(enemy_ID, "enemy_model");

        if (enemy_type == -1)
        {
            Debugger.LogWarning("can not find enemy enmey_ID=" + enemy_ID);
        }

        EnemyModel enemyModel = null;
        bool found = false;

        // PVP and ad-PVP modes never reuse cached models; a new enemy is created on every call.
        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PVP || GameModeManager.Instance.IsAdPvpMode())
        {
            if (m_modelCache.Count > 0)
            {
                for (int i = 0; i < m_modelCache.Count; i++)
                {
                    enemyModel = m_modelCache[i];
                    m_modelCache.Remove(enemyModel);
                }
            }

            enemyModel = CreateEnemy(enemy_ID);
            enemyModel.SetEnemyBehavior();
        }
        else
        {
            for (int i = 0; i < m_modelCache.Count; i++)
            {
                enemyModel = m_modelCache[i];

                // Takes the first cached model whose type and model both match the config. A
                // cached inactive model with that same pair is reactivated and refilled through
                // SetData, whatever the requested id.
                if (enemyModel.enemy_type == enemy_type && enemyModel.enemy_model == model)
                {
                    if (!enemyModel.gameObject.activeSelf)
                    {
                        enemyModel.gameObject.SetActive(true);
                    }
                    enemyModel.SetData(enemy_ID);

                    found = true;
                    break;
                }
            }

            if (found)
            {
                // Removed after the loop has ended, so the list does not change while it is being
                // walked.
                m_modelCache.Remove(enemyModel);
            }
            else
            {
                // On a miss, enemyModel still holds the last cache entry checked, so it is
                // overwritten here.
                enemyModel = CreateEnemy(enemy_ID);
                enemyModel.SetEnemyBehavior();
            }
        }

        return enemyModel;
    }

    public void AddModelCache(EnemyModel e)
    {
        // Duplicates are ignored, so adding the same model twice keeps one entry.
        if (!m_modelCache.Contains(e))
        {
            m_modelCache.Add(e);
        }
    }

    private string GetEnemyIdxConfig(int idx)
    {
        // For example, idx 2 gives "PREFEB_ENEMY2_CONFIG".
        return "PREFEB_ENEMY" + idx + "_CONFIG";
    }

    public void RemoveEnemy(int idx)
    {
        // NORMAL_IDX enemies are never removed here.
        if (idx == NORMAL_IDX)
        {
            return;
        }

        CSVReader csv = ConfigManager.GetCsvData(GetEnemyIdxConfig(idx));

        for (int i = 0; i < csv.num(); i++)
        {
            string enemyName = csv.get(i, "name");

            // Walks backwards so that RemoveAt does not shift entries not yet visited. A cached
            // model matches when "enemy" plus its enemy_model equals the row's name, the same
            // prefix CreateEnemyObject spawns with.
            for (int j = m_modelCache.Count - 1; j >= 0; j--)
            {
                EnemyModel e = m_modelCache[j];

                string t = "enemy" + e.enemy_model;

                if (t == enemyName)
                {
                    m_modelCache.RemoveAt(j);
                    Remove(e.transform);
                }
            }
        }
    }

    public Transform CreateAirBorneAttck()
    {
        GameObject go = Instance.Instantiate(AIRBORNE_ATTACK, Vector3.zero, Quaternion.identity);
        // Passing false drops the world position and places the object relative to JoyRoot; scale
        // and anchored position are then set to one and zero.
        go.transform.SetParent(BattleUIManager.Instance.JoyRoot, false);
        go.transform.localScale = Vector3.one;

        RectTransform t = go.transform as RectTransform;

        t.anchoredPosition3D = Vector3.zero;
        // As the last sibling under JoyRoot, it is drawn above the others.
        t.SetAsLastSibling();
        return t;
    }

    #endregion

    void OnDestroy()
    {

    }

    readonly int _spawnThreshold = 15;
    public void ClearCacheInPool()
    {
        // The limit is exclusive: a Count of 15 leaves everything as it is, while 16 clears both
        // the pool and the model cache.
        if (m_spawnPool.Count > _spawnThreshold)
        {
            m_spawnPool.Clear();
            m_modelCache.Clear();
        }
    }
}
#endregion
