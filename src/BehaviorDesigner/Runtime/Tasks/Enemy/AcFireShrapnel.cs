/*
 * Fires the enemy's shrapnel gun at the position stored in the tree variable m_rpg_target, the
 * same shared target that the RPG and grenade actions read. With no gun it logs a warning and
 * still returns Success.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class AcFireShrapnel : Action
    {
        private EnemyModel m_enemyModel;

        public AcFireShrapnel()
        {

        }

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            FireRPGOnHand();
            return TaskStatus.Success;
        }

        private void FireRPGOnHand()
        {
            if (m_enemyModel.ShrapnelGun != null)
            {
                // The variable is read fresh on each update, so the last value written by a
                // targeting task is used. It must exist on the tree as a SharedVector3.
                SharedVector3 target = Owner.GetVariable("m_rpg_target") as SharedVector3;

                m_enemyModel.ShrapnelGun.FireShrapnel(target.Value);

            }
            else
            {
                Debugger.LogWarning("get RPG Component failed!!");
            }

        }
    }
}
