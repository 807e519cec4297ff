/*
 * Moves the object along z toward (0, 0, 68) at 13 units per second, snaps it back to the origin
 * on arrival and counts each pass. In Awake it collects the loop_id of every Parkour row for the
 * current level. When the pass count equals the next listed loop id the light is shown, and it
 * hides again at the end of that pass. While it is shown, FixedUpdate checks a small sphere for a
 * Police-layer collider with a HitPoint and sends that collider one damage event per showing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubwayLight : MonoBehaviour 
{
	private Transform m_trans;
	private MeshRenderer m_mesh;
	private Collider m_collider;
	private GameObject m_ef;
	private float m_speed = 13;
	private Vector3 m_target;
	private float m_width = 34f;
	private List<int> m_loopList = new List<int>();
	private int m_loopTime;
	private int m_loopIndex;
	public bool m_canHitHead = true;
	
	void Awake()
	{
		m_trans = transform;
		m_mesh = m_trans.GetComponent<MeshRenderer>();
		m_collider = m_trans.GetComponent<BoxCollider>();
		m_ef = m_trans.Find("ef_baojing_shanshuo").gameObject;
		m_target = new Vector3(0,0,m_width*2);
		for(int i=0;i<Parkour.Instance().num();i++)
		{
			if(Parkour.Instance().getInt(i, "level_ID") == (int)GlobalLevelData.Instance.levelNum)
			{
				m_loopList.Add(Parkour.Instance().getInt(i, "loop_id"));
			}
		}
		SwitchShowState(false);
	}

	void Update () 
	{
		// If no rows match this level, the object never moves.
		if(m_loopList.Count > 0)
		{
			m_trans.position = Vector3.MoveTowards(transform.position, m_target, m_speed * Time.deltaTime);
			if(m_trans.position.z >= m_target.z)
			{
				m_trans.position = Vector3.zero;
				if(m_mesh.enabled)
				{
					SwitchShowState(false);
				}
				// Counting stops one past the last loop id. With {2, 5} the light shows on passes
				// 2 and 5, and m_loopTime settles at 6.
				if(m_loopTime <= m_loopList[m_loopList.Count - 1])
				{
					m_loopTime ++;
				}
			}
			// Entries are matched in list order, so an entry lower than the one before it is never
			// reached.
			if(m_loopIndex < m_loopList.Count && m_loopTime == m_loopList[m_loopIndex])
			{
				SwitchShowState(true);
				m_loopIndex ++;
			}
		}
	}
	
	private void FixedUpdate()
	{
        GameDefine.RoleActionType role_action_type = vp_GlobalEventReturn<GameDefine.RoleActionType>.Send(EventName.ROLESTATE);
        if (role_action_type == GameDefine.RoleActionType.E_Dead || role_action_type == GameDefine.RoleActionType.E_Vectory)
            return;
		if(m_canHitHead)
		{
			Ray ray = new Ray(transform.position + Vector3.up, transform.forward);
			Collider[] cols = Physics.OverlapSphere(ray.origin,0.4f, 1 << Layers.Police);
			foreach(Collider col in cols)
			{
				if(m_mesh.enabled && col.gameObject.layer == Layers.Police && col.gameObject.GetComponent<HitPoint>())
				{
					// This is cleared before the damage is sent, so each showing deals at most one
					// hit; SwitchShowState(true) re-arms it.
					m_canHitHead = false;
					AudioMusicManager.Play3DEffectByID("SubwayHit",audio);
                    vp_GlobalEvent<int, Vector3>.Send(EventName.SHAKECAMERA, 1, col.transform.position);
					vp_GlobalEvent.Send(EventName.SHOW_HIT_HEAVY);
                    vp_GlobalEvent.Send(EventName.HIT_HEAVY);
					DamageInfo info = new DamageInfo(gameObject, DamageInfo.DamageType.SubWayLight, transform, 0f);
					GameObject destinationGo = ColliderCache.Instance.GetRootDamages(col.gameObject);
					Hit hit = new Hit();
					info.Hit = hit;
					hit.hit = col;
					hit.hit_pos = col.transform.position;
					hit.hit_normal = ray.origin;
					vp_TargetEvent<DamageInfo>.Send(destinationGo,EventName.DAMAGE, info, vp_TargetEventOptions.DontRequireReceiver);
					break;
				}
			}
		}
	}
	
	void SwitchShowState(bool _show)
	{
		m_mesh.enabled = _show;
		m_collider.enabled = _show;
		m_ef.SetActive(_show);
		m_canHitHead = _show;
	}
}
