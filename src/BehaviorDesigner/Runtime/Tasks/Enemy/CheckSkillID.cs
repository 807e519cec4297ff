/*
 * Checks whether a skill's configured skill_type matches an expected value. It reads the float
 * from EnemyModel for the skill named by m_skillStr and returns Success on an exact match, Failure
 * otherwise.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class CheckSkillID : Action
    {
        [SerializeField]
        public SharedFloat m_skillType;

        [SerializeField]
        public SharedString m_skillStr;

        private EnemyModel m_enemyModel;
        private float m_CheckskillType;
        public CheckSkillID()
        {
        }
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {

            m_CheckskillType = m_enemyModel.GetSkillFloatValue(m_skillStr.ToString(), "skill_type");
            // Float equality is exact here: an expected 2 matches a stored 2.0 but not 2.0001.
            if (m_skillType.Value.Equals(m_CheckskillType))
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }
    }
}
