/*
 * Succeeds when this object has a Cannon component and fails otherwise. The component is fetched
 * once at awake, so later, only the destruction of that cannon changes the result.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class IsCheckedTarget : Conditional
    {
        private Cannon m_Cannon;

        public IsCheckedTarget()
        {
        }

        public override void OnAwake()
        {
            m_Cannon = GetComponent<Cannon>();
        }

        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            if (m_Cannon)
            {
                ret = TaskStatus.Success;
            }
            else
            {
                ret = TaskStatus.Failure;
            }
            return ret;
        }
    }
}
