/*
 * Heals an EnemyModel on ADDENEMYHP events and shows a cure effect on both that event and
 * FULL_PVP_HP. FULL_PVP_HP changes no HP here. Start spawns the effect at the model's HitPoint,
 * parents it to this object, and needs m_curePrefeb to be assigned.
 */
using UnityEngine;

public class CureEnemy : MonoBehaviour {
    public GameObject m_curePrefeb;
    private GameObject m_cureObj;
    private EnemyModel m_enemyModel;
	// Use this for initialization
	void Start () {
		vp_TargetEvent<float>.Register(gameObject,EventName.ADDENEMYHP, AddHp);
        vp_TargetEvent.Register(gameObject, EventName.FULL_PVP_HP, FullPvpHP);
        m_enemyModel = gameObject.GetComponent<EnemyModel>();
        m_cureObj =UnityEngine.Object.Instantiate(m_curePrefeb, m_enemyModel.HitPoint.transform.position, base.transform.rotation) as GameObject;
        m_cureObj.transform.parent = this.transform;
        m_cureObj.SetActive(false);
	}
    //hpp 按最大血量的比例回血
	void AddHp( float hpp)
	{
        // hpp is a fraction of maximum HP, and the result is capped at the maximum. With enemy_HP
        // 200, current 150 and hpp 0.4, 150 + 80 = 230 is capped to 200.
        m_enemyModel.Enemy_CurrentHp = Mathf.Min(m_enemyModel.enemy_HP, m_enemyModel.Enemy_CurrentHp + (m_enemyModel.enemy_HP * hpp));
        m_cureObj.SetActive(true);
	}

    void FullPvpHP()
    {
        m_cureObj.SetActive(true);
    }

    void OnDestroy()
    {
        vp_TargetEvent<float>.Unregister(gameObject, EventName.ADDENEMYHP, AddHp);
        vp_TargetEvent.Unregister(gameObject, EventName.FULL_PVP_HP, FullPvpHP);
    }
	
}
