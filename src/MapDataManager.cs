/*
 * A lazily built singleton that reads per-page map rows from the levelUI table once, on first
 * access of Instance. It stores them both in an array and in a dictionary keyed by page index.
 * Each page gets a page number, a background image name, a chapter title and five level positions
 * from the columns level_1_X/Y through level_5_X/Y. Values are held in obscured types from the
 * anti-cheat library.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class MapDataManager
{
    /// <summary>
    /// 地图的信息数据
    /// </summary>
    public class MapData
    {
        public ObscuredInt map_page = 0;                                //关卡页码
        public ObscuredString map_image = string.Empty;                 //地图背景图片
        public ObscuredString chapter_title=string.Empty;               //地图章节标题
        /// <summary>
        /// The constructor always allocates five entries here.
        /// </summary>
        public Vector3[] level_Pos;                                     //每页会有5个小地图
    }

    public MapData[] mapData;
    public Dictionary<ObscuredInt, MapData> allMap = new Dictionary<ObscuredInt, MapData>();
    public ObscuredInt pageNum;

    private static MapDataManager m_instance;

    private static readonly object lockHelper = new object();

    public MapDataManager()
    {
        #region 生成mapData数组里所对应的关卡信息
        // The table's row count decides how many pages exist.
        pageNum = levelUI.Instance().num();
        mapData = new MapData[pageNum];
        string str_X = string.Empty;
        string str_Y = string.Empty;

        for (int i = 0; i < pageNum; i++)
        {
            mapData[i] = new MapData();
            mapData[i].map_page = levelUI.Instance().getInt(i,"map_Page");
            mapData[i].map_image = levelUI.Instance().getById(i.ToString(), "map_Pic");
            mapData[i].chapter_title = levelUI.Instance().getById(i.ToString(), "chapter_Title");  

            mapData[i].level_Pos = new Vector3[5];
            for (int j = 0; j < mapData[i].level_Pos.Length; j++)
            {
                str_X = string.Format("level_{0}_X", j + 1);
                str_Y = string.Format("level_{0}_Y", j + 1);
                // Column names are one-based: j=0 reads level_1_X and level_1_Y. The z value is
                // always 0.
                mapData[i].level_Pos[j] = new Vector3((int)levelUI.Instance().getInt(i, str_X), (int)levelUI.Instance().getInt(i, str_Y), 0);
            }
            // The key is the row index i, not map_page, so a lookup by page index matches the
            // array position.
            allMap[i] = mapData[i];
        }  
        #endregion
    }

    public static MapDataManager Instance
    {
        get { 
            #region 线程锁，确保线程是安全的
            // Double-checked locking: the outer check skips the lock once the instance exists, and
            // the inner check stops a thread that waited on the lock from building a second
            // instance.
            if (m_instance==null)
            {
                lock (lockHelper)
                {
                    if (m_instance == null)
                    {
                        m_instance = new MapDataManager();
                    }
                }
            }
            return m_instance;
            #endregion
        }
    }

}
