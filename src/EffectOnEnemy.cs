/*
 * Preloads each effect in EnemyEffectSheet.EnemyEffctSheet as an inactive child named by its id,
 * with an InviccibleEffect component added. On an ENEMY_EFFECT_INVICCIBLE event, it stores the
 * given state on the EnemyModel passed with the event and shows the "wudi" effect only when that
 * state is 1.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


internal class EffectOnEnemy : MonoBehaviour
{
    private IDictionary<string, GameObject> m_effect = new Dictionary<string, GameObject>();
    
    void Awake()
    {
        vp_TargetEvent<EnemyModel, int>.Register(transform, EventName.ENEMY_EFFECT_INVICCIBLE, SetInVicciBle);
        
        Init();
    }

    void OnDestroy()
    {
        vp_TargetEvent<EnemyModel, int>.Unregister(transform, EventName.ENEMY_EFFECT_INVICCIBLE, SetInVicciBle);
    }

	/// <summary>
	/// 初始化
	/// </summary>
    void Init()
    {
        IList<EnemyEffectItem> list = EnemyEffectSheet.EnemyEffctSheet;
        for (int i = 0; i < list.Count; ++i)
        {
            EnemyEffectItem item = list[i];
            GameObject go = UnityEngine.Object.Instantiate(Resources.Load(item.Path)) as GameObject;
            go.AddComponent<InviccibleEffect>();
            go.transform.SetParent(this.transform);
            (go.transform as Transform).name = list[i].Id;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.SetActive(false);
            m_effect.Add(list[i].Id, go);
        }
    }

    /// <summary>
    /// 效果控制
    /// </summary>
    /// <param name="id"></param>  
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
	/// 设置无敌状态
	/// </summary>
    void SetInVicciBle(EnemyModel e, int State)
    {
        bool isSetActive = false;
        // The int is cast straight to EnemyModel.E_ENEMY_STATE, so senders must use that enum's
        // values; any value other than 1 hides the effect.
        e.State = (EnemyModel.E_ENEMY_STATE)State;
        if (State == 1)
            isSetActive = true;

        SetEff("wudi", isSetActive);
    }
}
