/*
 * Visual state for a treasury object placed under an enemy. When the parent takes damage, the
 * treasury's second material flashes red for 0.2 seconds. When the enemy model raises
 * PVP_SHOW_TREASURYDESTROY, the intact model is swapped for a destroyed one. Awake looks up the
 * children and registers both handlers, OnEnable restores the intact model, and OnDestroy
 * unregisters the handlers.
 */
using System.Collections.Generic;
using UnityEngine;

public class GradeOnEnemy : MonoBehaviour
{
    List<Transform> m_fortressList;

    EnemyModel m_enemyModel;
    GameObject m_TreasuryDestroy;
    GameObject m_Treasury;    

    Material m_TreasuryMeshRenderer;
    bool m_redFlag = true;

    void Awake()
    {
        m_fortressList = new List<Transform>();
        // Collects the children Baolei_Lev_1 to Baolei_Lev_3 in that order.
        for (int i = 1; i <= 3; i++)
        {
            Transform fortress = this.transform.FindChild("Baolei_Lev_" + i);
            m_fortressList.Add(fortress);
        }

        m_enemyModel = this.transform.parent.GetComponent<EnemyModel>();
        m_TreasuryDestroy = this.transform.FindChild("TreasuryDestroy").gameObject;
        m_Treasury = this.transform.FindChild("Treasury").gameObject;
        m_TreasuryMeshRenderer = m_Treasury.GetComponent<MeshRenderer>().materials[1];
        vp_TargetEvent.Register(m_enemyModel, EventName.PVP_SHOW_TREASURYDESTROY, EventShowTreasuryDestroy);
        vp_TargetEvent<DamageInfo>.Register(this.transform.parent.gameObject, EventName.DAMAGE, Damage);
	}

    private void Damage(DamageInfo obj)
    {
        // m_redFlag blocks a new flash until SetTreasuryColor runs, so hits within the 0.2 seconds
        // neither restart the timer nor queue extra color resets.
        if (m_redFlag)
        {
            m_redFlag = false;
            m_TreasuryMeshRenderer.SetColor("_main_color", Color.red);
            TimerUtil.In(0.2f, SetTreasuryColor);
        }
    }
    private void SetTreasuryColor()
    {
        m_redFlag = true;
        // Restores the treasury's normal orange-gold tint after the red flash.
        m_TreasuryMeshRenderer.SetColor("_main_color", new Color(1, 0.76f, 0, 1));
    }
    void EventShowTreasuryDestroy()
    {
        m_TreasuryDestroy.SetActive(true);
        m_Treasury.SetActive(false);
    }

    void OnEnable()
    {
        m_TreasuryDestroy.SetActive(false);
        m_Treasury.SetActive(true);
    }

    void OnDestroy()
    {
        vp_TargetEvent.Unregister(m_enemyModel, EventName.PVP_SHOW_TREASURYDESTROY, EventShowTreasuryDestroy);
        vp_TargetEvent<DamageInfo>.Unregister(this.transform.parent.gameObject, EventName.DAMAGE, Damage);
    }
}
