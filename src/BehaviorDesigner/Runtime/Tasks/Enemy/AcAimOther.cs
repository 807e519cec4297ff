/*
 * Behavior tree action that keeps an enemy turned toward the transform in the shared variable
 * m_aimTarget. If that variable is empty, it asks GameModeManager for a target. OnAwake caches the
 * model's transforms and shared variables, and OnStart fills the target once per run. OnUpdate
 * then re-aims the body every frame, plus the laser and muzzle-flash transforms when the model has
 * a laser, and keeps reporting Running.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcAimOther:Action
    {
        SharedTransform m_target;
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
            m_target = Owner.GetVariable("m_aimTarget") as SharedTransform;
        }

        public override void OnStart()
        {
            ScanForTarget();
        }

        public override TaskStatus OnUpdate()
        {
            TurnToTarget();
            return TaskStatus.Running;
        }

        void ScanForTarget()
        {
            // An existing target is kept; a new one is requested for this enemy's team and written
            // back so other tasks read the same transform.
            if (m_target.Value == null)
            {
                m_target.Value = GameModeManager.Instance.GetEnemyTarget(1, m_enemyModel.PvpRoleData.m_team);
                Owner.SetVariableValue("m_aimTarget", m_target.Value);
            }
        }

        private void TurnToTarget()
        {
            if (m_target.Value != null)
            {
                // The look point is lowered by the head-to-root height gap, so the body's
                // direction equals aiming from a point that far above the root at the target
                // itself.
                transform.LookAt(m_target.Value.position + Vector3.down * Mathf.Abs(m_head.position.y - transform.position.y));
                if (m_slot)
                {
                    // m_slot is set only when the model has a LaserOwner; its aim point is shifted
                    // m_r_aim units along world left, while the muzzle flash aims at the target
                    // directly.
                    m_slot.LookAt(m_target.Value.position+Vector3.left * m_r_aim.Value);
                    m_flashOwer.LookAt(m_target.Value.position);
                }
            }
        }
    }
}
