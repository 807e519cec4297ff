/*
 * Switches this object's Cannon to S_Fire and reports Success in the same update. The Cannon
 * reference is fetched once at awake and reused on every update.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Cannon")]
    public class AcCannonFire : Action 
    {
        private Cannon m_Cannon;
        SharedVector3 m_target;
        
        public AcCannonFire()
        {
        }
        
        public override void OnAwake()
        {
            m_Cannon = GetComponent<Cannon>();
        }
        
        public override TaskStatus OnUpdate()
        {
            m_Cannon.ChangeCannonState(GameDefine.CannonState.S_Fire);
            return TaskStatus.Success;
        }

    }
}
