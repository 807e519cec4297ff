/*
 * Moves the enemy to the m_nextTarget position read from the tree, either by teleporting or by
 * walking with the NavMeshAgent. The move type is set in the inspector, and any value other than
 * T_Flash walks. The task returns Success immediately and does not wait for arrival.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class MoveToPointByType : Action
    {
        public enum MoveType
        {
            T_Flash = 0,
            T_Move = 1
        }

        private UnityEngine.NavMeshAgent m_agent;
        private EnemyModel m_enemyModel;
        private SharedVector3 m_nextPoint;
        [SerializeField]
        public MoveType m_moveType;

        public MoveToPointByType()
        {

        }
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
            m_agent = GetComponent<UnityEngine.NavMeshAgent>();
        }
        public override TaskStatus OnUpdate()
        {
            switch(m_moveType)
            {
                case MoveType.T_Flash:
                {
                    // Flash mode sets the transform directly, then briefly enables the agent to
                    // give it the destination and disables it again, so the agent is off after the
                    // jump.
                    m_nextPoint = Owner.GetVariable("m_nextTarget") as SharedVector3;
                    m_enemyModel.transform.position = m_nextPoint.Value;
                    m_agent.enabled = true;
                    m_agent.SetDestination(m_nextPoint.Value);
                    m_agent.enabled = false;
                }
                break;
                case MoveType.T_Move:
                // Walk mode copies the model's speed to the agent on each update and leaves the
                // agent enabled. Movement therefore continues after the task returns, until
                // something such as the stop action disables the agent.
                default:
                {
                    m_agent.speed = m_enemyModel.Enemy_speed;
                    m_agent.enabled = true;
                    m_nextPoint = Owner.GetVariable("m_nextTarget") as SharedVector3;
		            m_agent.SetDestination(m_nextPoint.Value);			
                }
                break;
            }
            
            return TaskStatus.Success;
        }       
    }

}
