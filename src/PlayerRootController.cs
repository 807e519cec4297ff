using UnityEngine;

/// <summary>
/// On the "Player" root: holds the NavMeshAgent that carries the player between covers. While the
/// role runs to its target (RoleController.IsRunToTarget, target PlayerData.m_TargetPos) the agent
/// takes the root there, so that the role (a child of the root) arrives at the target.
/// </summary>
public class PlayerRootController : MonoBehaviour
{
    public NavMeshAgent agent;

    private RoleController m_role;

    void Awake()
    {
        if (agent == null)
        {
            agent = GetComponent<NavMeshAgent>();
        }
    }

    void Update()
    {
        if (m_role == null)
        {
            m_role = GetComponentInChildren<RoleController>();
            if (m_role == null)
            {
                return;
            }
        }
        if (!m_role.IsRunToTarget || agent == null || !agent.enabled)
        {
            return;
        }
        Vector3 offset = m_role.transform.position - transform.position;
        offset.y = 0f;
        agent.SetDestination(m_role.m_PlayerData.m_TargetPos - offset);
    }
}
