/*
 * Halts the enemy's navigation by disabling its NavMeshAgent, which is cached at awake. It
 * succeeds at once, and the agent stays off until a move task enables it again.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcStop : Action
    {
        private UnityEngine.NavMeshAgent m_agent;

        public AcStop()
        {
        }
        
        public override void OnAwake()
        {
            m_agent = GetComponent<UnityEngine.NavMeshAgent>();
        }
        
        public override TaskStatus OnUpdate()
        {
            m_agent.enabled = false;
            return TaskStatus.Success;
        }
    }
}
