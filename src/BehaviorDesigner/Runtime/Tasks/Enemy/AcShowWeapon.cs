/*
 * Performs no work on update and always returns Success, so it passes through any sequence it sits
 * in.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class AcShowWeapon : Action
    {
        [SerializeField]
        public bool m_IsShowGun;

        public AcShowWeapon()
        {

        }
        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
