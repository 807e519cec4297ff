/*
 * Toggles the boss shooter's laser and fire effect from two inspector flags, passing 1 to show and
 * -1 to hide to the Shooter on EnemyModel. Both calls run on every update, so each run sets both
 * visuals explicitly, and the task always succeeds.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class AcShowLaser : Action
    {
        private EnemyModel m_enemyModel;
        [SerializeField]
        private bool m_IsShowLaser;
        [SerializeField]
        private bool m_IsShowEffect;
        public AcShowLaser()
        {
        }
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            if (m_IsShowLaser)
            {
                m_enemyModel.Shooter.ShowLaser(1);
            }
            else
            {
                m_enemyModel.Shooter.ShowLaser(-1);
            }

            if (m_IsShowEffect)
            {
                m_enemyModel.Shooter.ShowFireEffect(1);
            }
            else
            {
                m_enemyModel.Shooter.ShowFireEffect(-1);
            }
            return TaskStatus.Success;
        }
    }
}
