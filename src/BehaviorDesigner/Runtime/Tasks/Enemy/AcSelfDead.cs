/*
 * Kills the enemy when the task starts: it calls the model's self-death routine, then its
 * disappear routine, then clears Loaded. Each update after that simply reports Success.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Common")]
    public class AcSelfDead : Action 
    {
        private EnemyModel m_enemyModel;

        public AcSelfDead () 
        {
        }
        
        public override void OnAwake () 
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        
        public override void OnStart()
        {
            m_enemyModel.SelfDead();
            m_enemyModel.Disappear();
            m_enemyModel.Loaded = false;
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
