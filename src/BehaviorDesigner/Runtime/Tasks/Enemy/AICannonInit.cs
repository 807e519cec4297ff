/*
 * Gates a cannon branch on readiness: the Cannon component is cached once at awake, and each
 * update returns Success only when that cannon reports Loaded, otherwise Failure.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Cannon")]
    public class AICannonInit : Action 
    {
        [SerializeField]
        public bool m_IsShowGun;
        private Cannon m_cannon;
        public AICannonInit()
        {
        }
        
        public override void OnAwake()
        {
           m_cannon = GetComponent<Cannon>();
        }
		
        public override TaskStatus OnUpdate()
        {
            // Failure is the default, so a cannon that is not yet Loaded fails this task at once
            // instead of returning Running.
            TaskStatus ret = TaskStatus.Failure;
            if (m_cannon.Loaded)
            {
                ret = TaskStatus.Success;
            }
            return ret;
        }
    }
}
