/*
 * Behavior tree action that turns the enemy toward the position in the shared variable
 * m_rpg_target, along with its laser and muzzle-flash transforms when present. The position is
 * re-read every frame before aiming, so changes made elsewhere apply on the next update. The task
 * keeps returning Running.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcAimRpgTarget : Action
    {
        Vector3 m_target;
        Transform m_head;
        Transform m_slot;
        Transform m_flashOwer;
        EnemyModel m_enemyModel;
        SharedFloat m_r_aim;

        public override void OnAwake()
        {
            m_enemyModel = transform.GetComponent<EnemyModel>();
            m_head = m_enemyModel.HitPoint.transform;
            if (m_enemyModel.LaserOwner)
            {
                m_slot = m_enemyModel.LaserOwner.transform;
                m_flashOwer = m_enemyModel.MuzzleFlashOwer.transform;
                m_r_aim = Owner.GetVariable("m_r_aim") as SharedFloat;
            }
           
        }

        public override TaskStatus OnUpdate()
        {
            ScanForTarget();
            TurnToTarget();
            return TaskStatus.Running;
        }

        void ScanForTarget()
        {
            m_target = (Owner.GetVariable("m_rpg_target") as SharedVector3).Value;
        }

        private void TurnToTarget()
        {
            // A zero vector counts as no target and leaves every facing unchanged.
            if (m_target != Vector3.zero)
            {
                transform.LookAt(m_target + Vector3.down * Mathf.Abs(m_head.position.y - transform.position.y));
                if (m_slot)
                {
                    m_slot.LookAt(m_target + Vector3.left * m_r_aim.Value);
                    m_flashOwer.LookAt(m_target);
                }
            }
        }
    }
}
