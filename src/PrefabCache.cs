/*
 * Caches prefab Transforms in a static dictionary keyed by caller-chosen strings. CreateOne loads
 * from Resources once per key, Get returns the stored Transform or null, and Clear drops every
 * entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabCache
{
    #region
    private PrefabCache()
    {
    }

    static Dictionary<string, Transform> m_dicTree = new Dictionary<string, Transform>();

    /// <summary>
    /// Created eagerly; the dictionary is static, so every caller shares one cache.
    /// </summary>
    static PrefabCache m_instance = new PrefabCache();

    public static PrefabCache Instance
    {
        get
        {
            return m_instance;
        }
    }

    public Transform Get(string key)
    {
        // An unknown key returns null, the same as a key stored for a missing prefab.
        if (m_dicTree.ContainsKey(key))
        {
            return m_dicTree[key];
        }
        return null;
    }

    public void CreateOne(string namePath, string key)
    {
        if (!m_dicTree.ContainsKey(key))
        {
            Transform obj = Resources.Load<Transform>(namePath);

            // A missing prefab only warns and null is still stored, so later calls for that key
            // skip loading until Clear.
            if (obj == null)
            {
                Debugger.LogWarning(namePath + " 找不到该预置");
            }
            m_dicTree.Add(key, obj);
        }
    }

    public void Clear()
    {
        m_dicTree.Clear();
    }

    #endregion
}
