/*
 * Holds the static layout rules and shared sprites for the level-select screen, and converts
 * between 0-based level indices, difficulty modes, pages and chapters. Each mode spans 30 levels
 * split into six pages of five, so levels 0 to 29 are simple, 30 to 59 hard and 60 onward hell.
 * Chapters count pages across all modes. AdventureUI calls these helpers to pick the mode and page
 * for a level, find the centred map panel and build the five-entry level list it shows.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class AdventureUIManager : MonoBehaviour
{
    public static int HardStartIndex = 30;
    public static int HellStartIndex = 60;
    /// <summary>
    /// With 30 levels per mode and five per page, pages run 0 to 5.
    /// </summary>
    public static int MaxPageNum = HardStartIndex/5 - 1;
    public static int MaxMissionNum = 3;
    public const int c_maxLevelNumPerPage = 5;
    /// <summary>
    /// LOCK is status 0, the value AdventureUI tests against with != 0.
    /// </summary>
    public static class E_STATUS { public const int LOCK = 0; }
    /// <summary>
    /// Six pages per mode, also used as the per-mode offset in GetPageNum and GetChapterIndex.
    /// </summary>
    public static int PageNum = HardStartIndex / 5;
    public static float MapWidth = 1280;
    public static float MapSpeed = 0.5f;
    /// <summary>
    /// One map width to the side; AdventureUI places the off-screen panels at plus and minus this
    /// offset.
    /// </summary>
    public static Vector3 MapVec = new Vector3(1280,0,0);

    //关卡按钮状态图片
    public static Sprite LockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_lock");
    /// <summary>
    /// These sprites load through static field initializers, before the class is first used, so
    /// IconManager.Instance must be ready by then.
    /// </summary>
    public static Sprite UnlockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_unlock");
    //关卡按钮解锁模式图片
    public static Sprite NormalIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_killIcon_unlock");
    public static Sprite TrainIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_trainIcon_unlock");
    public static Sprite BustIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_bustIcon_unlock");
    public static Sprite HostageIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_hostageIcon_unlock");
    public static Sprite SurviveIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_iconSurvive_unlock");
    public static Sprite SniperIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_iconSniper_unlock");
    public static Sprite BossIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_bossIcon_unlock");
    //关卡按钮锁定模式图片
    public static Sprite NormalLockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_killIcon_lock");
    public static Sprite TrainLockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_trainIcon_lock");
    public static Sprite BustLockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_bustIcon_lock");
    public static Sprite HostageLockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_hostageIcon_lock");
    public static Sprite SurviveLockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_iconSurvive_lock");
    public static Sprite SniperLockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_iconSniper_lock");
    public static Sprite BossLockIcon = IconManager.Instance.GetSpriteByImgName("LevelUI/level_bossIcon_lock");
    //模式选择tab的亮暗图片
    public static Sprite SimpleLight = IconManager.Instance.GetSpriteByImgName("LevelUI/level_normalTab_light");
    public static Sprite SimpleDark = IconManager.Instance.GetSpriteByImgName("LevelUI/level_normalTab_dark");
    public static Sprite HardLight = IconManager.Instance.GetSpriteByImgName("LevelUI/level_hardTab_light");
    public static Sprite HardDark = IconManager.Instance.GetSpriteByImgName("LevelUI/level_hardTab_dark");
    public static Sprite HellLight = IconManager.Instance.GetSpriteByImgName("LevelUI/level_hellTab_light");
    public static Sprite HellDark = IconManager.Instance.GetSpriteByImgName("LevelUI/level_hellTab_dark");

    /// <summary>
    /// 地图模式
    /// </summary>
    public enum MapMode
    {
        simple,
        hard,
        hell
    }

    /// <summary>
    /// 地图关卡数据
    /// </summary>
    public struct MapLevelData
    {
        public ObscuredInt level;
        public ObscuredInt status;
        public ObscuredInt star;
    }

    /// <summary>
    /// 根据关卡数获取列表模式
    /// </summary>
    public static MapMode GetMode(ObscuredInt _level)
    {
        // A negative level fails both tests and falls through to hell.
        if (_level >= 0 && _level < AdventureUIManager.HardStartIndex)
        {
            return MapMode.simple;
        }
        else if (_level >= AdventureUIManager.HardStartIndex && _level < AdventureUIManager.HellStartIndex)
        {
            return MapMode.hard;
        }
        else
        {
            return MapMode.hell;
        }
    }

    public static ObscuredInt GetPageNum(ObscuredInt _level)
    {
        // Examples: level 64 gives 12 - 12 = page 0 of hell, level 47 gives 9 - 6 = page 3 of
        // hard.
        if (_level >= AdventureUIManager.HellStartIndex)
        {
            return _level / 5 - PageNum * 2;
        }
        else if (_level >= AdventureUIManager.HardStartIndex)
        {
            return _level / 5 - PageNum;
        }
        else
        {
            return _level / 5;
        }
    }

    public static AdventureMapData presentMap(AdventureMapData _map1, AdventureMapData _map2, AdventureMapData _map3)
    {
        // Falls back to _map3 when neither of the first two is centred, without checking _map3's
        // m_pos.
        if (_map1.m_pos == 0)
        {
            return _map1;
        }
        else if (_map2.m_pos == 0)
        {
            return _map2;
        }
        else
        {
            return _map3;
        }
    }

    public static int GetLevelModeById(ObscuredInt id)
    {
        int _mode = 0;
        CSVReader reader = level.Instance();
        // Rows are keyed by the id plus "_1", e.g. id 12 reads row "12_1".
        _mode = reader.getIntById(id.ToString() + "_1", "level_mode");
        return _mode;
    }

    public static List<MapLevelData> GetLevelDataList(MapMode _mode, ObscuredInt _pageNum, int[] status, int[] star)
    {
        ObscuredInt tempLevelNum = 0;
        switch (_mode)
        {
            // First index of the page; for example hard page 2 starts at 2 * 5 + 30 = 40 and
            // covers 40 to 44.
            case MapMode.simple: tempLevelNum = _pageNum * 5;
                break;
            case MapMode.hard: tempLevelNum = _pageNum * 5 + HardStartIndex;
                break;
            case MapMode.hell: tempLevelNum = _pageNum * 5 + HellStartIndex;
                break;
        }
        List<MapLevelData> _levelDataList = new List<MapLevelData>();

        for (int i = tempLevelNum; i < tempLevelNum + 5; i++)
        {
            MapLevelData _tempLevelData = new MapLevelData();
            _tempLevelData.level = i;
            // status and star are indexed by 0-based level and must hold at least tempLevelNum + 5
            // entries.
            _tempLevelData.status = status[i];
            _tempLevelData.star = star[i];
            _levelDataList.Add(_tempLevelData);
            
        }
        return _levelDataList;
    }

    public static ObscuredInt GetChapterIndex(MapMode _mode,ObscuredInt _pageNum)
    {
        // Adds the earlier modes' pages, e.g. hard page 1 is chapter 7 and hell page 0 is chapter
        // 12.
        ObscuredInt _currentChapter = _pageNum;
        switch (_mode)
        {
            case MapMode.hard:
                _currentChapter += PageNum;
                break;
            case MapMode.hell:
                _currentChapter += PageNum*2;
                break;
        }
        return _currentChapter;
    }
}
