using System.Collections.Generic;
using bj;

/// <summary>
/// The collection activity: items dropped in battle that count for the activity while it runs.
/// A new activity (newest_active_id) takes its drop items from the rows of active_collect_local
/// whose act_ID is that activity; the first is the item shown and counted.
/// </summary>
public class CollectionManager
{
    private static CollectionManager m_instance;

    public CollectActiveInfo CollectActivityInfo;

    public static CollectionManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new CollectionManager();
            }
            return m_instance;
        }
    }

    public void NewActJudge(CSGetActiveInfoRes res)
    {
        if (res.newest_active_id == SaveManager.Instance.GetCollectActID())
        {
            return;
        }
        SaveManager.Instance.SaveCollectActID(res.newest_active_id);
        CSVReader table = active_collect_local.Instance();
        List<string> ids = new List<string>();
        foreach (string key in table.Datadic.Keys)
        {
            if (table.getIntById(key, "act_ID") == res.newest_active_id)
            {
                ids.Add(key);
            }
        }
        if (ids.Count > 0)
        {
            int dropID;
            int.TryParse(ids[0], out dropID);
            SaveManager.Instance.SaveCollectDropID(dropID);
        }
        SaveManager.Instance.SaveCollectDropIDRange(string.Join(",", ids.ToArray()));
    }

    public bool InDropIDRange(int itemId)
    {
        return GlobalData.m_collectionActivityIsOpen && SaveManager.Instance.GetCollectDropIDRangeList().Contains(itemId);
    }
}
