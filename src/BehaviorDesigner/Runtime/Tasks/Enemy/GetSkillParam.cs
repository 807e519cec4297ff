/*
 * Copies one numeric skill parameter into the tree. It asks EnemyModel for the float named m_param
 * under the skill id held in m_skillId, and writes the result into m_targetParam for later tasks
 * to read. It succeeds unconditionally.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class GetSkillParam : Action
    {
        private EnemyModel m_enemyModel;
        [SerializeField]
        private SharedString m_skillId;
        [SerializeField]
        private string m_param;
        [SerializeField]
        private SharedFloat m_targetParam;


        public GetSkillParam()
        {
        }
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            float ret = m_enemyModel.GetSkillFloatValue(m_skillId.Value.ToString(), m_param);
            m_targetParam.SetValue(ret);

            return TaskStatus.Success;
        }
    }
}
