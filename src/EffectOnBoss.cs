/*
 * Preloads each effect listed in EnemyEffectSheet.BossEffctSheet as an inactive child at the
 * boss's origin, keyed by its id. PlayEffect and the warn methods switch an effect on and schedule
 * TimerUtil to switch it off again. SetEff ignores ids that are not in the table, so calls with
 * such ids do nothing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

internal class EffectOnBoss : MonoBehaviour
{
    private IDictionary<string, GameObject> m_effect = new Dictionary<string, GameObject>();
    
    void Awake()
    {
        Init();
    }


    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        IList<EnemyEffectItem> list = EnemyEffectSheet.BossEffctSheet;
        for (int i = 0; i < list.Count; ++i)
        {
            EnemyEffectItem item = list[i];
            GameObject go = UnityEngine.Object.Instantiate(Resources.Load(item.Path)) as GameObject;
            go.transform.SetParent(this.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.SetActive(false);
            // Dictionary.Add throws on a repeated key, so every id in the sheet must be unique.
            m_effect.Add(list[i].Id, go);
        }
    }
    /// <summary>
    /// 效果控制
    /// </summary>
    /// <param name="id"></param>  特效对应的字符串ID
    /// <param name="ctl"></param>  true开启，false关闭
    /// <returns></returns>  如果没有，返回false
    bool SetEff(string id, bool ctl)
    {
        GameObject effGo;
        bool bFind = m_effect.TryGetValue(id, out effGo);
        if (bFind)
        {
            effGo.SetActive(ctl);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 获取特定特效
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    GameObject GetEff(string id)
    {
        GameObject effGo;
        m_effect.TryGetValue(id, out effGo);
        return effGo;
    }

	/// <summary>
	/// 显示朝向目标的警告特效
	/// </summary>
    public void EnterWarn(Transform target)
    {
        if (SetEff("warn", true))
        {
            GameObject go = GetEff("warn");
            // LookAt aims the effect's forward axis at the target's position at the moment of this
            // call; it does not follow the target afterwards.
            go.transform.LookAt(target);

            // Each call schedules its own 2 s hide. With warnings at t = 0 and t = 1.5, the effect
            // is hidden at t = 2.0 by the first timer.
            TimerUtil.In(2.0f, DestroyWarn);   
        }
    }

    public void ShowWarn(Vector3 direction)
    {
        if (SetEff("warn", true))
        {
            GameObject go = GetEff("warn");
            // Looking at the effect's own position plus direction makes it face along that world
            // direction.
            go.transform.LookAt(go.transform.position + direction);

            TimerUtil.In(2.0f, DestroyWarn);
        }
    }

    void DestroyWarn()
    {
        SetEff("warn", false);
    }


    /// <summary>
    /// 激活特定特效一段时间
    /// </summary>
    /// <param name="id">特效id</param>
    /// <param name="detime">持续时间</param>
    public void PlayEffect(string id, float detime)
    {
        if (SetEff(id, true))
        {
            // The id is passed as the timer argument so that DeEffect hides the same effect.
            // Overlapping plays of one id end at the earliest timer, as with the warn effect.
            TimerUtil.In(detime, DeEffect, id);  
        }
    }

    void DeEffect(object obj)
    {
        string id = obj.ToString();
        SetEff(id, false);
    }
}
