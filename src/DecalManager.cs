/*
 * Keeps the most recent decals and decal effects in two separate first-in, first-out lists on one
 * static instance. When a list passes five entries, its oldest object goes back to
 * ResoucesLoading. Clear empties both lists without removing the objects. RemoveAllEffect removes
 * every live object but leaves the lists filled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class DecalManager
{
    private List<GameObject> m_Decals = new List<GameObject>();

    private List<GameObject> m_DecalsEffect = new List<GameObject>();

    private float m_MaxDecals = 5f;

    private float m_MaxDecalsEff = 5f;

    private static readonly DecalManager m_instance;

    public static DecalManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    static DecalManager()
    {
        DecalManager.m_instance = new DecalManager();
    }

    private DecalManager()
    {
        // This only preallocates. The limit comes from m_MaxDecalsEff.
        this.m_DecalsEffect.Capacity = 6;
    }

    public void Add(GameObject decal)
    {
        if (!this.m_Decals.Contains(decal))
        {
            this.m_Decals.Add(decal);
        }
        // A sixth distinct decal evicts index 0, the oldest. Adding one already in the list does
        // not move it to the back.
        if ((float)this.m_Decals.Count > this.m_MaxDecals)
        {
            GameObject item = this.m_Decals[0];
            this.m_Decals.Remove(item);
            ResoucesLoading.Instance.Remove(item.transform);
        }
    }

    public void AddEffect(GameObject eff)
    {
        if (!this.m_DecalsEffect.Contains(eff))
        {
            this.m_DecalsEffect.Add(eff);
        }
        if ((float)this.m_DecalsEffect.Count > this.m_MaxDecalsEff)
        {
            GameObject item = this.m_DecalsEffect[0];
            this.m_DecalsEffect.Remove(item);
            ResoucesLoading.Instance.Remove(item.transform);
        }
    }

    public void Clear()
    {
        this.m_Decals.Clear();
        this.m_DecalsEffect.Clear();
    }

    public void RemoveAllEffect()
    {
        for (int i = 0; i < this.m_Decals.Count; i++)
        {
            // Destroyed entries compare false under Unity's object test and are skipped.
            if (this.m_Decals[i])
            {
                ResoucesLoading.Instance.Remove(this.m_Decals[i].transform);
            }
        }
        for (int j = 0; j < this.m_DecalsEffect.Count; j++)
        {
            if (this.m_DecalsEffect[j])
            {
                ResoucesLoading.Instance.Remove(this.m_DecalsEffect[j].transform);
            }
        }
    }
}
